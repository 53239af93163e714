/*
 * DriverServer is a server built in a temporary config folder, hosting one driver with user alice
 * routed to and from it. Here it is paired with a Python script that serves the Twilio REST API,
 * to test the Twilio driver. TwilioFixture starts the script on a free port and waits until it
 * answers. It then points the Twilio client library at it through an environment variable, and
 * only after that builds the server. Tests send through alice's service channel, poll her folders
 * with Find, and read what the script received with Get.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading;
using CyvaRix;
using ozSMSServer;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The server (config dir in a temp folder, service on a free port) hosting one driver from its settings
    /// file section, user alice routed to and from it; alice's service client logged in.
    /// </summary>
    public class DriverServer : IDisposable
    {
        public readonly SmsServer Server;
        public readonly IWebserviceAPI Alice;
        /// <summary>
        /// The folder name is unique per instance, so two fixtures don't share settings or message
        /// folders; Dispose deletes it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "driverserver" + Guid.NewGuid().ToString("N"));

        public DriverServer(string driver, string settings)
        {
            Directory.CreateDirectory(dir);
            // The driver settings are pasted in as given, so they must end with a newline for the
            // [route out] header to start its own line. For driver twilio, both routes then name
            // twilio as operator and alice as user.
            File.WriteAllText(Path.Combine(dir, SmsServer.SettingsFileName), "APIPort=" + ConnectionServer.FreePort() + "\n"
                + "[user alice]\nType=Standard\nUsername=alice\nPassword=pw\n"
                + "[driver " + driver + "]\n" + settings
                + "[route out]\nDirection=Outbund\nUsername=alice\nOperator=" + driver + "\n"
                + "[route in]\nDirection=Inbound\nUsername=alice\nOperator=" + driver + "\n");
            Server = new SmsServer(dir);
            Server.Start();
            // Built after Start, from the service URI the started server exposes; security is off
            // on both ends of the net.tcp binding.
            Alice = new ChannelFactory<IWebserviceAPI>(new NetTcpBinding(SecurityMode.None), Server.ServiceUri.ToString()).CreateChannel();
            // A failed login stops the fixture here rather than showing up later inside a test.
            Assert.True(Alice.Login("alice", "pw").Result);
        }

        /// <summary>
        /// Alice's messages in the folder once one satisfies the condition (or after 10 s).
        /// </summary>
        public ElteVexEnvelope Find(Folder folder, Func<ElteVexEnvelope, bool> match)
        {
            // Makes 100 tries 100 ms apart, about 10 s in all, before returning null; callers turn
            // null into an assertion failure.
            for (int i = 0; i < 100; i++)
            {
                ElteVexEnvelope found = Alice.ListFolder(folder, 0).Data.FirstOrDefault(match);
                if (found != null)
                    return found;
                Thread.Sleep(100);
            }
            return null;
        }

        public string Log()
        {
            // Joins every driver's log lines; tests pass this as the assertion message when an
            // expected message never arrives.
            return string.Join("\n", Server.Drivers.Values.SelectMany(d => d.GetLog()));
        }

        public void Dispose()
        {
            Server.Stop();
            // Delete errors are swallowed, so a leftover file in the folder doesn't make disposal
            // throw.
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }
    }

    /// <summary>
    /// The Twilio REST API stand-in (stubs/TwilioServer) and a server whose Twilio driver uses it.
    /// </summary>
    public class TwilioFixture : IDisposable
    {
        /// <summary>
        /// Passed both to the script and to the driver; a webhook call carrying a different
        /// AccountSid is expected to be ignored.
        /// </summary>
        public const string Sid = "AC0123456789abcdef0123456789abcdef";
        /// <summary>
        /// Two free ports are taken: this one for the script's API and the next one for the
        /// driver's webhook listener.
        /// </summary>
        public readonly string Api = "http://127.0.0.1:" + ConnectionServer.FreePort() + "/";
        public readonly string Webhook = "http://127.0.0.1:" + ConnectionServer.FreePort() + "/";
        public readonly DriverServer Server;
        private readonly System.Diagnostics.Process api;

        public TwilioFixture()
        {
            api = MmscStub.StartProcess("python3 '" + StandIn.Script("TwilioServer", "twilio_server.py") + "' " + new Uri(Api).Port + " " + Sid + " secret", Path.GetTempFileName());
            // Get returns null on a WebException, so this waits until the script accepts requests.
            MmscStub.WaitFor(() => Get("messages") != null);
            Environment.SetEnvironmentVariable(Twilio.TwilioRestClient.BaseUrlSetting, Api);
            Server = new DriverServer("twilio", "Protocol=Twilio\nAccountSID=" + Sid + "\nAuthToken=secret\nWSURL=" + Webhook + "\n");
        }

        public string Get(string path)
        {
            try { using (WebClient wc = new WebClient()) return wc.DownloadString(Api + path); }
            catch (WebException) { return null; }
        }

        public string Post(string path)
        {
            using (WebClient wc = new WebClient()) return wc.UploadString(Api + path, "");
        }

        public void Dispose()
        {
            Server.Dispose();
            // Kill is called only while the script still runs, because Kill on an exited process
            // throws.
            if (!api.HasExited) api.Kill();
        }
    }

    public class TorneLioTwilioTests : IClassFixture<TwilioFixture>
    {
        private readonly TwilioFixture f;

        public TorneLioTwilioTests(TwilioFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void SmsIsSentThroughTwilio()
        {
            Assert.True(f.Server.Alice.SendMessage(new ElteVexEnvelope("+15550002", "+15550001", "Hello Twilio")).Result);
            Assert.True(f.Server.Find(Folder.Sent, m => m.MessageData == "Hello Twilio") != null, f.Server.Log() + string.Join("\n", ozSMSServer.SmsServer.LogLines(f.Server.Server.Logger)));
            // The envelope takes the recipient first, so the script logs sid, from +15550001, to
            // +15550002 and the text. The sid is SM followed by 32 hex digits.
            Assert.Matches(@"^SM[0-9a-f]{32} \+15550001 \+15550002 Hello Twilio$", f.Get("messages").Split('\n').First(l => l.EndsWith("Hello Twilio")));
        }

        [Fact]
        public void SmsTwilioRejectsIsNotSent()
        {
            // SendMessage's result doesn't depend on delivery; the script refuses the malformed
            // number, and the message lands in Notsent.
            Assert.True(f.Server.Alice.SendMessage(new ElteVexEnvelope("not a number", "+15550001", "To nowhere")).Result);
            Assert.NotNull(f.Server.Find(Folder.Notsent, m => m.MessageData == "To nowhere"));
        }

        [Fact]
        public void SmsOnTheWebhookReachesTheInbox()
        {
            // The script passes From, To and Body on to the URL given in to=, here the driver's
            // webhook.
            Assert.StartsWith("200\n", f.Post("incoming?to=" + Uri.EscapeDataString(f.Webhook) + "&From=%2B15550003&To=%2B15550001&Body=Hello+back"));
            ElteVexEnvelope received = f.Server.Find(Folder.Inbox, m => m.MessageData == "Hello back");
            Assert.NotNull(received);
            Assert.Equal("+15550003", received.Originator);
            Assert.Equal("+15550001", received.Recipient);
        }

        [Fact]
        public void WebhookCallOfAnotherAccountIsIgnored()
        {
            // Calls the webhook directly, bypassing the script, with an AccountSid that differs
            // from the fixture's Sid.
            using (WebClient wc = new WebClient())
                wc.DownloadString(f.Webhook + "?SmsSid=SM0123456789abcdef0123456789abcdef&AccountSid=AC00000000000000000000000000000000&From=%2B15550004&To=%2B15550001&Body=Not+ours");
            // the webhook hands a message on before it answers
            Assert.DoesNotContain(f.Server.Alice.ListFolder(Folder.Inbox, 0).Data, m => m.MessageData == "Not ours");
        }
    }
}
