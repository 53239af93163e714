using System.Linq;
using CyvaRix;
using evreNo.EmxServiceReference;
using Xunit;

public class EmxFixture : System.IDisposable
{
    public readonly SoapDriverServer S = new SoapDriverServer("EmxService/emx.py", "o2user secret",
        "Protocol=O2Telefonica\ntSendUrl={stub}soap/emx2ws.asmx\ntListenUrl=http://127.0.0.1:{port}/receiveSMSNotification\ntUserNameCredential=o2user\nPasswordCredential=secret\ntCustomerId=12\ntServiceId=34\ntIncludeEmptyValues=off");

    public void Dispose()
    {
        S.Dispose();
    }
}

public class EvreNoTests : IClassFixture<EmxFixture>
{
    private readonly SoapDriverServer s;

    public EvreNoTests(EmxFixture fixture)
    {
        s = fixture.S;
    }

    private string ListenUrl
    {
        // Holds the URL with {port} already replaced, as written into the settings file.
        get { return s.Driver.Settings.GetString("tListenUrl"); }
    }

    /// <summary>
    /// The stand-in's line for the sent text: mtMessageId, originator, destination, custMessageRef, text.
    /// </summary>
    private string[] Sent(string text)
    {
        // Fields are split on spaces, so indexes 0 to 2 stay fixed while a multi-word text spreads
        // over the later fields.
        return s.Get("messages").Split('\n').First(l => l.EndsWith(" " + text)).Split(' ');
    }

    [Fact]
    public void SmsIsSentFromItsSender()
    {
        ElteVexEnvelope sent = s.Send("+447700900001", "+447700900099", "Hello O2", Folder.Sent);
        Assert.NotNull(sent);
        string[] line = Sent("Hello O2");
        Assert.Equal("+447700900099", line[1]);
        Assert.Equal("+447700900001", line[2]);
        Assert.Equal(line[0], sent.CallbackId);
    }

    [Fact]
    public void DeliveryNotificationsReachTheMessage()
    {
        s.Send("+447700900002", "+447700900099", "Reach me", Folder.Sent);
        s.Send("+447700900003", "+447700900099", "Never arrives", Folder.Sent);

        // Delivered keeps the message in Sent and adds a report to its history; Failed, two lines
        // on, moves the other message to Notsent.
        Assert.StartsWith("200\n", s.Post("notify?id=" + Sent("Reach me")[0] + "&status=Delivered&to=" + System.Uri.EscapeDataString(ListenUrl)));
        Assert.NotNull(s.Find(Folder.Sent, m => m.MessageData == "Reach me" && m.History.Any(h => h.Contains("report: Delivered"))));

        Assert.StartsWith("200\n", s.Post("notify?id=" + Sent("Never arrives")[0] + "&status=Failed&to=" + System.Uri.EscapeDataString(ListenUrl)));
        Assert.NotNull(s.Find(Folder.Notsent, m => m.MessageData == "Never arrives"));
    }

    [Fact]
    public void SmsTheServiceRejectsIsNotSent()
    {
        ElteVexEnvelope rejected = s.Send("not a number", "+447700900099", "To nowhere", Folder.Notsent);
        Assert.NotNull(rejected);
        Assert.Contains("SMSC Responsed with negative Response value -2. Returned status is DEST Invalid destination not a number", rejected.ErrorMessage);
    }

    [Fact]
    public void PingIsAnswered()
    {
        using (EmxService service = new EmxService { Url = s.StubUrl + "soap/emx2ws.asmx" })
        {
            Assert.Equal("are you there", service.Ping(new EmxPingRequest { pingText = "are you there" }).pingText);
        }
    }
}
