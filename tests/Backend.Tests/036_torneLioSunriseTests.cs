using System;
using System.Linq;
using CyvaRix;
using Xunit;

public class SunriseFixture : IDisposable
{
    public readonly SoapDriverServer S = new SoapDriverServer("SunriseParlayX/sunrise.py", "sun secret",
        "Protocol=Sunrise\nUsernameHTTP=sun\nPasswordHTTP=secret\nSubmitURL={stub}PUBLIC_MAIN_SmsLink/SendSmsBinding\nPhoneNumber=+41790000000\n"
        + "ReceiveMessageUrl=http://127.0.0.1:{port}/notifySmsReception\nReceiveNotificationUrl=http://127.0.0.1:{port}/notifySmsDeliveryReceipt\n"
        + "RequestDeliveryReports=on\ntCollerator=oz42\ntServiceType=SMS\ntDestAddrTon=1");

    public void Dispose()
    {
        S.Dispose();
    }
}

public class TorneLioSunriseTests : IClassFixture<SunriseFixture>
{
    private readonly SoapDriverServer s;

    public TorneLioSunriseTests(SunriseFixture fixture)
    {
        s = fixture.S;
    }

    private string Notify(string path, string query)
    {
        // Path deliver targets ReceiveMessageUrl and any other path ReceiveNotificationUrl; query
        // must already be URL-encoded.
        return s.Post(path + "?to=" + Uri.EscapeDataString(s.Driver.Settings.GetString(path == "deliver" ? "ReceiveMessageUrl" : "ReceiveNotificationUrl")) + "&" + query);
    }

    [Fact]
    public void SmsIsSentWithItsSmppParameters()
    {
        Assert.NotNull(s.Send("+41790000001", "+41790000099", "Grüezi & <hallo>", Folder.Sent));
        // The originator appears without its plus, then the recipient, the tCollerator value oz42
        // and the tServiceType and tDestAddrTon settings as SERVICE_TYPE and DEST_ADDR_TON; the
        // ampersand and angle brackets arrive unchanged.
        Assert.Contains("41790000099 +41790000001 oz42 SERVICE_TYPE=SMS,DEST_ADDR_TON=1 Grüezi & <hallo>\n", s.Get("messages"));
    }

    [Fact]
    public void SmsTheOperatorFailsIsNotSent()
    {
        Assert.NotNull(s.Send("nobody", "+41790000099", "To nobody", Folder.Notsent));
    }

    [Fact]
    public void IncomingSmsReachesTheInbox()
    {
        // Form encoding turns Hoi+z%C3%A4me into Hoi zäme, the text looked up in the inbox.
        Assert.StartsWith("200\n", Notify("deliver", "from=%2B41790000003&number=%2B41790000000&text=Hoi+z%C3%A4me"));
        ElteVexEnvelope received = s.Find(Folder.Inbox, m => m.MessageData == "Hoi zäme");
        Assert.NotNull(received);
        Assert.Equal("+41790000003", received.Originator);
        Assert.Equal("+41790000000", received.Recipient);
    }

    [Fact]
    public void DeliveryReceiptsReachTheMessage()
    {
        s.Send("+41790000004", "+41790000099", "Reach me", Folder.Sent);
        s.Send("+41790000005", "+41790000099", "Never arrives", Folder.Sent);

        // Receipts carry the recipient address, not a message id, so the two sends use different
        // recipients; DeliveredToTerminal keeps the first in Sent, DeliveryImpossible moves the
        // second to Notsent.
        Assert.StartsWith("200\n", Notify("receipt", "address=%2B41790000004&status=DeliveredToTerminal"));
        Assert.NotNull(s.Find(Folder.Sent, m => m.MessageData == "Reach me" && m.History.Any(h => h.Contains("report: Delivered"))));

        Assert.StartsWith("200\n", Notify("receipt", "address=%2B41790000005&status=DeliveryImpossible"));
        Assert.NotNull(s.Find(Folder.Notsent, m => m.MessageData == "Never arrives"));
    }
}
