/*
 * Runs a full SmsServer against the MMSC stub and checks MMS traffic through the EAIF driver in
 * both directions. EaifServer writes a settings file into a fresh temp dir and starts the server.
 * Through IClassFixture every test of the class shares that one server, so each test uses its own
 * message text or callback id to find its message among the others. Outgoing tests submit on the
 * server object and poll the user's folders with WaitFor. Incoming and report tests post to the
 * stub and pass the driver's Listener address as to=.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using CyneTra;
using CyvaRix;
using ozSMSServer;
using quareZo;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The server (temp config dir, service on a free port) with one EAIF driver, its MMSC the
    /// stand-in in stubs/MMSC, and the user "mms" routed both ways through it. The tests submit and
    /// read folders on the server object itself: a net.tcp client session would hold Mono pool
    /// threads the driver's HTTP requests need.
    /// </summary>
    public class EaifServer : MmscStub
    {
        /// <summary>
        /// Started in the constructor. Stopped in Dispose before the base class kills the MMSC stub
        /// process.
        /// </summary>
        public readonly SmsServer Server;
        /// <summary>
        /// Fixed once per fixture from a free port. It is both the driver's tbListeningAddress and
        /// the to= target the tests hand to the stub.
        /// </summary>
        public readonly string Listener = "http://127.0.0.1:" + ConnectionServer.FreePort() + "/";

        public EaifServer()
        {
            string dir = Path.Combine(Path.GetTempPath(), "eaif" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The two EAIF drivers point at different stub paths: "EAIF" at Url+"eaif", and
            // "EAIFfail" at Url+"fail" with SubmitTimeout=1 and SubmitTimeoutAction=Failed. Route
            // mms-fail is limited to recipients matching +3629*, mms-out has no recipient filter,
            // and mms-in handles the user's incoming messages.
            File.WriteAllText(Path.Combine(dir, SmsServer.SettingsFileName), "APIPort=" + ConnectionServer.FreePort() + "\nAdminUsername=admin\nAdminPassword=secret\n"
                + "[driver EAIF]\nProtocol=EAIFMMS\ntbListeningAddress=" + Listener + "\nTbTerminatingAA=" + Url + "eaif\n"
                + "[user mms]\nType=Standard\nUsername=mms\nPassword=pw\n"
                + "[driver EAIFfail]\nProtocol=EAIFMMS\ntbListeningAddress=http://127.0.0.1:" + ConnectionServer.FreePort() + "/\nTbTerminatingAA=" + Url + "fail\nSubmitTimeout=1\nSubmitTimeoutAction=Failed\n"
                + "[route mms-fail]\nDirection=Outbund\nUsername=mms\nRecipient=+3629*\nOperator=EAIFfail\n"
                + "[route mms-out]\nDirection=Outbund\nUsername=mms\nOperator=EAIF\n"
                + "[route mms-in]\nDirection=Inbound\nUsername=mms\nOperator=EAIF\n");
            Server = new SmsServer(dir);
            Server.Start();
        }

        /// <summary>The first message of the user's folder that matches, waiting up to 10 s for it.</summary>
        public Message WaitFor(Folder folder, Func<Message, bool> match)
        {
            // Polls at most 100 times with 100 ms pauses, about 10 s. On timeout the final lookup
            // returns null, which the callers assert against.
            for (int i = 0; i < 100 && !Server.Users["mms"].List(folder).Any(match); i++)
                Thread.Sleep(100);
            return Server.Users["mms"].List(folder).FirstOrDefault(match);
        }

        public override void Dispose()
        {
            Server.Stop();
            base.Dispose();
        }
    }

    /// <summary>
    /// Shares the "MMS" collection with QuareZoTests, so xUnit never runs the two classes at the
    /// same time.
    /// </summary>
    [Collection("MMS")]
    public class TorneLioEaifTests : IClassFixture<EaifServer>
    {
        private readonly EaifServer f;
        /// <summary>
        /// Compared byte for byte with the file of the received attachment.
        /// </summary>
        private readonly byte[] picture = { 0x89, 0x50, 0x4E, 0x47, 0x00, 0x0D, 0x80, 0xFF };
        /// <summary>
        /// xUnit builds a new instance for each test, so each test writes its own copy of the
        /// picture.
        /// </summary>
        private readonly string picturePath = Path.Combine(Path.GetTempPath(), "eaif" + Guid.NewGuid().ToString("N") + ".png");

        public TorneLioEaifTests(EaifServer fixture)
        {
            f = fixture;
            File.WriteAllBytes(picturePath, picture);
        }

        private string MmsXml(string text)
        {
            // The attachment is given by file path and content-type. The received XML names that
            // element "contenttype" instead, and the inbox tests look it up under that name.
            return "<MMS><subject>Greetings</subject><messagetext>" + text + "</messagetext>"
                + "<attachment><filename>" + picturePath + "</filename><content-type>image/png</content-type></attachment></MMS>";
        }

        /// <summary>Sends an MMS as the user "mms"; returns it from the Sent folder.</summary>
        private Message Send(string text)
        {
            // Submitted on the server object, then found in Sent by comparing MessageData. The
            // text therefore has to be unique among the tests sharing the fixture.
            f.Server.Submit(f.Server.Users["mms"], new Message { Recipient = "+3620000002", Originator = "+3610000001", MessageData = MmsXml(text), MessageType = "MMS:XML" });
            Message sent = f.WaitFor(Folder.Sent, m => m.MessageData == MmsXml(text));
            Assert.NotNull(sent);
            return sent;
        }

        [Fact]
        public void SentMmsIsPostedToTheMmsc()
        {
            Message sent = Send("to the MMSC");
            // The stub's list has one line per message. A match means the MMSC stored it under the
            // server's MessageId, with the recipient in /TYPE=PLMN form.
            Assert.Contains(sent.MessageId + " stored eaif +3620000002/TYPE=PLMN", f.Messages().Split('\n'));
        }

        [Fact]
        public void MmsEncodedByQuareZoReachesTheInbox()
        {
            string pdu, error;
            // Encodes with quareZo and posts the PDU to the stub as a phone would. The stored id
            // comes from the M-Send.conf it answers with.
            Assert.True(new MMSMessage(Path.GetTempPath(), "+3610000001", "+3620000002", MmsXml("from a phone")).encode(out pdu, out error), error);
            string id = f.StoredId(f.Post("mms", CyneTraStrings.StringToByteArray(pdu)));

            // Asks the stub to deliver the stored message to the driver's listener. The answer
            // body must be exactly "204\n" before the inbox is checked.
            Assert.Equal("204\n", Encoding.ASCII.GetString(f.Post("deliver?id=" + id + "&to=" + f.Listener, new byte[0])));

            // The driver records the MMSC's id as CallbackId, and that is how the test finds its
            // own message.
            Message received = f.WaitFor(Folder.Inbox, m => m.CallbackId == id);
            Assert.NotNull(received);
            Assert.Equal("MMS:XML", received.MessageType);
            Assert.Equal("+3610000001", received.Originator);
            Assert.Equal("+3620000002", received.Recipient);
            XElement mms = XElement.Parse(received.MessageData);
            Assert.Equal("Greetings", mms.Element("subject").Value);
            Assert.Equal("from a phone", mms.Element("messagetext").Value.Trim());
            // Single also fails if more than one attachment is image/png.
            XElement png = mms.Descendants("attachment").Single(a => a.Element("contenttype").Value == "image/png");
            Assert.Equal(picture, File.ReadAllBytes(png.Element("filename").Value));
        }

        /// <summary>A multipart entry whose headers are a Content-Location and a Content-ID.</summary>
        private static string Part(string contentType, string name, string data)
        {
            string headers = contentType + "\u008E" + name + "\0\u00C0\"<" + name + ">\0";
            // Each length is written as a single char ahead of the headers and the data.
            return (char)headers.Length + "" + (char)data.Length + headers + data;
        }

        [Theory]
        [InlineData("\u00A3")] // multipart.mixed
        [InlineData("\u00B3")] // multipart.related
        [InlineData("\u0019\u00B3\u008A<text.txt>\0\u0089text/plain\0")] // with the parameters Start and Type, in that order
        public void MmsWithPartHeadersAndContentTypeParametersReachesTheInbox(string contentType)
        {
            // The PDU is built by hand so the part headers and content-type parameters are exactly
            // those of each case. Only contentType varies between runs.
            string pdu = "\u008C\u0080\u0098t1\0\u008D\u0090\u0089\u0017\u0080+3610000001/TYPE=PLMN\0\u0097+3620000002/TYPE=PLMN\0\u0096Greetings\0"
                + "\u0084" + contentType + "\u0002" + Part("\u0083", "text.txt", "many headers") + Part("\u00A0", "picture.png", CyneTraStrings.ByteArrayToString(picture));
            string id = f.StoredId(f.Post("mms", CyneTraStrings.StringToByteArray(pdu)));

            Assert.Equal("204\n", Encoding.ASCII.GetString(f.Post("deliver?id=" + id + "&to=" + f.Listener, new byte[0])));

            Message received = f.WaitFor(Folder.Inbox, m => m.CallbackId == id);
            Assert.NotNull(received);
            XElement mms = XElement.Parse(received.MessageData);
            // The text part still arrives as the message text despite its extra part headers.
            Assert.Equal("many headers", mms.Element("messagetext").Value.Trim());
            XElement png = mms.Descendants("attachment").Single(a => a.Element("contenttype").Value == "image/png");
            Assert.Equal(picture, File.ReadAllBytes(png.Element("filename").Value));
        }

        [Fact]
        public void MmsTheMmscAnswersWithAnErrorIsNotSentAfterTheSubmitTimeout()
        {
            // Both messages go to +3629000009, which only the mms-fail route matches. The test
            // then waits for the second one.
            foreach (string text in new[] { "refused", "refused too" })
                f.Server.Submit(f.Server.Users["mms"], new Message { Recipient = "+3629000009", Originator = "+3610000001", MessageData = MmsXml(text), MessageType = "MMS:XML" });

            Message notSent = f.WaitFor(Folder.Notsent, m => m.MessageData == MmsXml("refused too"));
            Assert.NotNull(notSent);
            // The one second in this text comes from SubmitTimeout=1 of EAIFfail.
            Assert.Equal("No answer to the submit in 1 s.", notSent.ErrorMessage);
        }

        [Fact]
        public void RetrievedReportMarksTheSentMmsDelivered()
        {
            Message sent = Send("to be retrieved");
            // A report without status= must count as delivered. The driver then writes "report:
            // Sended" into the message history.
            Assert.Equal("204\n", Encoding.ASCII.GetString(f.Post("report?id=" + sent.CallbackId + "&to=" + f.Listener, new byte[0])));

            Assert.NotNull(f.WaitFor(Folder.Sent, m => m.CallbackId == sent.CallbackId && m.History.Any(h => h.Contains("report: Sended"))));
            // After the final report, the callback id must be gone from the driver's
            // SentMessageId.
            Assert.DoesNotContain(sent.CallbackId, f.Server.Drivers["EAIF"].SentMessageId);
        }

        [Theory]
        [InlineData("rejected", "the network rejected this message")]
        [InlineData("unreachable", "the recipient is unreachable")]
        public void DeliveryReportMovesTheSentMms(string status, string error)
        {
            Message sent = Send("to be " + status);
            // status= selects the failure the stub reports. Each case expects its own text in
            // ErrorMessage once the message has moved to Notsent.
            Assert.Equal("204\n", Encoding.ASCII.GetString(f.Post("report?status=" + status + "&id=" + sent.CallbackId + "&to=" + f.Listener, new byte[0])));

            Message failed = f.WaitFor(Folder.Notsent, m => m.CallbackId == sent.CallbackId);
            Assert.NotNull(failed);
            Assert.Contains(error, failed.ErrorMessage);
        }
    }
}
