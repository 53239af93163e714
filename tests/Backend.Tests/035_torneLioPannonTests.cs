/*
 * Drives a ConnectionServer with a Pannon driver against pannon.py, which acts as the gateway. The
 * script reports what it receives as text lines that the test reads with Line. On Send commands it
 * posts incoming messages and delivery reports to the driver's web server at receivePort. Each
 * test takes two free ports and disposes both the script and the server, so the tests share
 * nothing.
 */
using System.Linq;
using CyvaRix;
using Xunit;

/// <summary>
/// The Pannon driver in the server against the Pannon stand-in: submits by HTTP GET, incoming SMS and
/// delivery reports sent to the driver's own web server.
/// </summary>
public class TorneLioPannonTests
{
    private static ConnectionServer Start(StandIn pannon, int gatewayPort, int receivePort, string password = "pw")
    {
        // The script has to say "listening" before the driver is configured, so the first submit
        // finds the gateway up.
        pannon.Line("listening");
        // WSHost points the driver at the script. WSURL is where the driver's own web server
        // listens for the script's posts.
        return new ConnectionServer("pannon", "Protocol=Pannon\nPhoneNumber=+36209999999\nWSHost=http://127.0.0.1:" + gatewayPort +
            "\nWSUserName=cid\nPassword=" + password + "\nWSURL=http://127.0.0.1:" + receivePort + "/\n");
    }

    private static StandIn Pannon(int gatewayPort, int receivePort, string password = "pw")
    {
        // The script gets the same client id and password as the driver, plus the URL to post
        // incoming traffic to.
        return new StandIn(StandIn.Script("PannonHttp", "pannon.py") + " " + gatewayPort + " cid " + password + " http://127.0.0.1:" + receivePort + "/");
    }

    [Fact]
    public void SentMessageGetsOperatorIdAndItsDeliveryReport()
    {
        int gatewayPort = ConnectionServer.FreePort(), receivePort = ConnectionServer.FreePort();
        using (StandIn pannon = Pannon(gatewayPort, receivePort))
        using (ConnectionServer s = Start(pannon, gatewayPort, receivePort))
        {
            ElteVexEnvelope sent = s.Send("+36301234567", "Szia világ", Folder.Sent);
            // Split into at most five fields so spaces in the text stay in the last one: submit,
            // operator id, recipient, "0" and the text.
            string[] submit = pannon.Line("submit").Split(new[] { ' ' }, 5);
            Assert.Equal(new[] { "+36301234567", "0", "Szia világ" }, new[] { submit[2], submit[3], submit[4] });
            // The callback id is the recipient without "+" joined by a colon to the operator id
            // from the submit line.
            Assert.Equal("36301234567:" + submit[1], sent.CallbackId);

            // The script then posts a delivery report for that id, and the driver's answer comes
            // back as a reply line.
            pannon.Send("dr " + submit[1] + " 4");
            Assert.Equal("reply 200 status=0&ClientID=cid", pannon.Line("reply"));
            // Polls until the Sent message's history shows the report.
            sent = ConnectionServer.WaitFor(() => s.Single(Folder.Sent), m => m.History.Exists(h => h.Contains("report: Success")));
            Assert.Contains(sent.History, h => h.Contains("report: Success Successful delivery"));
        }
    }

    /// <summary>
    /// A password with an ampersand reaches the gateway whole.
    /// </summary>
    [Fact]
    public void PasswordWithAmpersandIsAccepted()
    {
        int gatewayPort = ConnectionServer.FreePort(), receivePort = ConnectionServer.FreePort();
        using (StandIn pannon = Pannon(gatewayPort, receivePort, "p&w"))
        using (ConnectionServer s = Start(pannon, gatewayPort, receivePort, "p&w"))
        {
            // Has no assertion of its own. It relies on Send with Folder.Sent, as the other tests
            // here do.
            s.Send("+36301234567", "Szia", Folder.Sent);
        }
    }

    [Fact]
    public void IncomingMessageReachesInbox()
    {
        int gatewayPort = ConnectionServer.FreePort(), receivePort = ConnectionServer.FreePort();
        using (StandIn pannon = Pannon(gatewayPort, receivePort))
        using (ConnectionServer s = Start(pannon, gatewayPort, receivePort))
        {
            // A DeliverMsg with a foreign ClientID, sent straight to the driver's web server, must
            // not get status=0.
            string forged = new System.Net.WebClient().DownloadString("http://127.0.0.1:" + receivePort + "/?action=DeliverMsg&ClientID=other&OrigAddr=1&DestAddr=2&UserData=x");
            Assert.DoesNotContain("status=0", forged);
            pannon.Send("mo +36301111111 +36209999999 jó reggelt");
            Assert.Equal("reply 200 status=0&ClientID=cid", pannon.Line("reply"));
            ElteVexEnvelope received = s.Single(Folder.Inbox);
            Assert.Equal("+36301111111", received.Originator);
            Assert.Equal("jó reggelt", received.MessageData);

            // A binary mo carries the header hex and the data hex separately. The inbox holds them
            // joined, in upper case, as SMS:BINARY.
            pannon.Send("mob +36301111111 +36209999999 050003010201 48656c6c6f");
            Assert.Equal("reply 200 status=0&ClientID=cid", pannon.Line("reply"));
            // Read through the API for the user "alice" and picked out by message type.
            Assert.Equal("05000301020148656C6C6F", s.Api.ListFolder(Folder.Inbox, 0, "alice").Data.Single(m => m.MessageType == "SMS:BINARY").MessageData);
        }
    }

    /// <summary>
    /// A binary message goes as header and user data in hex, its DataCodingScheme (8-bit data) a decimal number.
    /// </summary>
    [Fact]
    public void BinaryMessageCarriesDecimalDataCodingScheme()
    {
        int gatewayPort = ConnectionServer.FreePort(), receivePort = ConnectionServer.FreePort();
        using (StandIn pannon = Pannon(gatewayPort, receivePort))
        using (ConnectionServer s = Start(pannon, gatewayPort, receivePort))
        {
            s.Send("+36301234567", "05000301020100410042", Folder.Sent, "SMS:BINARY");
            // In the expected line, a colon separates the header from the user data.
            Assert.Matches("^submit [0-9]+ \\+36301234567 4 050003010201:00410042$", pannon.Line("submit"));
        }
    }
}
