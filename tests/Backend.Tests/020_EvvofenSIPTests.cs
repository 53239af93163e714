using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Evvofen.SIP;
using Ozeki.VoIP;
using Ozeki.VoIP.SDK;
using Xunit;

namespace Backend.Tests
{
    public class EvvofenSIPTests : IDisposable
    {
        /// <summary>
        /// Starts at 100, and each instance takes two increments, e.g. user 101 and remote user
        /// r102.
        /// </summary>
        private static int nextUser = 100;
        private readonly string user = Interlocked.Increment(ref nextUser).ToString();
        private readonly string remoteUser = "r" + Interlocked.Increment(ref nextUser);
        private readonly ISoftPhone remote = SoftPhoneFactory.CreateSoftPhone(IPAddress.Loopback, 20000, 20100);
        private readonly IPhoneLine remoteLine;
        private EvvofenPhone phone;

        public EvvofenSIPTests()
        {
            WinmmStandIn.Ensure();
            remoteLine = remote.CreatePhoneLine(new SIPAccount(true, remoteUser, remoteUser, remoteUser, "pw", "127.0.0.1", 5060));
            var registered = new ManualResetEventSlim();
            ((ISIPClient)remoteLine).RegistrationStateChanged += (s, e) => { if (e.State == RegState.RegistrationSucceeded) registered.Set(); };
            remote.RegisterPhoneLine(remoteLine);
            Assert.True(registered.Wait(5000));
        }

        public void Dispose()
        {
            // phone stays null in tests that never start one, such as the bad port range test.
            if (phone != null) phone.Close();
            remote.Close();
        }

        private EvvofenPhone StartPhone(string domainHost = "127.0.0.1")
        {
            phone = new EvvofenPhone(new EvvofenPhoneConfig
            {
                LocalAddress = IPAddress.Loopback, MinRtpPort = 10000, MaxRtpPort = 10100, RegistrationRequired = true,
                DisplayName = user, Username = user, AuthenticationName = user, AuthenticationPassword = "pw",
                DomainHost = domainHost, DomainPort = 5060, Expiration = 60, TransportType = EvvofenSipTransportType.Tcp, Srtpmode = SrtpMode.Force
            });
            return phone;
        }

        private EvvofenPhone RegisteredPhone()
        {
            var registered = new ManualResetEventSlim();
            // The handler is added before StartNewSession so the success event can't fire
            // unobserved.
            StartPhone().RegisterSuccess += (s, e) => registered.Set();
            phone.StartNewSession();
            Assert.True(registered.Wait(5000));
            return phone;
        }

        private static void Wait(Func<bool> condition)
        {
            // Polls every 10 ms, up to 500 times (about 5 s), then asserts once more so a timeout
            // fails the test.
            for (int i = 0; i < 500 && !condition(); i++) Thread.Sleep(10);
            Assert.True(condition());
        }

        private static string LastMessage(string method, string from)
        {
            // Matches the request line's method and a <sip:user@ URI anywhere in the message, and
            // returns the newest match; Last throws if none is found.
            lock (SipNetwork.Messages)
                return SipNetwork.Messages.Last(m => m.StartsWith(method + " ") && m.Contains("<sip:" + from + "@"));
        }

        [Fact]
        public void RegistersOnceWithItsOwnUserAgent()
        {
            int successes = 0;
            StartPhone().RegisterSuccess += (s, e) => Interlocked.Increment(ref successes);
            phone.StartNewSession();
            Wait(() => successes > 0);
            // Waits 200 ms after the first success to show that no second RegisterSuccess follows.
            Thread.Sleep(200);
            Assert.Equal(1, successes);

            string register = LastMessage("REGISTER", user);
            Assert.Contains("\r\nUser-Agent: EVVOFEN SIP Interface II ", register);
            Assert.Contains("\r\nVia: SIP/2.0/TCP ", register);
            // A REGISTER carries no body, so it ends with Content-Length: 0 and the blank line.
            Assert.EndsWith("Content-Length: 0\r\n\r\n", register);
        }

        [Fact]
        public void UnreachableRegistrarRaisesRegistrationFail()
        {
            var failed = new ManualResetEventSlim();
            // The .invalid top-level domain is reserved and never resolves, so registration must
            // fail.
            StartPhone("sip.invalid").RegistrationFail += (s, e) => failed.Set();
            phone.StartNewSession();
            Assert.True(failed.Wait(5000));
            // Call returns false when the phone is not registered.
            Assert.False(phone.Call(remoteUser));
        }

        [Fact]
        public void BadRtpPortRangeIsNamedInTheInitializationError()
        {
            // Only MinRtpPort is set, and the constructor must throw with a message naming the
            // port range.
            var error = Assert.Throws<Exception>(() => new EvvofenPhone(new EvvofenPhoneConfig { LocalAddress = IPAddress.Loopback, MinRtpPort = 10100 }));
            Assert.Contains("Invalid RTP port range", error.Message);
        }

        [Fact]
        public void OutgoingCallRingsIsAnsweredAndHungUp()
        {
            RegisteredPhone();
            IPhoneCall incoming = null;
            remote.IncomingCall += (s, e) => incoming = e.Item;
            bool ringing = false, answered = false, succeeded = false, hungUp = false;
            phone.OutgoingCallRinging += (s, e) => ringing = true;
            phone.OutgoingCallAnswer += (s, e) => answered = true;
            phone.OutgoingCallSuccess += (s, e) => succeeded = true;
            phone.HangupSuccess += (s, e) => hungUp = true;

            // Nothing waits between Call and the asserts, so the ringing event and the remote's
            // incoming call must already have arrived when Call returns.
            Assert.True(phone.Call(remoteUser));
            Assert.True(ringing);
            Assert.Equal(user, incoming.OtherParty.UserName);
            // A second Call while a call is active returns false.
            Assert.False(phone.Call(remoteUser));

            incoming.Answer(CallType.Standard);
            Assert.True(answered);
            Assert.True(succeeded);
            Assert.Equal(remoteUser, phone.CallerExtension);
            Assert.Equal(8000, phone.OutgoingSampleRate);

            string invite = LastMessage("INVITE", user);
            // The body starts after the first blank line, and its length must equal the
            // Content-Length header exactly.
            string body = invite.Substring(invite.IndexOf("\r\n\r\n") + 4);
            Assert.Contains("\r\ns=EVVOFEN SDP ", body);
            // RTP/SAVP in the offer follows from Srtpmode = SrtpMode.Force in the config.
            Assert.Contains(" RTP/SAVP ", body);
            Assert.Contains("Content-Length: " + body.Length + "\r\n", invite);

            Assert.True(phone.SendHangup());
            Assert.True(hungUp);
            Assert.Equal(CallState.Completed, incoming.CallState);
        }

        [Fact]
        public void CallToAnUnregisteredExtensionRaisesOutgoingCallFail()
        {
            RegisteredPhone();
            CallFailReasonEnum? reason = null;
            phone.OutgoingCallFail += (s, e) => reason = e;

            phone.Call("nobody" + user);
            Assert.Equal(CallFailReasonEnum.ExtensionNotFound, reason);
        }

        [Fact]
        public void IncomingCallIsAnsweredAndASecondOneGetsBusy()
        {
            RegisteredPhone();
            bool ringing = false, succeeded = false;
            phone.IncomingCall += (s, e) => ringing = true;
            phone.OutgoingCallSuccess += (s, e) => succeeded = true;
            var call = remote.CreateCallObject(remoteLine, user);
            call.Start();
            Assert.True(ringing);
            Assert.True(phone.Answer());
            Assert.Equal(CallState.InProgress, call.CallState);
            // Answering an incoming call raises no OutgoingCallSuccess, and a second Answer with
            // nothing pending returns false.
            Assert.False(succeeded);
            Assert.False(phone.Answer());

            var second = remote.CreateCallObject(remoteLine, user);
            second.Start();
            // While one call is in progress, a second incoming call gets Busy and the first stays
            // InProgress.
            Assert.Equal(CallState.Busy, second.CallState);
            Assert.Equal(CallState.InProgress, call.CallState);

            bool hungUp = false;
            phone.HangupSuccess += (s, e) => hungUp = true;
            call.HangUp();
            Assert.True(hungUp);
            // After the remote hangs up, CallerExtension goes back to the empty string.
            Assert.Equal("", phone.CallerExtension);
        }

        [Fact]
        public void DtmfFromTheOtherPartyArrivesAsCharacters()
        {
            RegisteredPhone();
            var call = remote.CreateCallObject(remoteLine, user);
            call.Start();
            phone.Answer();
            var received = "";
            phone.DtmfReceived += (p, c) => received += c;
            foreach (int signal in new[] { 1, 0, 10, 11, 15, 16 })
                call.StartDTMFSignal(signal);
            // Six signals yield five characters: per the expected string, 1 and 0 arrive as
            // digits, 10 as *, 11 as #, 15 as D, and 16 adds nothing.
            Assert.Equal("10*#D", received);
        }

        [Fact]
        public void PlayedWaveFileGoesIntoTheCall()
        {
            RegisteredPhone();
            var call = remote.CreateCallObject(remoteLine, user);
            int bytesHeard = 0;
            call.AudioReceived += (s, e) => Interlocked.Add(ref bytesHeard, e.Item.Length);
            call.Start();
            phone.Answer();

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
            // 1600 samples make 3200 bytes, 0.2 s at 8 kHz.
            WinmmStandIn.WriteWave(file, 1, 8000, new short[1600]);
            var completed = new ManualResetEventSlim();
            string completedId = null;
            phone.PlayFileComplete += (p, id) => { completedId = id; completed.Set(); };
            try
            {
                Assert.True(phone.PlayFile("greeting", file, false));
                Assert.True(completed.Wait(5000));
                Assert.Equal("greeting", completedId);
                // The remote must have heard exactly the file's 3200 bytes by the time completion
                // is reported.
                Assert.Equal(3200, bytesHeard);

                // once the call has ended, a file still plays to its end
                call.HangUp();
                // Reset so the wait below sees only the second file's completion.
                completed.Reset();
                Assert.True(phone.PlayFile("after", file, false));
                Assert.True(completed.Wait(5000));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void StopFileStopsThePlayingFileAndReportsIt()
        {
            RegisteredPhone();
            var call = remote.CreateCallObject(remoteLine, user);
            int bytesHeard = 0;
            call.AudioReceived += (s, e) => Interlocked.Add(ref bytesHeard, e.Item.Length);
            call.Start();
            phone.Answer();

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
            // 80000 samples make 160000 bytes, 10 s of audio.
            WinmmStandIn.WriteWave(file, 1, 8000, new short[80000]);
            var completed = new ManualResetEventSlim();
            phone.PlayFileComplete += (p, id) => completed.Set();
            try
            {
                phone.PlayFile("long", file, false);
                Thread.Sleep(200);
                // An id that isn't playing returns false and leaves the running file alone.
                Assert.False(phone.StopFile("other"));
                Assert.True(phone.StopFile("long"));
                // Stopping a file still raises PlayFileComplete.
                Assert.True(completed.Wait(5000));
            }
            finally { File.Delete(file); }
            // The 40000-byte ceiling, a quarter of the file, shows the playback was cut short.
            Assert.InRange(bytesHeard, 1, 40000);
        }
    }
}
