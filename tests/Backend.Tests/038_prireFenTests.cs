using System;
using System.Linq;
using CyvaRix;
using Xunit;

public class PrireFenFixture : IDisposable
{
    public readonly SoapDriverServer S = new SoapDriverServer("ParlayX1/parlayx1.py", "tmuser secret sms",
        "Protocol=TMobile\nUsernameHTTP=tmuser\nPasswordHTTP=secret\nPhoneNumber=385981234567\n"
        + "SubmitURL={stub}parlay-server/services/SendSmsPort\nSubmitWAPURL={stub}parlay-server/services/SendMessagePort\n"
        + "ReceiveURL=http://127.0.0.1:{port}/SmsNotificationPort");

    public void Dispose()
    {
        S.Dispose();
    }
}

/// <summary>
/// The T-Mobile ParlayX driver in the server, its operator the ParlayX 1.0 stand-in in stubs/ParlayX1.
/// </summary>
public class PrireFenTests : IClassFixture<PrireFenFixture>
{
    private readonly SoapDriverServer s;

    public PrireFenTests(PrireFenFixture fixture)
    {
        s = fixture.S;
    }

    private string Notify(string what)
    {
        // Appends the receive URL after an ampersand, so what must already hold the path and the
        // start of its query.
        return s.Post(what + "&to=" + Uri.EscapeDataString(s.Driver.Settings.GetString("ReceiveURL")));
    }

    [Fact]
    public void SmsIsSentAndTheOperatorsIdBecomesItsCallbackId()
    {
        ElteVexEnvelope sent = s.Send("+385911111111", "385981234567", "hello Zagreb", Folder.Sent);

        // The operator's id comes back as the CallbackId; the recipient is recorded without its
        // plus and with a tel: prefix.
        Assert.Contains("submit " + sent.CallbackId + " tmuser tel:385911111111 385981234567 hello Zagreb\n", s.Get("messages"));
    }

    [Fact]
    public void BinarySmsGoesAsAnAttachment()
    {
        ElteVexEnvelope sent = s.Send("+385912222222", "385981234567", "063CA3F4436DE47E", Folder.Sent, "SMS:BINARY");

        // Binary data is recorded as an application/octet-stream attachment with its hex in
        // lowercase.
        Assert.Contains("submit " + sent.CallbackId + " tmuser tel:385912222222 385981234567 application/octet-stream:0605040b8423f001\n", s.Get("messages"));
    }

    [Fact]
    public void IncomingSmsReachesTheInbox()
    {
        Assert.StartsWith("200\n", Notify("mo?from=tel%3A385913333333&number=tel%3A385981234567&text=reply+from+Split"));

        ElteVexEnvelope received = s.Find(Folder.Inbox, m => m.MessageData == "reply from Split");
        // The inbox originator gains a plus in place of tel:, while the recipient keeps the
        // configured number without one.
        Assert.Equal("+385913333333", received.Originator);
        Assert.Equal("385981234567", received.Recipient);
    }

    [Fact]
    public void DeliveryReceiptReachesTheMessage()
    {
        ElteVexEnvelope sent = s.Send("+385914444444", "385981234567", "report me", Folder.Sent);

        Assert.StartsWith("200\n", Notify("report?id=" + sent.CallbackId + "&status=Delivered"));
        Assert.NotNull(s.Find(Folder.Sent, m => m.MessageData == "report me" && m.History.Any(h => h.Contains("report: Delivered"))));
    }
}
