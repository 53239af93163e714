/*
 * Integration tests for the SMS server over its net.tcp API, sharing one server and one fake
 * operator through an xUnit class fixture. The fixture's settings file defines admin credentials,
 * a user alice, an HTTP client driver named file pointing at the operator, and an outbound route
 * from alice to it. Tests add their own users, drivers and routes through the API, then send or
 * inject messages. They poll user folders or the operator's recorded URLs. Because the fixture and
 * its request log are shared, checks look for a given URL with Contains instead of counting
 * requests.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using CyvaRix;
using CyvaRix.Config.Driver;
using CyvaRix.Config.User;
using ozConnectionAPI;
using ozSMSServer;
using Xunit;

/// <summary>
/// One server (config dir in a temp folder, service on a free port) and one operator: an HttpListener
/// on 127.0.0.1 that records each request and answers 200 "OK", or 500 under /fail/.
/// </summary>
public class OzSMSServerFixture : IDisposable
{
    public readonly SmsServer Server;
    public readonly string OperatorUrl;
    /// <summary>
    /// Raw URLs of every request the operator received, across all tests in the class. The Serve
    /// thread writes them while tests read them, so the queue is concurrent.
    /// </summary>
    public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
    private readonly HttpListener listener = new HttpListener();
    private readonly string dir = Path.Combine(Path.GetTempPath(), "ozSMSServerTests" + Guid.NewGuid().ToString("N"));

    public OzSMSServerFixture()
    {
        // The operator's port is chosen before the settings file is written so that the file
        // driver's TargetURL can point at it.
        OperatorUrl = "http://127.0.0.1:" + ConnectionServer.FreePort() + "/";
        listener.Prefixes.Add(OperatorUrl);
        listener.Start();
        // Serve runs on a background thread. It returns when GetContext throws after Dispose
        // closes the listener.
        new Thread(Serve) { IsBackground = true }.Start();
        Directory.CreateDirectory(dir);
        // The file driver sends to /file/ with only to and text, unlike the drivers HttpDriver
        // builds, which add from. The alice-out route links alice to it, so alice can send with no
        // setup through the API.
        File.WriteAllText(Path.Combine(dir, SmsServer.SettingsFileName),
            "APIPort=" + ConnectionServer.FreePort() + "\nAdminUsername=admin\nAdminPassword=secret\n[user alice]\nType=Standard\nUsername=alice\nPassword=pw\n"
            + "[driver file]\nProtocol=HTTPClient\nTargetURL=" + OperatorUrl + "file/?to=$recipient&text=$messagedata\n[route alice-out]\nDirection=Outbund\nUsername=alice\nOperator=file\n");
        Server = new SmsServer(dir);
        Server.Start();
    }

    private void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            Requests.Enqueue(context.Request.RawUrl);
            // Paths under /fail/ get status 500, which the send tests expect to end up in Notsent.
            // The body is OK either way.
            context.Response.StatusCode = context.Request.RawUrl.StartsWith("/fail/") ? 500 : 200;
            byte[] body = System.Text.Encoding.ASCII.GetBytes("OK");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    public IWebserviceAPI Client()
    {
        // Each call builds a new channel, which starts out not logged in.
        return new ChannelFactory<IWebserviceAPI>(new NetTcpBinding(SecurityMode.None), Server.ServiceUri.ToString()).CreateChannel();
    }

    public IWebserviceAPI Admin()
    {
        IWebserviceAPI api = Client();
        Assert.True(api.Login("admin", "secret").Result);
        return api;
    }

    public void Dispose()
    {
        Server.Stop();
        listener.Close();
        try { Directory.Delete(dir, true); } catch (Exception) { }
    }
}

public class OzSMSServerTests : IClassFixture<OzSMSServerFixture>
{
    private readonly OzSMSServerFixture f;

    public OzSMSServerTests(OzSMSServerFixture fixture)
    {
        f = fixture;
    }

    /// <summary>
    /// An HTTP client driver sending GET requests to the operator under the given path; returns its name.
    /// </summary>
    private string HttpDriver(IWebserviceAPI api, string path)
    {
        Assert.True(api.DriverCreate(DriverTypes.HttpClient).Result);
        // DriverCreate returns no name, so the new driver is taken to be the last key of the
        // installed list.
        string name = api.DriverGetInstalled().Data.Keys.Last();
        ConfigDriverHttpClient config = (ConfigDriverHttpClient)api.DriverGetConfig(name).Data;
        // $recipient, $originator and $messagedata are filled in for each message. The operator
        // sees them URL-encoded, for example +3620111 as %2b3620111 and spaces as +.
        config.TargetURL = f.OperatorUrl + path + "?to=$recipient&from=$originator&text=$messagedata";
        config.TargetUrlBin = f.OperatorUrl + path + "bin";
        OperationResult result = api.DriverConfig(name, config);
        Assert.True(result.Result, string.Join(" ", result.Errors));
        Assert.True(api.DriverStart(name).Result);
        return name;
    }

    private static void Route(IWebserviceAPI api, string name, RouteDirection direction, string user, string driver)
    {
        Assert.True(api.RouteCreate(new RouteEntry { Name = name, Direction = direction, Username = user, Operator = driver }).Result);
    }

    // The sends are awaited on the server object: calls over the API session meanwhile keep Mono's pool from adding the thread the driver's HTTP request waits for.
    private static T WaitFor<T>(Func<T> get, Func<T, bool> done)
    {
        T value = get();
        // Retries up to 100 times, 100 ms apart, for about 10 seconds. On timeout it returns the
        // last value, so the caller's assertion fails there.
        for (int i = 0; i < 100 && !done(value); i++)
        {
            Thread.Sleep(100);
            value = get();
        }
        return value;
    }

    [Fact]
    public void LoginIsRefusedThenAccepted()
    {
        IWebserviceAPI api = f.Client();
        // A fresh channel is not logged in, so an admin call returns the not-logged-in errors.
        Assert.Equal(OperationResult.NotLoggedInResult().Errors, api.GetRoutes().Errors);
        Assert.False(api.Login("admin", "wrong").Result);
        // A failed login leaves the session logged out.
        Assert.False(api.GetRoutes().Result);
        Assert.True(api.Login("alice", "pw").Result);
        Assert.True(api.FolderSize(Folder.Inbox).Result);
        // A standard user can read its own folder but gets the permission error on admin calls
        // such as GetRoutes. A later admin login on the same channel then succeeds.
        Assert.Equal(OperationResult.PermissionError().Errors, api.GetRoutes().Errors);
        Assert.True(api.Login("admin", "secret").Result);
        Assert.True(api.GetRoutes().Result);
        api.Logout();
        Assert.Equal(OperationResult.NotLoggedInResult().Errors, api.GetRoutes().Errors);
    }

    [Fact]
    public void SentMessageReachesOperatorAndLandsInSentOrNotsent()
    {
        IWebserviceAPI api = f.Admin();
        Assert.True(api.UserCreate("sender", UserTypes.Standard).Result);
        // HttpDriver is evaluated first, so the driver already exists and is started when the
        // route naming it is created.
        Route(api, "sender-out", RouteDirection.Outbund, "sender", HttpDriver(api, "send/"));
        Assert.True(api.SendMessage(new ElteVexEnvelope("+3620111", "+3620222", "Hello world"), "sender").Result);
        Message sent = WaitFor(() => f.Server.Users["sender"].List(Folder.Sent), l => l.Count > 0).Single();
        Assert.Equal("Hello world", sent.MessageData);
        // The envelope's first number is sent as to and its second as from.
        Assert.Contains("/send/?to=%2b3620111&from=%2b3620222&text=Hello+world", f.Requests);

        Assert.True(api.UserCreate("failer", UserTypes.Standard).Result);
        Route(api, "failer-out", RouteDirection.Outbund, "failer", HttpDriver(api, "fail/"));
        Assert.True(api.SendMessage(new ElteVexEnvelope("+3620333", "+3620222", "Hi"), "failer").Result);
        // The 500 reply puts the message in Notsent with the status in its error text, and Sent
        // stays empty.
        Message notSent = WaitFor(() => f.Server.Users["failer"].List(Folder.Notsent), l => l.Count > 0).Single();
        Assert.Contains("500", notSent.ErrorMessage);
        Assert.Equal(0, api.FolderSize(Folder.Sent, "failer").Data);
    }

    [Fact]
    public void DriverConfigWithBadValueReturnsPluginError()
    {
        IWebserviceAPI api = f.Admin();
        string name = HttpDriver(api, "config/");
        ConfigDriverHttpClient config = (ConfigDriverHttpClient)api.DriverGetConfig(name).Data;
        Assert.Equal(f.OperatorUrl + "config/bin", config.TargetUrlBin);
        config.TargetURL = "no url here";
        OperationResult result = api.DriverConfig(name, config);
        Assert.False(result.Result);
        Assert.Contains("TargetURL", string.Join(" ", result.Errors));
    }

    [Fact]
    public void RouteOrderDecidesDriver()
    {
        IWebserviceAPI api = f.Admin();
        Assert.True(api.UserCreate("router", UserTypes.Standard).Result);
        Route(api, "router-a", RouteDirection.Outbund, "router", HttpDriver(api, "a/"));
        Route(api, "router-b", RouteDirection.Outbund, "router", HttpDriver(api, "b/"));
        Assert.True(api.SendMessage(new ElteVexEnvelope("+1", "+2", "first"), "router").Result);
        // Both routes match the same user, so position alone decides. The first message went
        // through router-a while it was first, and moving router-b to the front makes it carry the
        // second.
        Assert.True(api.RouteMove(new RouteEntry { Name = "router-b" }, RoutePosition.First).Result);
        Assert.True(api.SendMessage(new ElteVexEnvelope("+1", "+2", "second"), "router").Result);
        // Waits until both messages are in Sent before checking which path each one reached.
        WaitFor(() => api.FolderSize(Folder.Sent, "router").Data, n => n == 2);
        Assert.Contains("/a/?to=%2b1&from=%2b2&text=first", f.Requests);
        Assert.Contains("/b/?to=%2b1&from=%2b2&text=second", f.Requests);
        // Only the first matching route sends, so the first message must not also have gone out
        // through b.
        Assert.DoesNotContain("/b/?to=%2b1&from=%2b2&text=first", f.Requests);
    }

    [Fact]
    public void ReceivedMessageReachesForwarderAndIsSentOn()
    {
        IWebserviceAPI api = f.Admin();
        string incoming = HttpDriver(api, "in/");
        Assert.True(api.UserCreate("forwarder", UserTypes.Forwarder).Result);
        Assert.True(api.UserStart("forwarder").Result);
        Route(api, "forwarder-in", RouteDirection.Inbound, "forwarder", incoming);
        Route(api, "forwarder-out", RouteDirection.Outbund, "forwarder", HttpDriver(api, "forwarded/"));
        // Hands an SMS straight to the incoming driver, skipping the HTTP side, and the inbound
        // route passes it to forwarder.
        f.Server.Drivers[incoming].MessageReceived(new OzConnectionSMS { Sender = "+3630999", Receiver = "+3620555", MessageData = "pass it on" });
        WaitFor(() => f.Requests.ToArray(), r => r.Any(u => u.StartsWith("/forwarded/")));
        // The forward keeps the original parties: receiver +3620555 is sent as to and sender
        // +3630999 as from.
        Assert.Contains("/forwarded/?to=%2b3620555&from=%2b3630999&text=pass+it+on", f.Requests);
        Assert.Equal("pass it on", api.ListFolder(Folder.Inbox, 0, "forwarder").Data.Single().MessageData);
    }

    [Fact]
    public void DriverFromTheFileSendsWithItsClassValuesAndShowsItsState()
    {
        IWebserviceAPI api = f.Admin();
        Assert.True(api.UserGetConfig("alice").Data.Connected);
        Assert.True(api.DriverStop("file").Result);
        // Stopping the file driver clears its Connected flag, and starting it sets the flag again.
        Assert.False(api.DriverGetConfig("file").Data.Connected);
        Assert.True(api.DriverStart("file").Result);
        Assert.True(api.DriverGetConfig("file").Data.Connected);
        Assert.True(api.SendMessage(new ElteVexEnvelope("+3620444", "+3620222", "from the file"), "alice").Result);
        WaitFor(() => f.Server.Users["alice"].List(Folder.Sent), l => l.Any(m => m.MessageData == "from the file"));
        // The file driver's URL from the settings file has no from parameter, so the request
        // carries only to and text.
        Assert.Contains("/file/?to=%2b3620444&text=from+the+file", f.Requests);
    }

    [Fact]
    public void AdminGetsAndDeletesAUsersMessage()
    {
        IWebserviceAPI api = f.Admin();
        Assert.True(api.SendMessage(new ElteVexEnvelope("+3620555", "+3620222", "for the admin"), "alice").Result);
        // Looks up the sent message by its text, because alice's Sent folder is shared with other
        // tests.
        string id = WaitFor(() => f.Server.Users["alice"].List(Folder.Sent), l => l.Any(m => m.MessageData == "for the admin")).Single(m => m.MessageData == "for the admin").MessageId;
        Assert.Equal("for the admin", api.GetMessage(id).Data.MessageData);
        Assert.True(api.DelMessage(id).Result);
        // After deletion GetMessage fails for that id.
        Assert.False(api.GetMessage(id).Result);
    }

    [Fact]
    public void RegisterRefusesEveryKey()
    {
        IWebserviceAPI api = f.Admin();
        Assert.False(api.RegistrationGetInfo().Data.Registered);
        // The key is refused, and afterwards the info still shows the server as not registered.
        Assert.False(api.Register("0000-1111-2222-3333").Result);
        Assert.False(api.RegistrationGetInfo().Data.Registered);
    }
}
