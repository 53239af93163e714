using System;
using CyvaRix;
using ozConnectionAPI;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The T-Mobile ParlayX driver hosted by the server, its operator the ParlayX 1.0 stand-in in stubs/ParlayX1.
    /// </summary>
    public class PrireFenTests : IClassFixture<PrireFenTests.Rig>
    {
        public class Rig : SoapDriverRig
        {
            public static readonly int Operator = FreePort(), Receive = FreePort();

            public Rig() : base("ParlayX1/parlayx1.py", Operator + " tmuser:secret http://127.0.0.1:" + Receive + "/SmsNotificationPort sms", "TMobile",
                "UsernameHTTP=tmuser\nPasswordHTTP=secret\nPhoneNumber=385981234567\n"
                + "SubmitURL=http://127.0.0.1:" + Operator + "/parlay-server/services/SendSmsPort\n"
                + "SubmitWAPURL=http://127.0.0.1:" + Operator + "/parlay-server/services/SendMessagePort\n"
                + "ReceiveURL=http://127.0.0.1:" + Receive + "/SmsNotificationPort")
            {
            }
        }

        private readonly Rig rig;

        public PrireFenTests(Rig rig)
        {
            this.rig = rig;
        }

        [Fact]
        public void SendsTextAndTheOperatorsIdBecomesTheCallbackId()
        {
            string id = rig.Send("+385911111111", "hello Zagreb");

            string[] submit = rig.PeerSays("submit").Split(new[] { ' ' }, 6);
            Assert.Equal(new[] { "tmuser", "tel:385911111111", "hello Zagreb" }, new[] { submit[2], submit[3], submit[5] });
            Assert.Equal(submit[1], rig.WaitFor(Folder.Sent, m => m.MessageId == id).CallbackId);
        }

        [Fact]
        public void SendsBinaryAsAnAttachment()
        {
            OzConnectionSMS sms = new OzConnectionSMS { Receiver = "+385912222222", Sender = "", Encoded = true, UdhPlusUd = "\x06\x05\x04\x0B\x84\x23\xF0\x01" };
            int code = 0;
            string error = "";

            Assert.Equal(0, rig.Server.Drivers["d"].Plugin.OnSubmit(sms, ref code, ref error));
            string[] submit = rig.PeerSays("submit").Split(' ');
            Assert.Equal(new[] { sms.CallbackId, "tel:385912222222", "application/octet-stream:0605040b8423f001" }, new[] { submit[1], submit[3], submit[5] });
        }

        [Fact]
        public void ReceivesAMessageOnItsService()
        {
            rig.Tell("mo tel:385913333333 tel:385981234567 reply from Split");

            Assert.StartsWith("notify-reply 200", rig.PeerSays("notify-reply"));
            ozSMSServer.Message received = rig.WaitFor(Folder.Inbox, m => m.MessageData == "reply from Split");
            Assert.Equal("+385913333333", received.Originator);
            Assert.Equal("385981234567", received.Recipient);
        }

        [Fact]
        public void ADeliveryReceiptMarksTheSentMessage()
        {
            string id = rig.Send("+385914444444", "report me");
            string callbackId = rig.PeerSays("submit").Split(' ')[1];
            rig.WaitFor(Folder.Sent, m => m.MessageId == id);

            rig.Tell("report " + callbackId + " Delivered");

            rig.WaitFor(Folder.Sent, m => m.MessageId == id && m.History.Exists(h => h.Contains("report: Delivered")));
        }
    }
}
