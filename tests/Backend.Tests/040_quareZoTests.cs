/*
 * Provides the MMS fixtures and tests quareZo's MMSMessage and MMSTransport. MmscStub starts
 * mmsc.py on a free TCP port and wraps its HTTP endpoints: messages lists what the stub stored,
 * Post uploads an MMS PDU, and StoredId reads the id from the answer. WapGateway adds kannel's
 * bearerbox and wapbox, started in that order, each awaited through bearerbox's log, so
 * MMSTransport can reach the stub over WAP. QuareZoTests encodes and decodes messages locally,
 * then sends and fetches them through the gateway.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using CyneTra;
using quareZo;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The MMSC stand-in (stubs/MMSC/mmsc.py) on a free port of 127.0.0.1.
    /// </summary>
    public class MmscStub : IDisposable
    {
        /// <summary>
        /// Taken in the field initializer, so Url and the WapGateway temp dir name can use it.
        /// </summary>
        public readonly int Port = ConnectionServer.FreePort();
        private readonly Process process;

        public MmscStub()
        {
            // Walks up from the test binaries until a directory holds stubs/MMSC/mmsc.py.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "MMSC", "mmsc.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            process = StartProcess("python3 '" + Path.Combine(dir, "stubs", "MMSC", "mmsc.py") + "' " + Port, Path.Combine(Path.GetTempPath(), "mmsc" + Port + ".log"));
            // Gives up after about 10 s of polling. The constructor itself does not fail if the
            // port never opens.
            WaitFor(() => Listening(Port));
        }

        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

        /// <summary>One line per stored message: id, state, kind, recipients.</summary>
        public string Messages()
        {
            using (WebClient wc = new WebClient()) return wc.DownloadString(Url + "messages");
        }

        public byte[] Post(string path, byte[] body)
        {
            using (WebClient wc = new WebClient())
            {
                // Every upload is sent with the MMS content type.
                wc.Headers[HttpRequestHeader.ContentType] = "application/vnd.wap.mms-message";
                return wc.UploadData(Url + path, body);
            }
        }

        /// <summary>The Message-ID of an M-Send.conf (its last field).</summary>
        public string StoredId(byte[] sendConf)
        {
            string conf = CyneTraStrings.ByteArrayToString(sendConf);
            return conf.Substring(conf.LastIndexOf('\u008B') + 1).TrimEnd('\0');
        }

        /// <summary>
        /// Runs the command with its output going to the log file: under Mono each stream
        /// redirected into this process would hold one of its few pool threads.
        /// </summary>
        public static Process StartProcess(string command, string log)
        {
            // exec replaces the shell with the command, so the returned Process is the command
            // itself and Kill stops it rather than only the shell.
            return Process.Start(new ProcessStartInfo("/bin/sh", "-c \"exec " + command + " >'" + log + "' 2>&1\"") { UseShellExecute = false });
        }

        public static void Kill(Process process)
        {
            // Skips processes that have already ended.
            if (!process.HasExited) process.Kill();
        }

        public static bool Listening(int port)
        {
            // A completed TCP connect counts as listening; a refused one throws SocketException.
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }

        public static void WaitFor(Func<bool> ready)
        {
            // Up to 100 checks 100 ms apart, with ready checked before each sleep.
            for (int i = 0; i < 100 && !ready(); i++)
                Thread.Sleep(100);
        }

        public virtual void Dispose()
        {
            // Kills only the stub. The subclass kills its own processes before calling this.
            Kill(process);
        }
    }

    /// <summary>
    /// kannel's bearerbox and wapbox as the WAP gateway (UDP 9201 of 127.0.0.1, as WDP defaults),
    /// with the MMSC stand-in behind it.
    /// </summary>
    public class WapGateway : MmscStub
    {
        private readonly Process bearerbox;
        private readonly Process wapbox;

        public WapGateway()
        {
            // Named after the stub's port, so each fixture gets its own dir.
            string dir = Path.Combine(Path.GetTempPath(), "wapgw" + Port);
            Directory.CreateDirectory(dir);
            int box = ConnectionServer.FreePort();
            string conf = Path.Combine(dir, "kannel.conf");
            File.WriteAllText(conf, "group = core\nadmin-port = " + ConnectionServer.FreePort() + "\nadmin-password = test\nadmin-interface = 127.0.0.1\n"
                + "admin-allow-ip = \"127.0.0.1\"\nwapbox-port = " + box + "\nwdp-interface-name = \"127.0.0.1\"\n"
                + "udp-allow-ip = \"127.0.0.1\"\nudp-deny-ip = \"*.*.*.*\"\nbox-allow-ip = \"127.0.0.1\"\nlog-file = \"" + dir + "/bearerbox.log\"\n\n"
                + "group = wapbox\nbearerbox-host = 127.0.0.1\nlog-file = \"" + dir + "/wapbox.log\"\n");
            bearerbox = StartProcess("/usr/sbin/bearerbox " + conf, Path.Combine(dir, "bearerbox.out"));
            string log = Path.Combine(dir, "bearerbox.log");
            // wapbox starts only after bearerbox has logged wapboxc_run. The File.Exists check
            // comes first because ReadAllText would throw before the log exists.
            WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains("wapboxc_run"));
            wapbox = StartProcess("/usr/sbin/wapbox " + conf, Path.Combine(dir, "wapbox.out"));
            // Waits until bearerbox logs the new wapbox. The log already exists by now, so no
            // File.Exists check is needed.
            WaitFor(() => File.ReadAllText(log).Contains("setting up systems for new wapbox"));
        }

        public override void Dispose()
        {
            // The processes stop in reverse order of start, then the base class kills the stub.
            Kill(wapbox);
            Kill(bearerbox);
            base.Dispose();
        }
    }

    /// <summary>
    /// In the "MMS" collection with TorneLioEaifTests, so the two classes never run at the same
    /// time; both of their fixtures build on MmscStub.
    /// </summary>
    [Collection("MMS")]
    public class QuareZoTests : IClassFixture<WapGateway>
    {
        private readonly WapGateway gateway;
        private readonly OzLogger logger = new OzLogger("Backend.Tests", "1", "quareZo");
        /// <summary>
        /// Ends with "/" so the paths below can be built by concatenation.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "quareZo" + Guid.NewGuid().ToString("N")) + "/";
        private readonly byte[] picture = { 0x89, 0x50, 0x4E, 0x47, 0x00, 0x0D, 0x80, 0xFF, 0x1F };

        public QuareZoTests(WapGateway gateway)
        {
            this.gateway = gateway;
            Directory.CreateDirectory(dir);
            // xUnit creates an instance per test, so each test gets its own dir with picture.png
            // in it.
            File.WriteAllBytes(dir + "picture.png", picture);
        }

        private MMSMessage NewMessage(string text)
        {
            return new MMSMessage(dir, "+3610000001", "+3620000002",
                "<MMS><subject>Greetings</subject><messagetext>" + text + "</messagetext><priority>low</priority>"
                + "<attachment><filename>" + dir + "picture.png</filename><content-type>image/png</content-type></attachment></MMS>");
        }

        private string Encode(MMSMessage mms)
        {
            string pdu, error;
            Assert.True(mms.encode(out pdu, out error), error);
            return pdu;
        }

        [Fact]
        public void SendReqWithTextAndFileDecodesBack()
        {
            string pdu = Encode(NewMessage("Hello from the gateway"));
            // Only the first two chars are checked here; the decode below checks the content.
            Assert.Equal("\u008C\u0080", pdu.Substring(0, 2));

            string back = dir + "back/";
            Directory.CreateDirectory(back);
            // Decoding into a separate dir keeps its saved files apart from the originals in dir.
            MMSMessage decoded = new MMSMessage(back);
            decoded.decode(pdu);

            // getRecipient gives the bare number, while hFrom keeps the /TYPE=PLMN suffix.
            Assert.Equal("+3620000002", decoded.getRecipient());
            Assert.Equal("+3610000001/TYPE=PLMN", decoded.hFrom);
            Assert.Equal("Greetings", decoded.subject);
            Assert.Equal("low", decoded.getMessagePriorityString());
            // The encoder puts a SMIL part at the first position.
            Assert.Equal("application/smil", ((MMSMessageAttachment) decoded.attachments[0]).contentType);
            // The text part is saved as msgtext.txt and the picture under its own file name.
            Assert.Equal("Hello from the gateway", File.ReadAllText(back + "msgtext.txt"));
            Assert.Equal(picture, File.ReadAllBytes(back + "picture.png"));
        }

        [Fact]
        public void MessageWithoutRecipientIsNotEncoded()
        {
            MMSMessage mms = new MMSMessage(dir);
            mms.attachments.addText("no one to read this");
            string pdu, error;
            // Without a recipient the failure comes from encode, not from construction.
            Assert.False(mms.encode(out pdu, out error));
            Assert.Equal("No recipient address is specified.", error);
        }

        [Fact]
        public void EmailAddressTypeDiffersFromIPv6()
        {
            MMSMessage mms = new MMSMessage(dir);
            string address;
            int ipv6, email;
            // Each address's type comes out in the last out parameter.
            mms.decodeAddress("::1/TYPE=IPv6", out address, out ipv6);
            mms.decodeAddress("someone@example.com", out address, out email);
            Assert.Equal(MMSConstants.MMS_ADDRTYPE_IP6, ipv6);
            Assert.Equal(MMSConstants.MMS_ADDRTYPE_EMAIL, email);
            Assert.NotEqual(ipv6, email);
        }

        /// <summary>
        /// Plain text is subject and text as it is; every text part of the XML form goes into the
        /// text; XML that does not parse fails the message.
        /// </summary>
        [Fact]
        public void TextAndXmlBodiesBuildTheMessage()
        {
            // A body like this one, containing & and <, is kept as plain text for both the subject
            // and the text.
            MMSMessage mms = new MMSMessage(dir, "+3610000001", "+3620000002", "Tom & Jerry <3");
            Assert.Equal("Tom & Jerry <3", mms.subject);
            Assert.Equal("Tom & Jerry <3", mms.getMessageText());
            mms = new MMSMessage(dir, "+3610000001", "+3620000002", "<MMS><messagetext>first</messagetext><messagetext>second</messagetext></MMS>");
            // Several messagetext elements are joined with "\r\n".
            Assert.Equal("first\r\nsecond", mms.getMessageText());
            Assert.Throws<XmlException>(() => new MMSMessage(dir, "+3610000001", "+3620000002", "<MMS><subject>Greetings</subject><messagetext>unclosed</MMS>"));
        }

        [Theory]
        [InlineData("\u0006\u0080\u0004\u0065\u0053\u00F1\u0000", 1700000000000L, true)]
        [InlineData("\u0005\u0081\u0003\u0027\u008D\u0000", 2592000000L, false)]
        public void TimeIsDecodedInMilliseconds(string pdu, long expected, bool absolute)
        {
            // The flag starts opposite to the expected value, so the check below proves decodeTime
            // set it.
            bool flagAbsolute = !absolute;
            Assert.Equal(expected, MMSMessage.decodeTime(ref pdu, ref flagAbsolute));
            Assert.Equal(absolute, flagAbsolute);
        }

        [Fact]
        public void SendGoesThroughTheWapGatewayToTheMmsc()
        {
            MMSTransport transport = new MMSTransport(logger, gateway.Url + "mms", "127.0.0.1", 9201);
            string error;
            // Only lines added after this length are looked at, since the stub's list also holds
            // messages from earlier tests.
            int stored = gateway.Messages().Length;
            Assert.True(transport.send(NewMessage("sent over WAP"), out error), error);
            string added = gateway.Messages().Substring(stored);
            Assert.EndsWith(" stored mm1 +3620000002/TYPE=PLMN\n", added);
        }

        [Fact]
        public void ReceiveFetchesSavesAndAcknowledges()
        {
            // Stores the message in the stub directly, bypassing the gateway, so there is
            // something to fetch.
            string id = gateway.StoredId(gateway.Post("mms", CyneTraStrings.StringToByteArray(Encode(NewMessage("fetch me")))));

            MMSTransport transport = new MMSTransport(logger, gateway.Url + "mms", "127.0.0.1", 9201);
            string into = dir + "in/";
            MMSMessage mms;
            string error;
            // Fetches by URL through the WAP gateway and saves the parts into the dir named by
            // into.
            Assert.True(transport.receive(gateway.Url + "mms/" + id, into, out mms, out error), error);

            Assert.Equal("Greetings", mms.subject);
            Assert.Equal("fetch me", mms.getMessageText());
            Assert.Equal(picture, File.ReadAllBytes(into + "picture.png"));
            // The raw PDU is saved beside the decoded files.
            Assert.True(File.Exists(into + "mmspdu.raw"));
            // The stub's list shows the message as retrieved.
            Assert.Contains(id + " retrieved mm1", gateway.Messages());
        }
    }
}
