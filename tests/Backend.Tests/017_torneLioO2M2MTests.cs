/*
 * Generates a self-signed certificate and key with openssl in a temporary folder and packs them
 * into a password-protected PKCS#12 file that the driver uses as its client certificate. It then
 * starts a Python HTTPS server script with the same pair. The tests share one DriverServer with
 * aggregation off, while the batching test builds a second one from Settings with aggregation on.
 * Tests post incoming messages and delivery reports to the script's control paths and read its
 * message log and queue length back through Get.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using CyvaRix;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The O2 M2M stand-in (stubs/O2M2M) over HTTPS with a fresh self-signed certificate, which is also the
    /// client certificate of the connection.
    /// </summary>
    public class O2M2MFixture : IDisposable
    {
        public readonly string Url = "https://127.0.0.1:" + ConnectionServer.FreePort() + "/";
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "o2m2m" + Guid.NewGuid().ToString("N"));
        private readonly Process stub;
        public readonly DriverServer Server;

        public O2M2MFixture()
        {
            Directory.CreateDirectory(Dir);
            // Runs in Dir, so key.pem and cert.pem are written there; -nodes leaves the key
            // unencrypted, so the script loads it without a password.
            Run("req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 2 -subj /CN=127.0.0.1");
            // The PBE and MAC algorithms are set explicitly rather than left to openssl's
            // defaults; certpw is the PasswordCert that Settings passes to the driver.
            Run("pkcs12 -export -in cert.pem -inkey key.pem -out client.p12 -passout pass:certpw -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
            // Passes the port, the client id 90123, the password signpw matching PasswordUser,
            // then the certificate and key; the script's output goes to o2m2m.log in Dir.
            stub = MmscStub.StartProcess("python3 '" + StandIn.Script("O2M2M", "o2m2m.py") + "' " + new Uri(Url).Port + " 90123 signpw "
                + Path.Combine(Dir, "cert.pem") + " " + Path.Combine(Dir, "key.pem"), Path.Combine(Dir, "o2m2m.log"));
            MmscStub.WaitFor(() => Get("messages") != null);
            Server = new DriverServer("o2", Settings(false));
        }

        /// <summary>
        /// All three URLs share the premiumsms/32 path and client=90123; between the shared server
        /// and the batching one, only UseAggregation differs.
        /// </summary>
        public string Settings(bool aggregation)
        {
            string path = Url + "premiumsms/32/";
            return "Protocol=O2M2M\nURLSender=" + path + "sender?client=90123\nURLReceiver=" + path + "receiver?client=90123\n"
                + "URLConfirm=" + path + "confirm?client=90123\nCertPath=" + Path.Combine(Dir, "client.p12") + "\nPasswordCert=certpw\n"
                + "Username=90123\nPasswordUser=signpw\nAcceptInvalidCertCA=on\nAcceptInvalidCertCN=on\nUseAggregation=" + (aggregation ? "on" : "off") + "\n";
        }

        private void Run(string args)
        {
            // Standard error is read to the end before WaitForExit, so a full pipe buffer can't
            // leave openssl blocked while the wait never returns.
            Process p = Process.Start(new ProcessStartInfo("openssl", args) { WorkingDirectory = Dir, UseShellExecute = false, RedirectStandardError = true });
            p.StandardError.ReadToEnd();
            p.WaitForExit();
        }

        public string Get(string path)
        {
            try { using (WebClient wc = new WebClient()) return wc.DownloadString(Url + path); }
            catch (WebException) { return null; }
        }

        public void Post(string path)
        {
            using (WebClient wc = new WebClient()) wc.UploadString(Url + path, "");
        }

        public void Dispose()
        {
            Server.Dispose();
            if (!stub.HasExited) stub.Kill();
            // Deleted last, after the server and the script that use its files have stopped.
            Directory.Delete(Dir, true);
        }
    }

    public class TorneLioO2M2MTests : IClassFixture<O2M2MFixture>
    {
        private readonly O2M2MFixture f;

        /// <summary>
        /// Runs once before the first instance; the callback is process-wide and stays set for
        /// every later HTTPS request in the process.
        /// </summary>
        static TorneLioO2M2MTests()
        {
            // the tests' own calls to the stand-in; the connection accepts it by its AcceptInvalidCert settings
            ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => true;
        }

        public TorneLioO2M2MTests(O2M2MFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// Sends from 90123 and waits for the text in the expected folder, using the driver logs as
        /// the failure message if it never shows up.
        /// </summary>
        private ElteVexEnvelope Send(DriverServer server, string recipient, string text, Folder expected)
        {
            Assert.True(server.Alice.SendMessage(new ElteVexEnvelope(recipient, "90123", text)).Result);
            ElteVexEnvelope sent = server.Find(expected, m => m.MessageData == text);
            Assert.True(sent != null, server.Log());
            return sent;
        }

        [Fact]
        public void SmsIsPostedSigned()
        {
            ElteVexEnvelope sent = Send(f.Server, "+420600000001", "Ahoj & nazdar", Folder.Sent);
            // A line such as "<callback id> 90123 +420600000001 final Ahoj & nazdar" shows the &
            // arrived unchanged.
            Assert.Contains(sent.CallbackId + " 90123 +420600000001 final Ahoj & nazdar\n", f.Get("messages"));
        }

        [Fact]
        public void IncomingSmsIsPolledAndConfirmed()
        {
            f.Post("mo?from=%2B420600000002&to=90123&text=Dobry+den");
            ElteVexEnvelope received = f.Server.Find(Folder.Inbox, m => m.MessageData == "Dobry den");
            Assert.True(received != null, f.Server.Log());
            Assert.Equal("+420600000002", received.Originator);
            Assert.Equal("90123", received.Recipient);
            // Once the driver has confirmed what it polled, the script's queue count drops to 0.
            MmscStub.WaitFor(() => f.Get("queue") == "0\n");
            Assert.Equal("0\n", f.Get("queue"));
        }

        [Fact]
        public void DeliveryReportsReachTheSentMessage()
        {
            ElteVexEnvelope delivered = Send(f.Server, "+420600000003", "Report me", Folder.Sent);
            f.Post("report?id=" + delivered.CallbackId + "&status=delivered");
            // A delivered report leaves the message in Sent with a report entry in its history.
            Assert.NotNull(f.Server.Find(Folder.Sent, m => m.MessageData == "Report me" && m.History.Any(h => h.Contains("report: Delivered"))));

            ElteVexEnvelope failed = Send(f.Server, "+420600000004", "Fail me", Folder.Sent);
            f.Post("report?id=" + failed.CallbackId + "&status=failed");
            // A failed report moves the message to Notsent instead.
            Assert.NotNull(f.Server.Find(Folder.Notsent, m => m.MessageData == "Fail me"));
        }

        [Fact]
        public void BatchedSmsAreAcceptedOrRejectedTogether()
        {
            // A separate server with its own driver name and aggregation on, disposed at the end
            // of the block.
            using (DriverServer server = new DriverServer("o2batch", f.Settings(true)))
            {
                // Batch one isn't waited for here; it is looked for in Sent only after Send has
                // seen Batch two there.
                Assert.True(server.Alice.SendMessage(new ElteVexEnvelope("+420600000005", "90123", "Batch one")).Result);
                Send(server, "+420600000006", "Batch two", Folder.Sent);
                Assert.NotNull(server.Find(Folder.Sent, m => m.MessageData == "Batch one"));
                // The callback id isn't known at this point, so only the rest of the script's log
                // line is matched.
                Assert.Contains(" 90123 +420600000006 final Batch two\n", f.Get("messages"));

                ElteVexEnvelope rejected = Send(server, "nobody", "Batch three", Folder.Notsent);
                // The refused request's HTTP 400 ends up in the rejected message's error text.
                Assert.Contains("400", rejected.ErrorMessage);
                // a failed request makes the connection ask for a reconnect: let it end before the server stops
                MmscStub.WaitFor(() => server.Log().Split('\n').Count(l => l.EndsWith("Connected.")) == 2);
            }
        }
    }
}
