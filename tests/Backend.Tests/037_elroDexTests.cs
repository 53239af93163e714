using System;
using System.Linq;
using CyvaRix;
using Xunit;

public class ElroDexFixture : IDisposable
{
    public readonly SoapDriverServer S = new SoapDriverServer("TdcCps/tdccps.py", "tdcuser secret",
        "Protocol=TDC\nUsername=tdcuser\nPassword=secret\nPhonenumber=4512345678\nDeliveryReport=on\nPollingPeriod=1\n"
        + "SendSmsURL={stub}SendSmsService/\nSendSmsUserID=s1\nReceiveSmsURL={stub}ReceiveSmsService/\nReceiveSmsUserID=r1\n"
        + "SmsNotificationURL={stub}SmsNotificationManagerService/\nSmsNotificationUserID=n1\nLocalEndPoint=http://127.0.0.1:{port}");

    public void Dispose()
    {
        S.Dispose();
    }
}

/// <summary>
/// The TDC CPS driver in the server, TDC's ParlayX 2.x services the stand-in in stubs/TdcCps.
/// </summary>
public class ElroDexTests : IClassFixture<ElroDexFixture>
{
    private readonly SoapDriverServer s;

    public ElroDexTests(ElroDexFixture fixture)
    {
        s = fixture.S;
    }

    [Fact]
    public void SmsIsSentAndTdcsIdBecomesItsCallbackId()
    {
        ElteVexEnvelope sent = s.Send("4511111111", "4512345678", "hej Aarhus", Folder.Sent);

        // The record shows tdcuser in two places, the send service's user ID s1 and the recipient
        // with a tel: prefix.
        Assert.Contains("submit " + sent.CallbackId + " tdcuser s1 tel:4511111111 tdcuser hej Aarhus\n", s.Get("messages"));
    }

    [Fact]
    public void BinarySmsGoesAsUdhAndUd()
    {
        ElteVexEnvelope sent = s.Send("4512222222", "4512345678", "060504158100000102FF", Folder.Sent, "SMS:BINARY");

        // The hex is split after its user data header: the first byte 06 counts the six header
        // bytes after it, so the first 14 hex digits go as UDH and the rest as lowercase UD.
        Assert.Contains("submit " + sent.CallbackId + " tdcuser s1 tel:4512222222 tdcuser 06050415810000:0102ff\n", s.Get("messages"));
    }

    [Fact]
    public void DisconnectUnsubscribesAndConnectSubscribesTheNotificationService()
    {
        s.Driver.Stop();
        Assert.EndsWith("stop op\n", s.Get("messages"));

        Assert.True(s.Driver.Start());
        // Starting calls it again with the LocalEndPoint callback path and the tel: form of the
        // configured Phonenumber.
        Assert.EndsWith("start op " + s.Driver.Settings.GetString("LocalEndPoint") + "/SmsNotificationClient tel:4512345678\n", s.Get("messages"));
    }

    [Fact]
    public void IncomingSmsReachesTheInbox()
    {
        // The tel: prefix is dropped from the sender in the inbox.
        Assert.StartsWith("200\n", s.Post("mo?from=tel%3A4587654321&text=hej+med+dig"));

        Assert.Equal("4587654321", s.Find(Folder.Inbox, m => m.MessageData == "hej med dig").Originator);
    }

    [Fact]
    public void DeliveryReceiptReachesTheMessage()
    {
        ElteVexEnvelope sent = s.Send("4513333333", "4512345678", "report me", Folder.Sent);

        Assert.StartsWith("200\n", s.Post("report?id=" + sent.CallbackId + "&status=DeliveredToTerminal"));
        Assert.NotNull(s.Find(Folder.Sent, m => m.MessageData == "report me" && m.History.Any(h => h.Contains("report: Delivered"))));
        // The report must be matched to the sent message by its CallbackId rather than logged as
        // unknown.
        Assert.DoesNotContain("Delivery report for unknown message", s.Log());
    }

    [Fact]
    public void MessagesKeptForTheConnectionArePolled()
    {
        // The message is queued under the registration id op, to be fetched by the driver's own
        // polling instead of being pushed.
        Assert.Equal("ok\n", s.Post("queue?regid=op&from=tel%3A4584444444&number=tel%3A4512345678&text=kept+for+polling"));

        // the driver polls once a minute (PollingPeriod)
        DateTime queued = DateTime.Now;
        // Spins for up to 65 seconds, one polling period plus a margin, and each Find call in the
        // loop itself waits before returning null.
        while (DateTime.Now < queued.AddSeconds(65) && s.Find(Folder.Inbox, m => m.MessageData == "kept for polling") == null) { }
        Assert.Equal("4584444444", s.Find(Folder.Inbox, m => m.MessageData == "kept for polling").Originator);
    }
}
