using System;
using System.Linq;
using CyvaRix;
using Xunit;

public class FenrariaFixture : IDisposable
{
    public readonly SoapDriverServer S = new SoapDriverServer("FenrariaServices/fenraria.py", "lu secret",
        "Protocol=Fenraria\nServiceURL={stub}WSFenraria/\nLogin=lu\nPassword=secret\nPollInterval=1");

    public void Dispose()
    {
        S.Dispose();
    }
}

/// <summary>
/// The driver polls the provider on connect and then every PollInterval minutes; the tests
/// reconnect it to have it poll at once.
/// </summary>
public class OzUtilFenrariaTests : IClassFixture<FenrariaFixture>
{
    private readonly SoapDriverServer s;

    public OzUtilFenrariaTests(FenrariaFixture fixture)
    {
        s = fixture.S;
    }

    private void Poll()
    {
        s.Driver.Stop();
        // Start must succeed again; otherwise the driver log is the failure message.
        Assert.True(s.Driver.Start(), s.Log());
    }

    [Fact]
    public void SmsIsSentThroughWSSend()
    {
        Assert.True(s.Driver.ConnectionStateConnnected(), s.Log());
        ElteVexEnvelope sent = s.Send("+5511990000001", "+5511990000099", "Olá Fenraria", Folder.Sent);
        Assert.NotNull(sent);
        Assert.Contains(sent.CallbackId + " +5511990000099 +5511990000001 3 Olá Fenraria\n", s.Get("messages"));
    }

    [Fact]
    public void SmsTheProviderRefusesIsNotSent()
    {
        ElteVexEnvelope refused = s.Send("nobody", "+5511990000099", "To nobody", Folder.Notsent);
        Assert.NotNull(refused);
        // The whole error text is checked, naming the rejected field to.
        Assert.Equal("IncorrectParameters: to", refused.ErrorMessage);
    }

    [Fact]
    public void PolledStatusesReachTheMessages()
    {
        string delivered = s.Send("+5511990000002", "+5511990000099", "Reach me", Folder.Sent).CallbackId;
        string rejected = s.Send("+5511990000003", "+5511990000099", "Never arrives", Folder.Sent).CallbackId;
        // After the poll, code 5 leaves its message in Sent with a Delivered report and code 6
        // moves its message to Notsent.
        s.Post("status?id=" + delivered + "&code=5");
        s.Post("status?id=" + rejected + "&code=6");
        Poll();
        Assert.NotNull(s.Find(Folder.Sent, m => m.MessageData == "Reach me" && m.History.Any(h => h.Contains("report: Delivered"))));
        Assert.NotNull(s.Find(Folder.Notsent, m => m.MessageData == "Never arrives"));
    }

    [Fact]
    public void PolledIncomingSmsReachesTheInbox()
    {
        s.Post("mo?from=%2B5511990000004&text=Oi+de+volta");
        Poll();
        ElteVexEnvelope received = s.Find(Folder.Inbox, m => m.MessageData == "Oi de volta");
        Assert.NotNull(received);
        Assert.Equal("+5511990000004", received.Originator);
    }

    [Fact]
    public void WrongPasswordLeavesTheDriverDisconnected()
    {
        using (SoapDriverServer wrong = new SoapDriverServer("FenrariaServices/fenraria.py", "lu other", "Protocol=Fenraria\nServiceURL={stub}\nLogin=lu\nPassword=secret"))
        {
            Assert.False(wrong.Driver.ConnectionStateConnnected());
            // Some log line must end with the provider's AuthFail answer.
            Assert.Contains(wrong.Log().Split('\n'), l => l.EndsWith("AuthFail"));
        }
    }
}
