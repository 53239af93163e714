using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using CyvaRix;
using CyvaRix.Config.Driver;
using ozSMSServer;
using Xunit;

/// <summary>
/// An operator stand-in from stubs/ (a python script given its port and arguments) and a server
/// (temp config dir, free port) whose driver "op" talks to it: user alice routed to and from the
/// driver, alice's service client logged in. In the driver settings "{stub}" stands for the
/// stand-in's URL, "{port}" for a free port.
/// </summary>
public sealed class SoapDriverServer : IDisposable
{
    public readonly string StubUrl = "http://127.0.0.1:" + ConnectionServer.FreePort() + "/";
    public readonly SmsServer Server;
    public readonly IWebserviceAPI Alice;
    private readonly Process stub;
    private readonly string dir = Path.Combine(Path.GetTempPath(), "soapdriver" + Guid.NewGuid().ToString("N"));

    public SoapDriverServer(string stubFile, string stubArguments, string driverSettings)
    {
        string script = AppDomain.CurrentDomain.BaseDirectory;
        // Each pass strips a trailing slash and takes the parent directory, so the search climbs
        // from the output folder until a stubs folder holding stubFile is found.
        while (!File.Exists(Path.Combine(script, "stubs", stubFile)))
            script = Path.GetDirectoryName(script.TrimEnd('/'));
        stub = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(script, "stubs", stubFile) + "\" " + new Uri(StubUrl).Port + " " + stubArguments) { UseShellExecute = false });
        for (int i = 0; i < 100 && Get("messages") == null; i++)
            Thread.Sleep(100);
        Directory.CreateDirectory(dir);
        // Replace puts the same number in every {port}, since FreePort is called once here; a
        // driver with two listen URLs, as in the Sunrise settings, gets one port for both.
        File.WriteAllText(Path.Combine(dir, SmsServer.SettingsFileName), "APIPort=" + ConnectionServer.FreePort() + "\nAdminUsername=admin\nAdminPassword=secret\n"
            + "[user alice]\nType=Standard\nUsername=alice\nPassword=pw\n"
            + "[driver op]\n" + driverSettings.Replace("{stub}", StubUrl).Replace("{port}", ConnectionServer.FreePort().ToString()) + "\n"
            + "[route out]\nDirection=Outbund\nUsername=alice\nOperator=op\n"
            + "[route in]\nDirection=Inbound\nUsername=alice\nOperator=op\n");
        Server = new SmsServer(dir);
        Server.Start();
        Alice = Client("alice", "pw");
    }

    public IWebserviceAPI Client(string user, string password)
    {
        // Connects over NetTcp with security off to the server's service URI and asserts that the
        // login succeeds before handing the channel back.
        IWebserviceAPI api = new ChannelFactory<IWebserviceAPI>(new NetTcpBinding(SecurityMode.None), Server.ServiceUri.ToString()).CreateChannel();
        Assert.True(api.Login(user, password).Result);
        return api;
    }

    public DriverHost Driver { get { return Server.Drivers["op"]; } }

    /// <summary>
    /// The stand-in's answer to GET path, or null when it does not answer.
    /// </summary>
    public string Get(string path)
    {
        try { using (WebClient wc = new WebClient()) return wc.DownloadString(StubUrl + path); }
        catch (WebException) { return null; }
    }

    public string Post(string path)
    {
        using (WebClient wc = new WebClient()) return wc.UploadString(StubUrl + path, "");
    }

    /// <summary>
    /// Sends as alice and returns the message once it is in the folder (null after 30 s).
    /// </summary>
    public ElteVexEnvelope Send(string recipient, string originator, string text, Folder folder, string type = "")
    {
        Assert.True(Alice.SendMessage(new ElteVexEnvelope(recipient, originator, text, type)).Result);
        // Matches by text only, so two sends of the same text in one server would find whichever
        // the folder lists first.
        return Find(folder, m => m.MessageData == text);
    }

    public ElteVexEnvelope Find(Folder folder, Func<ElteVexEnvelope, bool> match)
    {
        // WaitFor re-reads the whole folder from index 0 until some envelope matches.
        return ConnectionServer.WaitFor(() => Alice.ListFolder(folder, 0).Data.FirstOrDefault(match), m => m != null);
    }

    public string Log()
    {
        return string.Join("\n", Driver.GetLog());
    }

    public void Dispose()
    {
        Server.Stop();
        if (!stub.HasExited) stub.Kill();
        // Errors while deleting the temporary config folder are swallowed.
        try { Directory.Delete(dir, true); } catch (Exception) { }
    }
}

public class ValrezaFixture : IDisposable
{
    public readonly SoapDriverServer S = new SoapDriverServer("ValrezaSoap/valreza.py", "bob secret", "Protocol=MADARWS\nTargetURL={stub}SMS/SSMS.cgi/soap/ISSMSService\nUsername=bob\nPassword=secret");

    public void Dispose()
    {
        S.Dispose();
    }
}

public class TorneLioValrezaWSTests : IClassFixture<ValrezaFixture>
{
    private readonly SoapDriverServer s;

    public TorneLioValrezaWSTests(ValrezaFixture fixture)
    {
        s = fixture.S;
    }

    [Fact]
    public void SmsIsSentUnderTheLoginsSession()
    {
        Assert.True(s.Driver.ConnectionStateConnnected(), s.Log());
        Assert.NotNull(s.Send("+966500000001", "Shop", "Hello from the web service", Folder.Sent));
        Assert.Contains("+966500000001 Shop 0 Hello from the web service\n", s.Get("messages"));
        Assert.Contains(s.Log().Split('\n'), l => l.Contains("SK: ") && l.Contains("FN: Bob UID: 7"));
    }

    [Fact]
    public void ArabicTextGoesAsArabic()
    {
        Assert.NotNull(s.Send("+966500000002", "Shop", "مرحبا", Folder.Sent));
        Assert.Contains("+966500000002 Shop 1 مرحبا\n", s.Get("messages"));
    }

    [Fact]
    public void SmsTheServiceRefusesIsNotSent()
    {
        ElteVexEnvelope refused = s.Send("", "Shop", "To nobody", Folder.Notsent);
        Assert.NotNull(refused);
        Assert.Contains("Cannot send message. The service refused the message", refused.ErrorMessage);
    }

    [Fact]
    public void DriverConfiguredThroughTheServiceLogsIn()
    {
        IWebserviceAPI admin = s.Client("admin", "secret");
        Assert.True(admin.DriverCreate(DriverTypes.ValrezaWs).Result);
        // The new driver's name is found as the one installed key other than op.
        string name = admin.DriverGetInstalled().Data.Keys.First(k => k != "op");
        ConfigDriverValrezaWs config = (ConfigDriverValrezaWs)admin.DriverGetConfig(name).Data;
        config.TargetUrl = s.StubUrl;
        config.Username = "bob";
        config.Password = "secret";
        Assert.True(admin.DriverConfig(name, config).Result);
        Assert.True(admin.DriverStart(name).Result);
        Assert.True(admin.DriverDelete(name).Result);
    }

    [Fact]
    public void WrongPasswordLeavesTheDriverDisconnected()
    {
        using (SoapDriverServer wrong = new SoapDriverServer("ValrezaSoap/valreza.py", "bob other", "Protocol=MADARWS\nTargetURL={stub}\nUsername=bob\nPassword=secret"))
        {
            Assert.False(wrong.Driver.ConnectionStateConnnected());
            Assert.Contains(wrong.Log().Split('\n'), l => l.Contains("Cannot connect to webservice. Login refused for bob"));
        }
    }
}
