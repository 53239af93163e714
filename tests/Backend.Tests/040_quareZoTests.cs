using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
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
        public readonly int Port = FreePort();
        private readonly Process process;

        public MmscStub()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "MMSC", "mmsc.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            process = StartProcess("python3", "\"" + Path.Combine(dir, "stubs", "MMSC", "mmsc.py") + "\" " + Port);
            WaitFor(() => Messages() != null);
        }

        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

        /// <summary>One line per stored message: id, state, kind, recipients; null while down.</summary>
        public string Messages()
        {
            try { using (WebClient wc = new WebClient()) return wc.DownloadString(Url + "messages"); }
            catch (WebException) { return null; }
        }

        public byte[] Post(string path, byte[] body)
        {
            using (WebClient wc = new WebClient())
            {
                wc.Headers[HttpRequestHeader.ContentType] = "application/vnd.wap.mms-message";
                return wc.UploadData(Url + path, body);
            }
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint) l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static Process StartProcess(string file, string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            Process p = Process.Start(psi);
            p.OutputDataReceived += (s, e) => { };
            p.ErrorDataReceived += (s, e) => { };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        public static void WaitFor(Func<bool> ready)
        {
            for (int i = 0; i < 100 && !ready(); i++)
                Thread.Sleep(100);
        }

        public virtual void Dispose()
        {
            if (!process.HasExited) process.Kill();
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
            string dir = Path.Combine(Path.GetTempPath(), "wapgw" + Port);
            Directory.CreateDirectory(dir);
            int admin = FreePort();
            string conf = Path.Combine(dir, "kannel.conf");
            File.WriteAllText(conf, "group = core\nadmin-port = " + admin + "\nadmin-password = test\nadmin-interface = 127.0.0.1\n"
                + "admin-allow-ip = \"127.0.0.1\"\nwapbox-port = " + FreePort() + "\nwdp-interface-name = \"127.0.0.1\"\n"
                + "udp-allow-ip = \"127.0.0.1\"\nudp-deny-ip = \"*.*.*.*\"\nbox-allow-ip = \"127.0.0.1\"\nlog-file = \"" + dir + "/bearerbox.log\"\n\n"
                + "group = wapbox\nbearerbox-host = 127.0.0.1\nlog-file = \"" + dir + "/wapbox.log\"\n");
            bearerbox = StartProcess("/usr/sbin/bearerbox", "-v 2 " + conf);
            Thread.Sleep(500);
            wapbox = StartProcess("/usr/sbin/wapbox", "-v 2 " + conf);
            WaitFor(() =>
            {
                try { using (WebClient wc = new WebClient()) return wc.DownloadString("http://127.0.0.1:" + admin + "/status.txt?password=test").Contains("wapbox,"); }
                catch (WebException) { return false; }
            });
        }

        public override void Dispose()
        {
            foreach (Process p in new[] { wapbox, bearerbox })
                if (!p.HasExited) p.Kill();
            base.Dispose();
        }
    }

    public class QuareZoTests : IClassFixture<WapGateway>
    {
        private readonly WapGateway gateway;
        private readonly OzLogger logger = new OzLogger("Backend.Tests", "1", "quareZo");
        private readonly string dir = Path.Combine(Path.GetTempPath(), "quareZo" + Guid.NewGuid().ToString("N")) + "/";
        private readonly byte[] picture = { 0x89, 0x50, 0x4E, 0x47, 0x00, 0x0D, 0x80, 0xFF, 0x1F };

        public QuareZoTests(WapGateway gateway)
        {
            this.gateway = gateway;
            Directory.CreateDirectory(dir);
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
            Assert.Equal("\u008C\u0080", pdu.Substring(0, 2));

            string back = dir + "back/";
            Directory.CreateDirectory(back);
            MMSMessage decoded = new MMSMessage(back);
            decoded.decode(pdu);

            Assert.Equal("+3620000002", decoded.getRecipient());
            Assert.Equal("+3610000001/TYPE=PLMN", decoded.hFrom);
            Assert.Equal("Greetings", decoded.subject);
            Assert.Equal("low", decoded.getMessagePriorityString());
            Assert.Equal("application/smil", ((MMSMessageAttachment) decoded.attachments[0]).contentType);
            Assert.Equal("Hello from the gateway", File.ReadAllText(back + "msgtext.txt"));
            Assert.Equal(picture, File.ReadAllBytes(back + "picture.png"));
        }

        [Fact]
        public void MessageWithoutRecipientIsNotEncoded()
        {
            MMSMessage mms = new MMSMessage(dir);
            mms.attachments.addText("no one to read this");
            string pdu, error;
            Assert.False(mms.encode(out pdu, out error));
            Assert.Equal("No recipient address is specified.", error);
        }

        [Fact]
        public void SendGoesThroughTheWapGatewayToTheMmsc()
        {
            MMSTransport transport = new MMSTransport(logger, gateway.Url + "mms", "127.0.0.1", 9201);
            string error;
            int stored = gateway.Messages().Length;
            Assert.True(transport.send(NewMessage("sent over WAP"), out error), error);
            string added = gateway.Messages().Substring(stored);
            Assert.EndsWith(" stored mm1 +3620000002/TYPE=PLMN\n", added);
        }

        [Fact]
        public void ReceiveFetchesSavesAndAcknowledges()
        {
            gateway.Post("mms", CyneTraStrings.StringToByteArray(Encode(NewMessage("fetch me"))));
            string[] lines = gateway.Messages().TrimEnd('\n').Split('\n');
            string id = lines[lines.Length - 1].Split(' ')[0];

            MMSTransport transport = new MMSTransport(logger, gateway.Url + "mms", "127.0.0.1", 9201);
            string into = dir + "in/";
            MMSMessage mms;
            string error;
            Assert.True(transport.receive(gateway.Url + "mms/" + id, into, out mms, out error), error);

            Assert.Equal("Greetings", mms.subject);
            Assert.Equal("fetch me", mms.getMessageText());
            Assert.Equal(picture, File.ReadAllBytes(into + "picture.png"));
            Assert.True(File.Exists(into + "mmspdu.raw"));
            Assert.Contains(id + " retrieved mm1", gateway.Messages());
        }
    }
}
