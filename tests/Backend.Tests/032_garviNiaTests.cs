using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using CyvaRix;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The InfoBlast stand-in (stubs/InfoBlast) and a server whose HTTP Service Provider driver sends to it
    /// through the InfoBlast template, logging in for a session first.
    /// </summary>
    public class InfoBlastFixture : IDisposable
    {
        public readonly string Url = "http://127.0.0.1:" + ConnectionServer.FreePort() + "/";
        public readonly string ListenUrl = "http://127.0.0.1:" + ConnectionServer.FreePort() + "/Receive/";
        public readonly DriverServer Server;
        private readonly Process stub;

        public InfoBlastFixture()
        {
            stub = MmscStub.StartProcess("python3 '" + StandIn.Script("InfoBlast", "infoblast.py") + "' " + new Uri(Url).Port + " ibuser ibpass", Path.GetTempFileName());
            MmscStub.WaitFor(() => Messages() != null);
            Server = new DriverServer("infoblast", Settings("ibpass", ListenUrl));
        }

        public string Settings(string password, string listenUrl)
        {
            // Settings are newline-separated key=value pairs; only password and listenUrl vary, so
            // a second server can carry a wrong password with a listener port of its own.
            return "Protocol=HTTPSP\ntSelectedTemplate=InfoBlast\ntSendUrl=" + Url + "Send\ntListenUrl=" + listenUrl + "\n"
                + "tHttpUsername=ibuser\nPasswordHTTP=" + password + "\ntIssueLoginRequest=on\ntLoginUrl=" + Url + "Login\n";
        }

        public string Messages()
        {
            // Any WebException, including a refused connection, becomes null, which is what the
            // constructor's wait polls on.
            try { using (WebClient wc = new WebClient()) return wc.DownloadString(Url + "messages"); }
            catch (WebException) { return null; }
        }

        public void Dispose()
        {
            Server.Dispose();
            if (!stub.HasExited) stub.Kill();
        }
    }

    public class GarviNiaTests : IClassFixture<InfoBlastFixture>
    {
        private readonly InfoBlastFixture f;

        public GarviNiaTests(InfoBlastFixture fixture)
        {
            f = fixture;
        }

        private ElteVexEnvelope Send(DriverServer server, ElteVexEnvelope envelope, Folder expected)
        {
            // The send call must report success, and the envelope is then looked up by its text,
            // so each test needs a text no other test uses; the server log becomes the failure
            // message.
            Assert.True(server.Alice.SendMessage(envelope).Result);
            ElteVexEnvelope done = server.Find(expected, m => m.MessageData == envelope.MessageData);
            Assert.True(done != null, server.Log());
            return done;
        }

        [Fact]
        public void SmsIsSentInASession()
        {
            ElteVexEnvelope sent = Send(f.Server, new ElteVexEnvelope("+60123456789", "IB", "Hello & welcome"), Folder.Sent);
            Assert.Matches(@"\nIB[0-9a-f]{32} [0-9a-f]{32} text 60123456789 " + sent.MessageId + " Hello & welcome\n", "\n" + f.Messages());
        }

        [Fact]
        public void MmsIsSentAsVoice()
        {
            string audio = Path.Combine(Path.GetTempPath(), "voice" + Guid.NewGuid().ToString("N") + ".amr");
            File.WriteAllBytes(audio, new byte[] { 0x23, 0x21, 0x41, 0x4D, 0x52, 0x0A, 0x3C, 0x91 });
            string mms = "<MMS><subject>Voice</subject><messagetext>Listen</messagetext><attachment><filename>" + audio
                + "</filename><content-type>audio/amr</content-type></attachment></MMS>";
            ElteVexEnvelope sent = Send(f.Server, new ElteVexEnvelope("60111222333", "IB", mms, "MMS:XML"), Folder.Sent);
            // The file is removed only after the envelope reached Sent, so the driver has already
            // read it.
            File.Delete(audio);
            Assert.Contains(" voice 60111222333 " + sent.MessageId + " Listen " + Path.GetFileName(audio) + " audio/amr 8\n", f.Messages());
        }

        [Fact]
        public void RefusedLoginAndSendAreNotSent()
        {
            // A second server with the wrong password needs its own listener port, as the
            // fixture's server already holds ListenUrl.
            using (DriverServer server = new DriverServer("wrongpass", f.Settings("wrong", "http://127.0.0.1:" + ConnectionServer.FreePort() + "/Receive/")))
            {
                ElteVexEnvelope notSent = Send(server, new ElteVexEnvelope("+60123456780", "IB", "Refused"), Folder.Notsent);
                Assert.Contains("Login error", notSent.ErrorMessage);
            }
        }

        [Fact]
        public void ListenerAnswersItsRequests()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(f.ListenUrl);
            request.Method = "POST";
            request.Timeout = 5000;
            using (StreamWriter body = new StreamWriter(request.GetRequestStream()))
                body.Write("to=60123456789&message=hi");
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The log line can appear after the 200 answer, so it is waited for before the exact
            // wording is checked.
            MmscStub.WaitFor(() => f.Server.Log().Contains("not supported"));
            Assert.Contains("Incoming requests are not supported by this template.", f.Server.Log());
        }
    }
}
