using System.Net;
using System.Net.Sockets;
using CyvaRix;
using Xunit;

/// <summary>
/// The SNPP driver in the server against the SNPP stand-in, which takes only CRLF-ended lines.
/// </summary>
public class TelveRixTests
{
    [Fact]
    public void PageIsSentOverSnppSession()
    {
        int port = ConnectionServer.FreePort();
        using (StandIn snpp = new StandIn(StandIn.Script("Snpp", "snpp.py") + " " + port))
        {
            snpp.Line("listening");
            using (ConnectionServer s = new ConnectionServer("pager", "Protocol=SNPP\nSNPPServer=127.0.0.1\nSNPPPort=" + port +
                "\nSNPPKeepAlive=0\nLogCommunication=on\nLogMessages=on\n"))
            {
                s.Send("5551234", "Server room\r\ntoo hot", Folder.Sent);
                Assert.Matches("^page [0-9]+ 5551234 Server room  too hot$", snpp.Line("page"));
            }
        }
    }

    /// <summary>
    /// A server that closes the session before its greeting leaves the driver unconnected.
    /// </summary>
    [Fact]
    public void SessionClosedBeforeGreetingIsNoConnection()
    {
        TcpListener snpp = new TcpListener(IPAddress.Loopback, 0);
        snpp.Start();
        snpp.BeginAcceptTcpClient(r => snpp.EndAcceptTcpClient(r).Close(), null);
        using (ConnectionServer s = new ConnectionServer("pager", "Protocol=SNPP\nSNPPServer=127.0.0.1\nSNPPPort=" +
            ((IPEndPoint)snpp.LocalEndpoint).Port + "\nSNPPKeepAlive=0\n"))
        {
            Assert.False(s.Server.Drivers["pager"].ConnectionStateConnnected());
        }
        snpp.Stop();
    }
}
