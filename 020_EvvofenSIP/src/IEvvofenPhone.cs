/*
 * Declares, without implementation, the contract for a SIP phone: enums for call-failure reasons,
 * transport, NAT traversal and SRTP choices, and an interface whose events report registration,
 * call progress, DTMF and file playback, and whose methods place, answer and end calls and route
 * audio.
 */
using Ozeki.Media;
using Ozeki.VoIP;
using Ozeki.VoIP.SIP;
using System;

namespace Evvofen.SIP
{
    public enum CallFailReasonEnum
    {
        ExtensionNotFound,
        InternalServerError
    }

    /// <summary>
    /// Explicit values fix each member's integer, so stored or cast numbers keep their meaning; a
    /// default-initialized field reads as Other.
    /// </summary>
    public enum EvvofenSipTransportType
    {
        Other = 0,
        Udp = 1,
        Tcp = 2,
        Tls = 3,
        Stcp = 4,
    }

    public enum NatTraversal
    {
        None = 0,
        STUN = 1,
        TURN = 2,
        Manual = 3,
    }


    /// <summary>
    /// A default-initialized field reads as None (0).
    /// </summary>
    public enum SrtpMode
    {
        None = 0,
        Prefer = 1,
        Force = 2
    }

    public interface IEvvofenPhone
    {
        event EventHandler RegisterSuccess;
        event EventHandler OutgoingCallSuccess;
        event EventHandler HangupSuccess;
        event EventHandler LocalHangingUpSent;
        event EventHandler IncomingCall;
        event EventHandler OutgoingCallRinging;
        event EventHandler OutgoingCallAnswer;
        event EventHandler OutgoingCallBusy;
        /// <summary>
        /// These Action events pass the raising phone first, so one handler can serve several
        /// phones.
        /// </summary>
        event Action<IEvvofenPhone, string> PlayFileComplete;
        event Action<IEvvofenPhone, char> DtmfReceived;
        /// <summary>
        /// The reason is one of the two CallFailReasonEnum members.
        /// </summary>
        event Action<IEvvofenPhone, CallFailReasonEnum> OutgoingCallFail;
        event EventHandler RegistrationFail;
        event Action<IEvvofenPhone, string> Info;
        event Action<IEvvofenPhone, string> Error;

        void Close();

        void StartNewSession();

        bool Answer();
        void SendBusySignal();
        bool SendHangup();

        bool Call(string number);

        bool PlayRTPAudioToSoundCardOutput(string deviceID, string LRChannel);

        bool StopRTPAudioToSoundCardOutput(string deviceID, string LRChannel);

        bool PlaySoundCardInputToRTP(string deviceID, string LRChannel);

        bool StopSoundCardInputToRTP();

        bool PlayFile(string id, string fileName, bool resumeStreamOnCompleted);

        bool StopFile(string id);

        string CallerExtension { get; set; }

        int OutgoingSampleRate { get; set; }
    }
}
