// Stand-in for the softphone part of the SIP/PBX SDK used by 020_EvvofenSIP. Phones made in one
// process reach each other through an in-process registrar: registering, calling, answering,
// rejecting, hanging up, DTMF and call audio work between them. Each SIP request and SDP body a
// phone would send is built as text, passed through the phone's message manipulators and kept
// in SipNetwork.Messages. Only 127.0.0.1/localhost registrars are reachable.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Ozeki.Media;
using TransportType = Ozeki.Network.TransportType;
using Ozeki.Network.Nat;
using Ozeki.VoIP.SIP;

namespace Ozeki.Network.Nat
{
    public enum NatTraversalMethod { NoNat, STUN, TURN }

    public class NatConfiguration
    {
        public NatTraversalMethod TraversalMethod { get; private set; }
        public NatConfiguration(NatTraversalMethod method) { TraversalMethod = method; }
    }
}

namespace Ozeki.Network
{
    public enum TransportType { SIP_UDP, SIP_TCP, SIP_TLS, SIP_STCP, Other }
}

namespace Ozeki.VoIP
{
    public enum SRTPMode { None, Prefer, Force }

    public enum RegState { NotRegistered, RegistrationRequested, RegistrationSucceeded, UnregRequested, Error }

    public enum CallState { Initiated, InviteWasSent, InviteReceived, Dialing, Ringing, Queued, Answered, Rejected, TransferRequested, Redirected, InProgress, Completed, Error, Cancelled, Busy }

    public enum CallType { Standard }

    public enum MediaType { Audio }

    public enum CallError
    {
        None, UnknownError, ConnectionFailure, CallSessionInitFailed, CallTransferFailed, InternalError, MediaError,
        ProtocolError_BadRequest, Redirection_Generic, ProtocolError_NotFound, ProtocolError_UnauthorizedRequest,
        ProtocolError_PaymentRequired, ProtocolError_Forbidden, ProtocolError_RequestTimeout, ProtocolError_GoneError,
        ProtocolError_RequestEntityTooLargeError, ProtocolError_UnsupportedMediaTypeError, ProtocolError_Busy,
        ProtocolError_InternalServerError, ProtocolError_CallTransactionNotFound, ProtocolError_LoopDetected,
        ProtocolError_TooManyHops, ProtocolError_IncompleteAddress, ProtocolError_Notimplemented, ProtocolError_Decline,
        ProtocolError_DoesNotExistAnywhere, ProtocolError_GlobalNotAcceptable, ProtocolError_GlobalGenericFailure
    }

    public static class CallStateExtensions
    {
        public static bool IsInCall(this CallState state)
        {
            return state == CallState.Answered || state == CallState.InProgress;
        }

        public static bool IsCallEnded(this CallState state)
        {
            return state == CallState.Completed || state == CallState.Rejected || state == CallState.Error || state == CallState.Cancelled || state == CallState.Busy;
        }
    }

    public class CallStateChangedArgs : EventArgs
    {
        public CallState State { get; private set; }
        public CallStateChangedArgs(CallState state) { State = state; }
    }

    public class RegistrationStateChangedArgs : EventArgs
    {
        public RegState State { get; private set; }
        public RegistrationStateChangedArgs(RegState state) { State = state; }
    }

    public class DtmfSignal
    {
        public int Signal { get; private set; }
        public DtmfSignal(int signal) { Signal = signal; }
    }

    public class DtmfInfo
    {
        public DtmfSignal Signal { get; private set; }
        public DtmfInfo(DtmfSignal signal) { Signal = signal; }
    }

    public class CodecDescription
    {
        public int SampleRate { get; private set; }
        public CodecDescription(int sampleRate) { SampleRate = sampleRate; }
    }

    public class SIPAccount
    {
        public bool RegistrationRequired { get; private set; }
        public string DisplayName { get; private set; }
        public string UserName { get; private set; }
        public string AuthenticationId { get; private set; }
        public string RegisterPassword { get; private set; }
        public string DomainServerHost { get; private set; }
        public int DomainServerPort { get; private set; }
        public string OutboundProxy { get; private set; }

        public SIPAccount(bool registrationRequired, string displayName, string userName, string authenticationId, string registerPassword, string domainServerHost, int domainServerPort, string outboundProxy = null)
        {
            RegistrationRequired = registrationRequired;
            DisplayName = displayName;
            UserName = userName;
            AuthenticationId = authenticationId;
            RegisterPassword = registerPassword;
            DomainServerHost = domainServerHost;
            DomainServerPort = domainServerPort;
            OutboundProxy = outboundProxy;
        }
    }

    public class PhoneLineConfiguration
    {
        public SIPAccount SIPAccount { get; internal set; }
    }

    public interface ISIPClient
    {
        event EventHandler<RegistrationStateChangedArgs> RegistrationStateChanged;
    }

    public interface IPhoneLine
    {
        SIPAccount SIPAccount { get; }
        PhoneLineConfiguration Config { get; }
        RegState RegState { get; }
    }

    public interface ICall
    {
        bool IsIncoming { get; }
    }

    public class OtherParty
    {
        public string UserName { get; internal set; }
    }

    public class CallMedia
    {
        internal ISoftPhoneCall Call;

        /// <summary>
        /// Both ends talk 8 kHz PCMU once the call is up; no codec before that.
        /// </summary>
        public CodecDescription GetCurrentEncoder(MediaType mediaType)
        {
            return Call.CallState.IsInCall() ? new CodecDescription(8000) : null;
        }
    }

    internal interface ISoftPhoneCall
    {
        CallState CallState { get; }
    }

    public interface IPhoneCall : ICall
    {
        event EventHandler<CallStateChangedArgs> CallStateChanged;
        event EventHandler<VoIPEventArgs<DtmfInfo>> DtmfReceived;
        event EventHandler<VoIPEventArgs<CallError>> CallErrorOccured;
        /// <summary>Call audio arriving from the other party (PCM).</summary>
        event EventHandler<VoIPEventArgs<byte[]>> AudioReceived;

        CallState CallState { get; }
        IPhoneLine PhoneLine { get; }
        OtherParty OtherParty { get; }
        CallMedia Media { get; }

        void Start();
        void Answer(CallType callType);
        void Reject();
        void HangUp();
        /// <summary>Sends a DTMF signal (0-9, 10 = *, 11 = #) to the other party.</summary>
        void StartDTMFSignal(int signal);
        /// <summary>Sends call audio (PCM) to the other party.</summary>
        void SendAudio(byte[] pcm);
    }

    public interface ISoftPhone
    {
        event EventHandler<VoIPEventArgs<IPhoneCall>> IncomingCall;

        IPhoneLine CreatePhoneLine(SIPAccount account, NatConfiguration natConfig = null, TransportType transportType = TransportType.SIP_UDP, SRTPMode srtpMode = SRTPMode.None);
        void SetSIPMessageManipulator(ISIPMessageManipulator manipulator);
        void SetSDPMessageManipulator(ISDPMessageManipulator manipulator);
        void RegisterPhoneLine(IPhoneLine line);
        void UnregisterPhoneLine(IPhoneLine line);
        IPhoneCall CreateCallObject(IPhoneLine line, string dialed);
        void Close();
    }

    /// <summary>
    /// The in-process registrar and the log of the messages the phones sent.
    /// </summary>
    public static class SipNetwork
    {
        public static readonly List<string> Messages = new List<string>();
        internal static readonly Dictionary<string, SoftPhone.PhoneLine> Registered = new Dictionary<string, SoftPhone.PhoneLine>();

        internal static void Send(string message)
        {
            lock (Messages) Messages.Add(message);
        }
    }

    internal class SoftPhone : ISoftPhone
    {
        private readonly IPAddress localAddress;
        private readonly int rtpPort;
        private ISIPMessageManipulator sipManipulator;
        private ISDPMessageManipulator sdpManipulator;
        private readonly List<PhoneLine> lines = new List<PhoneLine>();
        private int cseq;

        public event EventHandler<VoIPEventArgs<IPhoneCall>> IncomingCall;

        public SoftPhone(IPAddress localAddress, int minPortRange, int maxPortRange)
        {
            if (minPortRange > maxPortRange)
                throw new Ozeki.Common.Exceptions.VoIPException("Invalid RTP port range");
            this.localAddress = localAddress ?? IPAddress.Loopback;
            // Every call's SDP names minPortRange as its RTP port, and the rest of the range goes
            // unused, whereas the SDK takes media ports for its calls from the whole range.
            rtpPort = minPortRange;
        }

        internal class PhoneLine : IPhoneLine, ISIPClient
        {
            public SoftPhone Phone;
            public SIPAccount SIPAccount { get; set; }
            public PhoneLineConfiguration Config { get; set; }
            public RegState RegState { get; set; }
            public TransportType Transport;
            public SRTPMode Srtp;
            public event EventHandler<RegistrationStateChangedArgs> RegistrationStateChanged;

            internal void SetState(RegState state)
            {
                RegState = state;
                var handler = RegistrationStateChanged;
                if (handler != null) handler(this, new RegistrationStateChangedArgs(state));
            }
        }

        /// <summary>
        /// The line's transport names the Via of what it sends, its SRTP mode the SDP profile; NAT traversal is not done.
        /// </summary>
        public IPhoneLine CreatePhoneLine(SIPAccount account, NatConfiguration natConfig = null, TransportType transportType = TransportType.SIP_UDP, SRTPMode srtpMode = SRTPMode.None)
        {
            var line = new PhoneLine { Phone = this, SIPAccount = account, Config = new PhoneLineConfiguration { SIPAccount = account }, Transport = transportType, Srtp = srtpMode };
            lines.Add(line);
            return line;
        }

        public void SetSIPMessageManipulator(ISIPMessageManipulator manipulator) { sipManipulator = manipulator; }

        public void SetSDPMessageManipulator(ISDPMessageManipulator manipulator) { sdpManipulator = manipulator; }

        /// <summary>
        /// Only REGISTER, INVITE and BYE are built and logged here. No response, ACK or CANCEL is
        /// ever produced, so answering, rejecting and cancelling leave nothing in
        /// SipNetwork.Messages, unlike a SIP stack, which exchanges those messages.
        /// </summary>
        private void send(string method, PhoneLine line, string to, string body)
        {
            if (body.Length > 0 && sdpManipulator != null)
                body = sdpManipulator.ModifyOutgoingMessage(new MessageModifierInfo { Message = body });
            string message = string.Format(
                "{0} sip:{1}@{2} SIP/2.0\r\nVia: SIP/2.0/{9} {3}\r\nFrom: \"{4}\" <sip:{5}@{2}>\r\nTo: <sip:{1}@{2}>\r\nCSeq: {6} {0}\r\nUser-Agent: SIP stand-in\r\nContent-Length: {7}\r\n\r\n{8}",
                method, to, line.SIPAccount.DomainServerHost, localAddress, line.SIPAccount.DisplayName, line.SIPAccount.UserName, Interlocked.Increment(ref cseq), body.Length, body,
                line.Transport.ToString().Replace("SIP_", ""));
            if (sipManipulator != null)
                message = sipManipulator.ModifyOutgoingMessage(new MessageModifierInfo { Message = message });
            SipNetwork.Send(message);
        }

        private static bool reachable(string host)
        {
            IPAddress address;
            return host == "localhost" || (IPAddress.TryParse(host, out address) && IPAddress.IsLoopback(address));
        }

        /// <summary>
        /// Answers on the thread pool, as a registrar's reply would arrive.
        /// </summary>
        public void RegisterPhoneLine(IPhoneLine phoneLine)
        {
            var line = (PhoneLine)phoneLine;
            send("REGISTER", line, line.SIPAccount.UserName, "");
            // The line is left at RegistrationRequested without raising RegistrationStateChanged.
            // Handlers hear only the later RegistrationSucceeded or Error.
            line.RegState = RegState.RegistrationRequested;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                // A host that is not reachable fails only when RegistrationRequired is set.
                // Otherwise the line is put in the in-process registrar whatever its host, so any
                // phone in the process can call it.
                if (line.SIPAccount.RegistrationRequired && !reachable(line.SIPAccount.DomainServerHost))
                {
                    line.SetState(RegState.Error);
                    return;
                }
                lock (SipNetwork.Registered) SipNetwork.Registered[line.SIPAccount.UserName] = line;
                line.SetState(RegState.RegistrationSucceeded);
            });
        }

        public void UnregisterPhoneLine(IPhoneLine phoneLine)
        {
            var line = (PhoneLine)phoneLine;
            lock (SipNetwork.Registered)
            {
                PhoneLine registered;
                if (SipNetwork.Registered.TryGetValue(line.SIPAccount.UserName, out registered) && registered == line)
                    SipNetwork.Registered.Remove(line.SIPAccount.UserName);
            }
            line.SetState(RegState.NotRegistered);
        }

        public IPhoneCall CreateCallObject(IPhoneLine line, string dialed)
        {
            return new PhoneCall((PhoneLine)line, false, dialed);
        }

        public void Close()
        {
            foreach (var line in lines.ToArray())
                if (line.RegState == RegState.RegistrationSucceeded) UnregisterPhoneLine(line);
        }

        internal string Sdp(SRTPMode srtp)
        {
            return string.Format("v=0\r\no=- 0 0 IN IP4 {0}\r\ns=-\r\nc=IN IP4 {0}\r\nt=0 0\r\nm=audio {1} {2} 0\r\n", localAddress, rtpPort, srtp == SRTPMode.None ? "RTP/AVP" : "RTP/SAVP");
        }

        internal class PhoneCall : IPhoneCall, ISoftPhoneCall
        {
            private readonly PhoneLine line;
            private PhoneCall peer;

            public event EventHandler<CallStateChangedArgs> CallStateChanged;
            public event EventHandler<VoIPEventArgs<DtmfInfo>> DtmfReceived;
            public event EventHandler<VoIPEventArgs<CallError>> CallErrorOccured;
            public event EventHandler<VoIPEventArgs<byte[]>> AudioReceived;

            public bool IsIncoming { get; private set; }
            public CallState CallState { get; private set; }
            public IPhoneLine PhoneLine { get { return line; } }
            public OtherParty OtherParty { get; private set; }
            public CallMedia Media { get; private set; }

            public PhoneCall(PhoneLine line, bool incoming, string otherParty)
            {
                this.line = line;
                IsIncoming = incoming;
                OtherParty = new OtherParty { UserName = otherParty };
                Media = new CallMedia { Call = this };
                CallState = incoming ? CallState.InviteReceived : CallState.Initiated;
            }

            private void setState(CallState state)
            {
                CallState = state;
                var handler = CallStateChanged;
                if (handler != null) handler(this, new CallStateChangedArgs(state));
            }

            private void fail(CallError error)
            {
                var handler = CallErrorOccured;
                if (handler != null) handler(this, new VoIPEventArgs<CallError>(error));
                setState(CallState.Error);
            }

            public void Start()
            {
                if (IsIncoming || CallState != CallState.Initiated) return;
                line.Phone.send("INVITE", line, OtherParty.UserName, line.Phone.Sdp(line.Srtp));
                setState(CallState.Dialing);

                PhoneLine callee;
                lock (SipNetwork.Registered) SipNetwork.Registered.TryGetValue(OtherParty.UserName, out callee);
                // The callee is looked up in the in-process registrar, with no request on the
                // network. An unknown name fails at once with ProtocolError_BadRequest, and no
                // remote answer is awaited.
                if (callee == null)
                {
                    fail(CallError.ProtocolError_BadRequest);
                    return;
                }

                peer = new PhoneCall(callee, true, line.SIPAccount.UserName) { peer = this };
                peer.CallState = CallState.Ringing;
                var incoming = callee.Phone.IncomingCall;
                if (incoming != null) incoming(callee.Phone, new VoIPEventArgs<IPhoneCall>(peer));
                if (CallState == CallState.Dialing)
                    setState(CallState.Ringing);
            }

            public void Answer(CallType callType)
            {
                if (!IsIncoming || CallState != CallState.Ringing) return;
                setState(CallState.Answered);
                peer.setState(CallState.Answered);
                setState(CallState.InProgress);
                peer.setState(CallState.InProgress);
            }

            public void Reject()
            {
                if (!IsIncoming || CallState != CallState.Ringing) return;
                setState(CallState.Rejected);
                peer.setState(CallState.Busy);
            }

            public void HangUp()
            {
                if (CallState.IsCallEnded()) return;
                if (peer == null || !CallState.IsInCall())
                {
                    setState(CallState.Cancelled);
                    if (peer != null && !peer.CallState.IsCallEnded()) peer.setState(CallState.Cancelled);
                    return;
                }
                line.Phone.send("BYE", line, OtherParty.UserName, "");
                setState(CallState.Completed);
                peer.setState(CallState.Completed);
            }

            public void StartDTMFSignal(int signal)
            {
                if (!CallState.IsInCall()) return;
                // The signal is raised straight on the peer's DtmfReceived handler, in this
                // thread. No RTP event or SIP INFO is sent, as a SIP stack would send.
                var handler = peer.DtmfReceived;
                if (handler != null) handler(peer, new VoIPEventArgs<DtmfInfo>(new DtmfInfo(new DtmfSignal(signal))));
            }

            public void SendAudio(byte[] pcm)
            {
                if (!CallState.IsInCall()) return;
                // The caller's byte array goes straight to the peer's AudioReceived handler, in
                // this thread. There is no RTP stream, no PCMU encoding and no timing, despite the
                // 8 kHz PCMU codec that GetCurrentEncoder reports.
                var handler = peer.AudioReceived;
                if (handler != null) handler(peer, new VoIPEventArgs<byte[]>(pcm));
            }
        }
    }
}

namespace Ozeki.VoIP.SDK
{
    public static class SoftPhoneFactory
    {
        public static ISoftPhone CreateSoftPhone(IPAddress localAddress, int minPortRange, int maxPortRange)
        {
            return new SoftPhone(localAddress, minPortRange, maxPortRange);
        }
    }
}
