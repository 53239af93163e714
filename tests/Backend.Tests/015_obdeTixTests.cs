/*
 * Runs one server with the VIP ParlayX driver against a Python operator script, shared by the
 * whole test class through the fixture. The tests cover sending, status polling, incoming messages
 * and delivery notifications. Each test checks results through the script's request log, read with
 * Get("messages"), or by finding the message in alice's folders.
 */
using System;
using System.Linq;
using CyvaRix;
using Xunit;

public class ObdeTixFixture : IDisposable
{
    /// <summary>
    /// Disposed once after the class's last test, so all four tests share one server and one script
    /// and use distinct recipients and texts to tell their messages apart.
    /// </summary>
    public readonly SoapDriverServer S = new SoapDriverServer("ParlayX1/parlayx1.py", "vipuser secret mm",
        "Protocol=VIP\nUsernameHTTP=vipuser\nPasswordHTTP=secret\nPhoneNumber=385921234567\n"
        + "SubmitURL={stub}jboss-net/services/SendMessagePort\nReceiveURL=http://127.0.0.1:{port}/NotificationService.asmx");

    public void Dispose()
    {
        S.Dispose();
    }
}

/// <summary>
/// The VIP ParlayX driver in the server, its operator the ParlayX 1.0 stand-in in stubs/ParlayX1
/// (multimedia messaging: sendMessage, getMessageDeliveryStatus, notifyMessageReception).
/// </summary>
public class ObdeTixTests : IClassFixture<ObdeTixFixture>
{
    private readonly SoapDriverServer s;

    public ObdeTixTests(ObdeTixFixture fixture)
    {
        s = fixture.S;
    }

    private string Notify(string what)
    {
        // The script is told where to deliver by a to= argument, which is the driver's own
        // ReceiveURL escaped so its colon and slashes survive in the query string.
        return s.Post(what + "&to=" + Uri.EscapeDataString(s.Driver.Settings.GetString("ReceiveURL")));
    }

    [Fact]
    public void SmsIsSentAndTheOperatorsIdBecomesItsCallbackId()
    {
        ElteVexEnvelope sent = s.Send("+385951111111", "385921234567", "pozdrav", Folder.Sent);

        Assert.Contains("submit " + sent.CallbackId + " vipuser tel:385951111111 385921234567 pozdrav\n", s.Get("messages"));
    }

    [Fact]
    public void StatusIsPolledUntilItIsFinal()
    {
        ElteVexEnvelope sent = s.Send("+385952222222", "385921234567", "poll me", Folder.Sent);
        // Waits up to about 10 s (100 × 100 ms) until the script has logged a status query for
        // this id, so the status set below is one the driver is already asking for.
        for (int i = 0; i < 100 && !s.Get("messages").Contains("status-query " + sent.CallbackId + "\n"); i++)
            System.Threading.Thread.Sleep(100);

        // The Delivered status then has to appear in the sent message's history.
        Assert.Equal("ok\n", s.Post("status?id=" + sent.CallbackId + "&status=Delivered"));
        Assert.NotNull(s.Find(Folder.Sent, m => m.MessageData == "poll me" && m.History.Any(h => h.Contains("report: Delivered"))));
    }

    [Fact]
    public void IncomingSmsReachesTheInbox()
    {
        Assert.StartsWith("200\n", Notify("mo?from=tel%3A385953333333&number=tel%3A385921234567&text=javite+se"));

        ElteVexEnvelope received = s.Find(Folder.Inbox, m => m.MessageData == "javite se");
        Assert.Equal("+385953333333", received.Originator);
        Assert.Equal("385921234567", received.Recipient);
    }

    [Fact]
    public void DeliveryNotificationReachesTheMessage()
    {
        ElteVexEnvelope sent = s.Send("+385954444444", "385921234567", "report me", Folder.Sent);

        // DeliveryImpossible is a failed outcome, so the message moves from Sent to Notsent.
        Assert.StartsWith("200\n", Notify("report?id=" + sent.CallbackId + "&status=DeliveryImpossible"));
        Assert.NotNull(s.Find(Folder.Notsent, m => m.MessageData == "report me"));
    }
}
