using System;
using CyvaRix;
using ozConnectionAPI;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The TDC CPS driver hosted by the server, TDC's ParlayX 2.x services the stand-in in stubs/TdcCps.
    /// </summary>
    public class ElroDexTests : IClassFixture<ElroDexTests.Rig>
    {
        public class Rig : SoapDriverRig
        {
            public static readonly int Operator = FreePort(), Notifications = FreePort();
            public readonly DateTime Connected;

            public Rig() : base("TdcCps/tdccps.py", Operator + " tdcuser:secret", "TDC",
                "Username=tdcuser\nPassword=secret\nPhonenumber=4512345678\nDeliveryReport=on\nPollingPeriod=1\n"
                + "SendSmsURL=http://127.0.0.1:" + Operator + "/SendSmsService/\nSendSmsUserID=s1\n"
                + "ReceiveSmsURL=http://127.0.0.1:" + Operator + "/ReceiveSmsService/\nReceiveSmsUserID=r1\n"
                + "SmsNotificationURL=http://127.0.0.1:" + Operator + "/SmsNotificationManagerService/\nSmsNotificationUserID=n1\n"
                + "LocalEndPoint=http://127.0.0.1:" + Notifications)
            {
                Connected = DateTime.Now;
            }
        }

        private readonly Rig rig;

        public ElroDexTests(Rig rig)
        {
            this.rig = rig;
        }

        [Fact]
        public void SendsTextAndTdcsIdBecomesTheCallbackId()
        {
            string id = rig.Send("4511111111", "hej Aarhus");

            string[] submit = rig.PeerSays("submit").Split(new[] { ' ' }, 7);
            Assert.Equal(new[] { "tdcuser", "s1", "tel:4511111111", "tdcuser", "hej Aarhus" }, new[] { submit[2], submit[3], submit[4], submit[5], submit[6] });
            Assert.Equal(submit[1], rig.WaitFor(Folder.Sent, m => m.MessageId == id).CallbackId);
        }

        [Fact]
        public void SendsBinaryAsUdhAndUd()
        {
            OzConnectionSMS sms = new OzConnectionSMS { MessageId = "bin1", Receiver = "4512222222", Encoded = true, Udh = "\x06\x05\x04\x15\x81\x00\x00", Ud = "\x01\x02\xFF" };
            int code = 0;
            string error = "";

            Assert.Equal(0, rig.Server.Drivers["d"].Plugin.OnSubmit(sms, ref code, ref error));
            string[] submit = rig.PeerSays("submit").Split(' ');
            Assert.Equal(new[] { sms.CallbackId, "tel:4512222222", "06050415810000:0102ff" }, new[] { submit[1], submit[4], submit[6] });
        }

        [Fact]
        public void UnsubscribesOnDisconnectAndSubscribesItsServiceOnConnect()
        {
            rig.Server.Drivers["d"].Stop();
            Assert.Equal("stop d", rig.PeerSays("stop"));

            Assert.True(rig.Server.Drivers["d"].Start());
            Assert.Equal("start d http://127.0.0.1:" + Rig.Notifications + "/SmsNotificationClient tel:4512345678", rig.PeerSays("start"));
        }

        [Fact]
        public void ReceivesAMessageOnTheNotificationService()
        {
            rig.Tell("mo tel:4587654321 hej med dig");

            Assert.StartsWith("notify-reply 200", rig.PeerSays("notify-reply"));
            ozSMSServer.Message received = rig.WaitFor(Folder.Inbox, m => m.MessageData == "hej med dig");
            Assert.Equal("4587654321", received.Originator);
        }

        [Fact]
        public void ADeliveryReceiptMarksTheSentMessage()
        {
            string id = rig.Send("4513333333", "report me");
            string callbackId = rig.PeerSays("submit").Split(' ')[1];
            rig.WaitFor(Folder.Sent, m => m.MessageId == id);

            rig.Tell("report " + callbackId + " DeliveredToTerminal");

            Assert.StartsWith("notify-reply 200", rig.PeerSays("notify-reply"));
            rig.WaitFor(Folder.Sent, m => m.MessageId == id && m.History.Exists(h => h.Contains("report: Delivered")));
        }

        [Fact]
        public void PollsTheMessagesKeptForIt()
        {
            rig.Tell("queue d tel:4584444444 tel:4512345678 kept for polling");
            rig.PeerSays("queued");

            // the first poll comes a minute (PollingPeriod) after connecting
            ozSMSServer.Message polled = rig.WaitFor(Folder.Inbox, m => m.MessageData == "kept for polling", 75 - (int)(DateTime.Now - rig.Connected).TotalSeconds);
            Assert.Equal("4584444444", polled.Originator);
        }
    }
}
