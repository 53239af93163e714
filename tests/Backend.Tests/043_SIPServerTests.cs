/*
 * Starts the SIP PBX from a temporary settings file and tests its UDP admin port. Each test
 * registers extensions and places calls on the returned pbx object directly, then sends a command
 * with Ask and checks the text report sent back. Commands are lines joined by CRLF: the command
 * name, the address and port to reply to, and for KILLCALL the extension. The class is
 * IDisposable, so xUnit builds a fresh PBX for each test and disposes it afterwards.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using SIPServer;
using Xunit;

namespace Backend.Tests
{
    public class SIPServerTests : IDisposable
    {
        private readonly string settingsFile = Path.GetTempFileName();
        private readonly UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        private readonly int adminPort;
        private readonly EvvofenPbxAdmin admin;
        private readonly EvvofenPBX pbx;

        public SIPServerTests()
        {
            // Binds a throwaway socket to port 0 to learn a free port for AdminPort, then releases
            // it when the using block ends.
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                adminPort = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            // Each userN line holds extension, name and password; SipPort is fixed at 5070 rather
            // than chosen free.
            File.WriteAllText(settingsFile, "# test PBX\nAdminPort=" + adminPort + "\nLocalIPToUse=127.0.0.1\nSipPort=5070\n\nuser1=100,alice,pw1\nuser2=200,bob,pw2\nuser3=300,carol,pw3\n");
            admin = Program.Start(settingsFile, out pbx);
            // The 500 ms receive timeout lets Ask resend a lost or early request, up to 20 times,
            // about 10 seconds in all.
            client.Client.ReceiveTimeout = 500;
        }

        public void Dispose()
        {
            admin.Dispose();
            client.Close();
            File.Delete(settingsFile);
        }

        // UDP to the admin port, repeated until a report comes back (the listener binds on its own task)
        private string Ask(string command)
        {
            int myPort = ((IPEndPoint)client.Client.LocalEndPoint).Port;
            // {port} becomes this client's own port so the report is sent back here.
            byte[] request = Encoding.ASCII.GetBytes(command.Replace("{port}", myPort.ToString()));
            var stale = new IPEndPoint(IPAddress.Any, 0);
            while (client.Available > 0) client.Receive(ref stale);
            for (int i = 0; i < 20; i++)
            {
                client.Send(request, request.Length, new IPEndPoint(IPAddress.Loopback, adminPort));
                try
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    return Encoding.ASCII.GetString(client.Receive(ref from));
                }
                catch (SocketException) { }
            }
            throw new TimeoutException("no report from the admin port");
        }

        [Fact]
        public void StatusReportsSettingsRegistrationsAndCalls()
        {
            Assert.True(pbx.Register("100", "pw1", new IPEndPoint(IPAddress.Loopback, 5062), "UDP"));
            Assert.True(pbx.Register("200", "pw2", new IPEndPoint(IPAddress.Loopback, 5064), "UDP"));
            // The wrong password is refused, so carol's line in the report has nothing after its
            // colon.
            Assert.False(pbx.Register("300", "wrong", new IPEndPoint(IPAddress.Loopback, 5066), "UDP"));
            Assert.NotNull(pbx.Call("100", "200"));

            string report = Ask("STATUS\r\n127.0.0.1\r\n{port}");

            Assert.Contains("AdminPort: " + adminPort + Environment.NewLine, report);
            Assert.Contains("LocalIPToUse: 127.0.0.1", report);
            // Settings lines are reported by key, but user lines appear as their value, not under
            // user1.
            Assert.DoesNotContain("user1:", report);
            Assert.Contains("100,alice,pw1: Registered to 127.0.0.1:5062:UDP", report);
            Assert.Contains("300,carol,pw3: " + Environment.NewLine, report);
            Assert.Contains("Call: From:[100] To:[200] Status:Connected", report);
        }

        [Fact]
        public void KillCallHangsUpTheExtensionsCallAndReportsBack()
        {
            pbx.Register("100", "pw1", new IPEndPoint(IPAddress.Loopback, 5062), "UDP");
            pbx.Register("200", "pw2", new IPEndPoint(IPAddress.Loopback, 5064), "UDP");
            var session = pbx.Call("100", "200");

            // Kills the call of extension 200, the callee, which should leave the session
            // Completed and no calls listed.
            string report = Ask("KILLCALL\r\n127.0.0.1\r\n{port}\r\n200");

            Assert.Equal(Ozeki.VoIP.PBX.Session.SessionState.Completed, session.SessionState);
            Assert.Contains("Current Calls Status" + Environment.NewLine + "None.", report);
        }
    }
}
