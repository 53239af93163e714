using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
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
/// The server started on a temp config dir holding one driver (its "[driver NAME]" section given) and
/// the Standard user alice, routed out through the driver and in from it; the admin logged in on the API.
/// Shared by the connection tests of 006, 010, 018 and 035.
/// </summary>
public sealed class ConnectionServer : IDisposable
{
    public readonly SmsServer Server;
    public readonly IWebserviceAPI Api;
    public readonly string Driver;
    private readonly string dir = Path.Combine(Path.GetTempPath(), "connTests" + Guid.NewGuid().ToString("N"));

    public ConnectionServer(string driver, string driverSettings)
    {
        Driver = driver;
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, SmsServer.SettingsFileName),
            "APIPort=" + FreePort() + "\nAdminUsername=admin\nAdminPassword=secret\n" +
            "[driver " + driver + "]\n" + driverSettings + "\n[user alice]\nType=Standard\nUsername=alice\nPassword=pw\n" +
            "[route alice-out]\nDirection=Outbund\nUsername=alice\nOperator=" + driver + "\n" +
            "[route alice-in]\nDirection=Inbound\nUsername=alice\nOperator=" + driver + "\n");
        Server = new SmsServer(dir);
        Server.Start();
        Api = new ChannelFactory<IWebserviceAPI>(new NetTcpBinding(SecurityMode.None), Server.ServiceUri.ToString()).CreateChannel();
        Assert.True(Api.Login("admin", "secret").Result);
    }

    public static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>
    /// Sends as alice and returns the message once it has left the Outbox (the only one in Sent or Notsent).
    /// </summary>
    public ElteVexEnvelope Send(string recipient, string text, Folder expected, string type = "")
    {
        Assert.True(Api.SendMessage(new ElteVexEnvelope(recipient, "+4570000000", text, type), "alice").Result);
        return Single(expected);
    }

    public ElteVexEnvelope Single(Folder folder)
    {
        List<ElteVexEnvelope> list = WaitFor(() => Api.ListFolder(folder, 0, "alice").Data, l => l.Count > 0);
        Assert.True(list.Count == 1, folder + " is empty. Logs:\n" + string.Join("\n", Api.EngineGetLog().Data) + "\n" + string.Join("\n", Api.DriverGetLog(Driver).Data ?? new List<string>()));
        return list[0];
    }

    /// <summary>
    /// Asks once a second, for up to 30 s: under Mono, API calls in quicker succession kept a driver's
    /// web request from ever completing.
    /// </summary>
    public static T WaitFor<T>(Func<T> get, Func<T, bool> done)
    {
        T value = get();
        for (int i = 0; i < 30 && !done(value); i++)
        {
            Thread.Sleep(1000);
            value = get();
        }
        return value;
    }

    public void Dispose()
    {
        Server.Stop();
        try { Directory.Delete(dir, true); } catch (Exception) { }
    }
}

/// <summary>
/// A program of stubs/ (or Debian's) run with python3: its stdout lines are collected, lines are written to its stdin.
/// </summary>
public sealed class StandIn : IDisposable
{
    private readonly Process process;
    private readonly BlockingCollection<string> lines = new BlockingCollection<string>();

    public StandIn(string arguments)
    {
        process = Process.Start(new ProcessStartInfo("/usr/bin/python3", arguments)
        {
            UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            StandardOutputEncoding = System.Text.Encoding.UTF8, EnvironmentVariables = { { "PYTHONIOENCODING", "utf-8" } }
        });
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
        process.ErrorDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    public static string Script(string folder, string file)
    {
        string dir = Path.GetDirectoryName(new Uri(typeof(StandIn).Assembly.CodeBase).LocalPath);
        while (!Directory.Exists(Path.Combine(dir, "stubs")))
        {
            dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
        }
        return Path.Combine(Path.Combine(Path.Combine(dir, "stubs"), folder), file);
    }

    /// <summary>
    /// The next line starting with prefix (earlier other lines are dropped); fails after 30 s without a line.
    /// </summary>
    public string Line(string prefix)
    {
        string line, skipped = "";
        while (lines.TryTake(out line, 30000))
        {
            if (line.StartsWith(prefix))
            {
                return line;
            }
            skipped += "\n" + line;
        }
        throw new TimeoutException("no line '" + prefix + "...' from " + process.StartInfo.Arguments + skipped);
    }

    public void Send(string line)
    {
        process.StandardInput.WriteLine(line);
        process.StandardInput.Flush();
    }

    public void Dispose()
    {
        try { process.Kill(); } catch (Exception) { }
        process.Dispose();
    }
}

/// <summary>
/// The Sonofon driver in the server against the Sonofon stand-in: submits over TCP as XML, incoming SMS
/// posted to the driver's own web server.
/// </summary>
public class TorneLioSonofonDenmarkTests
{
    private static ConnectionServer Start(StandIn sonofon, int pushPort, int receivePort)
    {
        sonofon.Line("listening");
        return new ConnectionServer("sonofon", "Protocol=Sonofon\nPhoneNumber=1234\nPushIP=127.0.0.1\nPushPort=" + pushPort +
            "\nPushUsername=cpauser\nReceiveURL=http://127.0.0.1:" + receivePort + "/\nSubmitURL=http://127.0.0.1:" + pushPort +
            "/\ndeliveryPostURL=\n");
    }

    [Fact]
    public void SentMessageReachesOperatorAsXmlAndRefusalLandsInNotsent()
    {
        int pushPort = ConnectionServer.FreePort(), receivePort = ConnectionServer.FreePort();
        using (StandIn sonofon = new StandIn(StandIn.Script("SonofonPush", "sonofon.py") + " " + pushPort + " http://127.0.0.1:" + receivePort + "/"))
        using (ConnectionServer s = Start(sonofon, pushPort, receivePort))
        {
            ElteVexEnvelope sent = s.Send("+4512345678", "Hej Søren & co", Folder.Sent);
            string[] submit = sonofon.Line("submit").Split(new[] { ' ' }, 7);
            Assert.Equal(new[] { "cpauser", "+4512345678", "1", "TEXT", "Hej Søren & co" }, new[] { submit[2], submit[3], submit[4], submit[5], submit[6] });
            Assert.Equal("+4512345678:" + submit[4], sent.CallbackId);

            ConfigDriverSonofonDenmark config = (ConfigDriverSonofonDenmark)s.Api.DriverGetConfig("sonofon").Data;
            config.PushUsername = "";
            Assert.True(s.Api.DriverConfig("sonofon", config).Result);
            ElteVexEnvelope refused = s.Send("+4512345679", "no user", Folder.Notsent);
            Assert.Contains("authentication failed", refused.ErrorMessage);
        }
    }

    [Fact]
    public void IncomingMessageReachesInboxAndIsAnsweredDelete()
    {
        int pushPort = ConnectionServer.FreePort(), receivePort = ConnectionServer.FreePort();
        using (StandIn sonofon = new StandIn(StandIn.Script("SonofonPush", "sonofon.py") + " " + pushPort + " http://127.0.0.1:" + receivePort + "/"))
        using (ConnectionServer s = Start(sonofon, pushPort, receivePort))
        {
            sonofon.Send("mo 4511112222 1234 hej med dig æøå");
            Assert.Equal("mo-reply 200 <?xml version=\"1.0\" encoding=\"iso-8859-1\"?><root><type>DELETE</type></root>", sonofon.Line("mo-reply"));
            ElteVexEnvelope received = s.Single(Folder.Inbox);
            Assert.Equal("4511112222", received.Originator);
            Assert.Equal("1234", received.Recipient);
            Assert.Equal("hej med dig æøå", received.MessageData);
        }
    }
}
