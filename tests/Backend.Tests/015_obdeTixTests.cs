using System;
using CyvaRix;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The VIP ParlayX driver hosted by the server, its operator the ParlayX 1.0 stand-in in stubs/ParlayX1
    /// (multimedia messaging: sendMessage, getMessageDeliveryStatus, notifyMessageReception).
    /// </summary>
    public class ObdeTixTests : IClassFixture<ObdeTixTests.Rig>
    {
        public class Rig : SoapDriverRig
        {
            public static readonly int Operator = FreePort(), Receive = FreePort();

            public Rig() : base("ParlayX1/parlayx1.py", Operator + " vipuser:secret http://127.0.0.1:" + Receive + "/NotificationService.asmx mm", "VIP",
                "UsernameHTTP=vipuser\nPasswordHTTP=secret\nPhoneNumber=385921234567\n"
                + "SubmitURL=http://127.0.0.1:" + Operator + "/jboss-net/services/SendMessagePort\n"
                + "ReceiveURL=http://127.0.0.1:" + Receive + "/NotificationService.asmx")
            {
            }
        }

        private readonly Rig rig;

        public ObdeTixTests(Rig rig)
        {
            this.rig = rig;
        }

        [Fact]
        public void SendsTextAndTheOperatorsIdBecomesTheCallbackId()
        {
            string id = rig.Send("+385951111111", "pozdrav");

            string[] submit = rig.PeerSays("submit").Split(new[] { ' ' }, 6);
            Assert.Equal(new[] { "vipuser", "tel:385951111111", "pozdrav" }, new[] { submit[2], submit[3], submit[5] });
            Assert.Equal(submit[1], rig.WaitFor(Folder.Sent, m => m.MessageId == id).CallbackId);
        }

        [Fact]
        public void PollsTheStatusUntilItIsFinal()
        {
            string id = rig.Send("+385952222222", "poll me");
            string callbackId = rig.PeerSays("submit").Split(' ')[1];
            Assert.Equal("status-query " + callbackId, rig.PeerSays("status-query " + callbackId));

            rig.Tell("status " + callbackId + " Delivered");

            rig.WaitFor(Folder.Sent, m => m.MessageId == id && m.History.Exists(h => h.Contains("report: Delivered")));
        }

        [Fact]
        public void ReceivesAMessageOnItsService()
        {
            rig.Tell("mo tel:385953333333 tel:385921234567 javite se");

            Assert.StartsWith("notify-reply 200", rig.PeerSays("notify-reply"));
            ozSMSServer.Message received = rig.WaitFor(Folder.Inbox, m => m.MessageData == "javite se");
            Assert.Equal("+385953333333", received.Originator);
            Assert.Equal("385921234567", received.Recipient);
        }

        [Fact]
        public void ADeliveryNotificationMarksTheSentMessage()
        {
            string id = rig.Send("+385954444444", "report me");
            string callbackId = rig.PeerSays("submit").Split(' ')[1];
            rig.WaitFor(Folder.Sent, m => m.MessageId == id);

            rig.Tell("report " + callbackId + " DeliveryImpossible");

            rig.WaitFor(Folder.Notsent, m => m.MessageId == id && m.History.Exists(h => h.ToLowerInvariant().Contains("report: failed")));
        }
    }
}
