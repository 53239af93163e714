/*
 * Wraps a VoIP SDK softphone as a phone with one SIP line and at most one call at a time. The
 * constructor builds the softphone and line from the config, StartNewSession starts a timer that
 * registers and re-registers the line, and SDK registration, call-state, DTMF and error callbacks
 * become the public events. Audio flows from microphone to mediaSender and from mediaReceiver to
 * speaker, and queued WAV files play through the mixer into mediaSender. The single `call` field
 * drives everything: Call and the incoming-call handler fill it, and callCleanup empties it and
 * releases the microphone and speaker when a call ends. Sound card numbers from the wave APIs are
 * resolved to SDK devices by matching product names.
 */
using System;
using System.Linq;
using System.Reflection;
using Evvofen.Audio.Apis;
using Ozeki.Media;
using Ozeki.Media.Audio;
using Ozeki.Media.MediaHandlers;
using Ozeki.Media.Session;
using Ozeki.Network;
using Ozeki.Network.Nat;
using Ozeki.VoIP;
using Ozeki.VoIP.SDK;
using Ozeki.VoIP.SIP;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using Ozeki.VoIP.SDK.Protection;
using System.Collections.Generic;

namespace Evvofen.SIP
{
#pragma warning disable 1591

    /// <summary>
    /// Most public events are raised inside the SDK callbacks that report the change;
    /// PlayFileComplete is raised on a thread-pool thread instead.
    /// </summary>
    public class EvvofenPhone : IEvvofenPhone, IDisposable
    {
        public event EventHandler RegisterSuccess;
        public event EventHandler OutgoingCallSuccess;
        public event EventHandler HangupSuccess;
        public event EventHandler LocalHangingUpSent;
        public event EventHandler IncomingCall;
        public event EventHandler OutgoingCallRinging;
        public event EventHandler OutgoingCallAnswer;
        public event EventHandler OutgoingCallBusy;
        public event Action<IEvvofenPhone, string> PlayFileComplete;
        public event Action<IEvvofenPhone, Char> DtmfReceived;
        public event Action<IEvvofenPhone, CallFailReasonEnum> OutgoingCallFail;
        public event EventHandler RegistrationFail;
        public event Action<IEvvofenPhone, String> Info;
        public event Action<IEvvofenPhone, String> Error;


        /// <summary>
        /// Given once to the license manager in the static constructor, before any instance can
        /// create a softphone.
        /// </summary>
        private const string EvvofenLicenseId = "<license-id>";
        private const string EvvofenLicenseKey = "<license-key>";

        public const int MillisBetweenPickupAndHangup = 2000;
        /// <summary>
        /// Filled in by the static constructor, with the assembly version appended to both names.
        /// </summary>
        private static string SipUserAgentName;
        private static string SdpSessionName;
        /// <summary>
        /// Maps a DTMF signal number to its key: 0-9 are the digits, 10 is '*', 11 is '#' and 12-15
        /// are 'A' to 'D'.
        /// </summary>
        private static char[] DtmfChars;

        private EvvofenPhoneConfig config;
        /// <summary>
        /// Set to the default devices at construction. stopMic and stopSpeaker dispose them and set
        /// them to null, so every use checks for null first.
        /// </summary>
        private Microphone microphone = Microphone.GetDefaultDevice();
        private Speaker speaker = Speaker.GetDefaultDevice();
        /// <summary>
        /// Holds the links between audio endpoints; the mixer-to-mediaSender link made in the
        /// constructor carries file playback into the call.
        /// </summary>
        private MediaConnector connector = new MediaConnector();
        private PhoneCallAudioSender mediaSender = new PhoneCallAudioSender();
        private PhoneCallAudioReceiver mediaReceiver = new PhoneCallAudioReceiver();
        private AudioMixerMediaHandler mixer = new AudioMixerMediaHandler();
        /// <summary>
        /// Holds the path of the file most recently started by startPlayingWav.
        /// </summary>
        private string currentlyPlayingFileId = null;
        
        /// <summary>
        /// Created with no due time, so it does not fire until StartNewSession calls Change.
        /// </summary>
        private Timer registrationTimer;
        /// <summary>
        /// Captured once at construction. Devices added later are not found by the
        /// PlaySoundCard/PlayRTP methods.
        /// </summary>
        private List<DeviceInfo> mics;
        private List<DeviceInfo> speakers;

        private ISoftPhone softPhone;
        private IPhoneLine phoneLine;
        private IPhoneCall call;
        private WaveStreamPlayback waveStreamPlayback;
          

        /// <summary>
        /// Queue of file requests. The head entry is the file now playing, and the rest wait in
        /// order. Access is guarded by locking the list itself.
        /// </summary>
        private List<FileData> m_PlayFileList = new List<FileData>();
        /// <summary>
        /// Position in the list equals the waveOut device number, which is what the deviceID
        /// strings passed to PlayRTPAudioToSoundCardOutput refer to.
        /// </summary>
        private List<string> waveOutList = new List<string>();   // playback
        /// <summary>
        /// Position in the list equals the waveIn device number used by PlaySoundCardInputToRTP.
        /// </summary>
        private List<string> waveInList = new List<string>();    // record
        /// <summary>
        /// Serialises stopping and disposing of waveStreamPlayback.
        /// </summary>
        private object stopPlaybackLockObj = new object();

        /// <summary>
        /// Runs once per process, so the license is set once no matter how many phones are created.
        /// </summary>
        static EvvofenPhone()
        {
            SipUserAgentName = "EVVOFEN SIP Interface II " + Assembly.GetAssembly(typeof(EvvofenPhone)).GetName().Version;
            SdpSessionName = "EVVOFEN SDP " + Assembly.GetAssembly(typeof(EvvofenPhone)).GetName().Version;
            DtmfChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '*', '#', 'A', 'B', 'C', 'D' };

            LicenseManager.Instance.SetLicense(EvvofenLicenseId, EvvofenLicenseKey);
        }

        /// <summary>
        /// One queued file request. WasStopped is set by StopFile when the entry is the one
        /// currently playing.
        /// </summary>
        class FileData
        {
            public String ID;
            public String FileName;
            public bool WasStopped;
        }

        /// <summary>
        /// The mixer is linked before the softphone is built, and the link is undone if any step
        /// throws. Only the inner exception's message is kept in the rethrown exception.
        /// </summary>
        public EvvofenPhone(EvvofenPhoneConfig config)
        {
            mics = Microphone.GetDevices();
            speakers = Speaker.GetDevices();

            // The timer needs the config (Expiration values) only when StartNewSession arms it, so
            // setting config next is early enough.
            registrationTimer = new Timer(registrationTimerCallback);
            this.config = config;            

            try
            {
                connector.Connect(mixer, mediaSender);
                initializeSoundcardLists();
                initializeSoftPhone(config);
            }
            catch (Exception ex)
            {
                connector.Disconnect(mixer, mediaSender);
                throw new Exception("Phone Initialization Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the device names from the waveOut and waveIn APIs in device-number order, so a
        /// list index matches the number a caller passes as a device ID.
        /// </summary>
        void initializeSoundcardLists()
        {
            WinmmApi.WAVEOUTCAPS caps;
            caps = new WinmmApi.WAVEOUTCAPS();
            uint numDevs = WinmmApi.waveOutGetNumDevs();
            for (int i = 0; i < numDevs; i++)
            {
                // The caps struct is reused for every device; each call overwrites it before its
                // name is added.
                WinmmApi.waveOutGetDevCaps((IntPtr)i, ref caps, Marshal.SizeOf(caps));
                waveOutList.Add(caps.szPname); 
            }

            int numDev = WinmmApi.waveInGetNumDevs();
            WinmmApi.WAVEINCAPS caps2;
            caps2 = new WinmmApi.WAVEINCAPS();
            for (int i = 0; i < numDev; i++) 
            {
                WinmmApi.waveInGetDevCaps(i, ref caps2, Marshal.SizeOf(caps2));
                waveInList.Add(caps2.szPname);
            }

            var alldeviceMics = Microphone.GetDevices();
            var alldeviceSpk = Speaker.GetDevices();
        }


        /// <summary>
        /// Only success and error become events; every other registration state is passed to Info
        /// as text.
        /// </summary>
        void phoneLineRegistrationStateChanged(object sender, RegistrationStateChangedArgs e)
        {
            switch (e.State)
            {
                case RegState.RegistrationSucceeded:
                    if (RegisterSuccess != null) RegisterSuccess(this, null);
                    break;

                case RegState.Error:
                    if (RegistrationFail != null) RegistrationFail(this, null);
                    break;

                default:
                    fireInfo("PhoneLineStateChanged: {0}", e.State.ToString());
                    break;
            }
        }

        /// <summary>
        /// Incoming calls whose account user name differs from this line's fall into the empty
        /// branch and are neither answered nor rejected. While a call is held, any new call is
        /// rejected. Otherwise the call is stored and subscribed before IncomingCall is raised, so
        /// a handler can call Answer at once.
        /// </summary>
        void softphone_incomingCall(object sender, VoIPEventArgs<IPhoneCall> e)
        {
            var incommingCall = e.Item;
            if (phoneLine.SIPAccount.UserName != incommingCall.PhoneLine.Config.SIPAccount.UserName)
            {
                // suppsed to be targetted for someone else  
            }
            else if (call != null)
                incommingCall.Reject();    // reject second call
            else
            {
                call = incommingCall;
                subscribeToCallEvents(call);

                if (IncomingCall != null)
                {
                    IncomingCall(this, null);
                }

            }
        }

        /// <summary>
        /// Ringing, answer, success and busy events are raised only for outgoing calls. The state
        /// test after the switch runs for every state, so any ending state releases the call.
        /// </summary>
        void callStateChanged(object sender, CallStateChangedArgs e)
        {
            
            switch (e.State)
            {
                case CallState.Initiated:
                    break;
                case CallState.InviteWasSent:
                    break;
                case CallState.InviteReceived:
                    break;
                case CallState.Dialing:
                    // outgoing call
                    if (call.IsIncoming == false)
                    {
                        if (OutgoingCallRinging != null)
                        {
                            OutgoingCallRinging(this, EventArgs.Empty);
                        }
                    }
                    break;
                case CallState.Ringing:
                    break;
                case CallState.Queued:
                    break;
                case CallState.Answered:
                    // Media is attached for both incoming and outgoing calls. Until this point no
                    // RTP audio reaches the speaker or leaves from the microphone or mixer.
                    mediaReceiver.AttachToCall(call);
                    mediaSender.AttachToCall(call);

                    if (call.IsIncoming == false)
                    {
                        if (OutgoingCallAnswer != null)
                        {
                            OutgoingCallAnswer(this, EventArgs.Empty);
                        }
                    }


                    break;
                case CallState.Rejected:
                    break;
                case CallState.TransferRequested:
                    break;
                case CallState.Redirected:
                    break;
                case CallState.InProgress:
                    if (call.IsIncoming == false)
                    {
                        if (OutgoingCallSuccess != null)
                        {
                            OutgoingCallSuccess(this, EventArgs.Empty);
                        }
                    }
                    break;

                case CallState.Completed:
                    // e.State is Completed here, so this checks that the state no longer counts as
                    // in-call before HangupSuccess is raised.
                    if (e.State.IsInCall() == false)
                    {
                        if (HangupSuccess != null)
                        {
                            HangupSuccess(this, EventArgs.Empty);
                        }
                    }
                    break;
                case CallState.Error:
                    break;
                case CallState.Cancelled:
                    break;

                case CallState.Busy:
                    // outgoing call
                    if (call.IsIncoming == false)
                    {
                        if (OutgoingCallBusy != null)
                        {
                            OutgoingCallBusy(this, EventArgs.Empty);
                        }
                    }
                    break;
            }

            // Cleanup unsubscribes and clears `call`, so no later state change of this call
            // reaches the handlers.
            if (e.State.IsCallEnded())
            {
                callCleanup();
            }
        }

        /// <summary>
        /// Disconnects before stopping and disposing the speaker. Setting it to null makes repeated
        /// calls do nothing and lets ChangeSpeaker create a new device.
        /// </summary>
        void stopSpeaker()
        {
            if (speaker == null)
                return;
            connector.Disconnect(mediaReceiver, speaker);
            speaker.Stop();
            speaker.Dispose();
            speaker = null;
        }

        /// <summary>
        /// Same sequence as stopSpeaker, applied to the microphone's link into mediaSender.
        /// </summary>
        void stopMic()
        {
            if (microphone == null)
                return;
            connector.Disconnect(microphone, mediaSender);
            microphone.Stop();
            microphone.Dispose();
            microphone = null;
        }

        /// <summary>
        /// The signal number indexes DtmfChars. For example, signal 12 is sent as 'A', and any
        /// number of 16 or more is dropped without an event.
        /// </summary>
        void callDtmfReceived(object sender, VoIPEventArgs<DtmfInfo> e)
        {
            DtmfSignal signal = e.Item.Signal;
            if (DtmfReceived != null)
            {
                if (signal.Signal < DtmfChars.Length)
                {
                    DtmfReceived(this, DtmfChars[signal.Signal]);
                }
            }
        }

        /// <summary>
        /// Builds the message only when Info has a handler. Example: with user name "201", format
        /// "PlayRTP({0})" and argument "3", the result is "Ext: #201 PlayRTP(3)". "NULL" replaces
        /// the user name once the line has been cleared by Close.
        /// </summary>
        private void fireInfo(string format, params String[] parms)
        {
            if(Info != null)
            {
                string returnString = string.Format(format, parms);
                string result = String.Format("Ext: #{0} {1}", phoneLine != null ? phoneLine.SIPAccount.UserName : "NULL", returnString);
                Info(this, result);
            }
        }

        /// <summary>
        /// Same prefixing as fireInfo. A message passed in as the format must not hold unmatched
        /// braces, or string.Format throws.
        /// </summary>
        private void fireError(string format, params String[] parms)
        {
            if (Error != null)
            {
                string messagebug = string.Format(format, parms);
                string result = String.Format("Ext: #{0} {1}", phoneLine != null ? phoneLine.SIPAccount.UserName : "NULL", messagebug);
                Error(this, result);
            }
        }

        /// <summary>
        /// Only outgoing calls are reported. Two SIP errors are mapped: BadRequest becomes
        /// ExtensionNotFound and InternalServerError becomes InternalServerError. Every other error
        /// raises nothing.
        /// </summary>
        void callErrorOccured(object sender, VoIPEventArgs<CallError> e)
        {
            ICall thecall = sender as ICall;
            if (thecall.IsIncoming)
                return;  // incoming call failure doesn't issue OutgoingCallFail event

            if (OutgoingCallFail == null)
                return;


            switch (e.Item)
            {
                case CallError.None:
                    break;
                case CallError.UnknownError:
                    break;
                case CallError.ConnectionFailure:
                    break;
                case CallError.CallSessionInitFailed:
                    break;
                case CallError.CallTransferFailed:
                    break;
                case CallError.InternalError:
                    break;
                case CallError.MediaError:
                    break;
                case CallError.ProtocolError_BadRequest:
                    OutgoingCallFail(this, CallFailReasonEnum.ExtensionNotFound);
                    break;
                case CallError.Redirection_Generic:
                    break;
                case CallError.ProtocolError_NotFound:
                    break;
                case CallError.ProtocolError_UnauthorizedRequest:
                    break;
                case CallError.ProtocolError_PaymentRequired:
                    break;
                case CallError.ProtocolError_Forbidden:
                    break;
                case CallError.ProtocolError_RequestTimeout:
                    break;
                case CallError.ProtocolError_GoneError:
                    break;
                case CallError.ProtocolError_RequestEntityTooLargeError:
                    break;
                case CallError.ProtocolError_UnsupportedMediaTypeError:
                    break;
                case CallError.ProtocolError_Busy:
                    break;
                case CallError.ProtocolError_InternalServerError:
                    OutgoingCallFail(this, CallFailReasonEnum.InternalServerError);
                    break;
                case CallError.ProtocolError_CallTransactionNotFound:      
                    break;
                case CallError.ProtocolError_LoopDetected:
                    break;
                case CallError.ProtocolError_TooManyHops:
                    break;
                case CallError.ProtocolError_IncompleteAddress:
                    break;
                case CallError.ProtocolError_Notimplemented:
                    break;
                case CallError.ProtocolError_Decline:
                    break;
                case CallError.ProtocolError_DoesNotExistAnywhere:
                    break;
                case CallError.ProtocolError_GlobalNotAcceptable:
                    break;
                case CallError.ProtocolError_GlobalGenericFailure:
                    break;
                default:
                    break;                
            }

        }

        /// <summary>
        /// Creates the softphone on the configured local address and RTP port range, builds the
        /// line from the account, NAT, transport and SRTP settings, and installs message
        /// manipulators given the user agent and SDP session names. Registration is not done here;
        /// the timer does it.
        /// </summary>
        private void initializeSoftPhone(EvvofenPhoneConfig config)
        {
            try
            {
                //This method constructs a new softphone object
                softPhone = SoftPhoneFactory.CreateSoftPhone(config.LocalAddress, config.MinRtpPort, config.MaxRtpPort);

                //Softphone events are subscribed
                softPhone.IncomingCall += softphone_incomingCall;

                SIPAccount account = getSipAccount(config);
                NatConfiguration natConfig = getNatSettings(config);
                TransportType transportType = getTransportType(config);
                SRTPMode srtpMode = getSrtpMode(config);

                phoneLine = softPhone.CreatePhoneLine(account, natConfig, transportType, srtpMode);
                softPhone.SetSIPMessageManipulator((ISIPMessageManipulator)new SIPManipulator(SipUserAgentName));
                softPhone.SetSDPMessageManipulator((ISDPMessageManipulator)new SDPManipulator(SdpSessionName));

                ((ISIPClient)phoneLine).RegistrationStateChanged += phoneLineRegistrationStateChanged;
            }
            catch (Exception ex)
            {
                // Unhooks and closes a half-built softphone, then rethrows a text that holds the
                // message, any inner message and the stack trace.
                if (softPhone != null)
                {
                    softPhone.IncomingCall -= softphone_incomingCall;
                    softPhone.Close();
                }
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Error while initializing softphone.");
                sb.AppendLine();
                sb.AppendLine("Exception:");
                sb.AppendLine(ex.Message);
                sb.AppendLine();
                if (ex.InnerException != null)
                {
                    sb.AppendLine("Inner Exception:");
                    sb.AppendLine(ex.InnerException.Message);
                    sb.AppendLine();
                }
                sb.AppendLine("StackTrace:");
                sb.AppendLine(ex.StackTrace);
                throw new Exception("Phone Initialization Error: " + sb.ToString());
            }
        }

        /// <summary>
        /// Maps the config's SRTP setting to the SDK's; any unlisted value falls back to None.
        /// </summary>
        private SRTPMode getSrtpMode(EvvofenPhoneConfig config)
        {
            switch (config.Srtpmode)
            {
                case SrtpMode.None:
                    return SRTPMode.None;         // 0

                case SrtpMode.Prefer:
                    return SRTPMode.Prefer;       // 1

                case SrtpMode.Force:
                    return SRTPMode.Force;        // 2 

                default:
                    return SRTPMode.None;
            }
        }

        /// <summary>
        /// The constructor that takes a proxy is used only when OutboundRegistrationProxy is
        /// non-null.
        /// </summary>
        private SIPAccount getSipAccount(EvvofenPhoneConfig config)
        {
            if (config.OutboundRegistrationProxy != null)
            {
                return new SIPAccount(config.RegistrationRequired,  
                                      config.DisplayName,
                                      config.Username,
                                      config.AuthenticationName,
                                      config.AuthenticationPassword,
                                      config.DomainHost,
                                      config.DomainPort,
                                      config.OutboundRegistrationProxy);            
            }
            else
            {
                return new SIPAccount(config.RegistrationRequired,  
                                      config.DisplayName,
                                      config.Username,
                                      config.AuthenticationName,
                                      config.AuthenticationPassword,
                                      config.DomainHost,
                                      config.DomainPort);            
            }

        }

        /// <summary>
        /// NAT traversal is always off; the config argument is not read.
        /// </summary>
        private NatConfiguration getNatSettings(EvvofenPhoneConfig config)
        {
            return new NatConfiguration(NatTraversalMethod.NoNat);
        }

        /// <summary>
        /// Maps the config's transport to the SDK's; any unlisted value becomes
        /// TransportType.Other.
        /// </summary>
        private TransportType getTransportType(EvvofenPhoneConfig config)
        {
            switch (config.TransportType)
            {
                case EvvofenSipTransportType.Udp:
                    return TransportType.SIP_UDP;

                case EvvofenSipTransportType.Tcp:
                    return TransportType.SIP_TCP;

                case EvvofenSipTransportType.Tls:
                    return TransportType.SIP_TLS;

                case EvvofenSipTransportType.Stcp:
                    return TransportType.SIP_STCP;

                case EvvofenSipTransportType.Other:
                    return TransportType.Other;

                default:
                    return TransportType.Other;
            }
        }

        /// <summary>
        /// Removes only the links of devices still present, so it does nothing for a device already
        /// stopped.
        /// </summary>
        private void disconnectMedia()
        {
            if(speaker != null) connector.Disconnect(mediaReceiver, speaker);
            if(microphone != null) connector.Disconnect(microphone, mixer);
        }

        /// <summary>
        /// Must be paired with unsubscribeFromCallEvents on the same call object, or handlers would
        /// keep firing for a released call.
        /// </summary>
        private void subscribeToCallEvents(IPhoneCall call)
        {
            if (call == null)
                return;

            call.CallStateChanged += callStateChanged;
            call.DtmfReceived += callDtmfReceived;
            call.CallErrorOccured += callErrorOccured;
        }

        private void unsubscribeFromCallEvents(IPhoneCall call)
        {
            if (call == null)
                return;

            call.CallStateChanged -= callStateChanged;
            call.DtmfReceived -= callDtmfReceived;
            call.CallErrorOccured -= callErrorOccured;
        }

        /// <summary>
        /// Each step checks for null, so calling this again after a call has ended does nothing
        /// more. Because the microphone and speaker are disposed here, a new call has no local
        /// audio until the PlaySoundCardInputToRTP and PlayRTPAudioToSoundCardOutput methods are
        /// called again. HangUp is sent only if the call still counts as in-call, and clearing
        /// `call` lets Call or an incoming call take its place.
        /// </summary>
        private void callCleanup()
        {
            stopMic();
            stopSpeaker();
            if (call != null)
            {
                mediaSender.Detach();
                mediaReceiver.Detach();
                unsubscribeFromCallEvents(call);
                if (call.CallState.IsInCall())
                    call.HangUp();
                call = null;
            }
        }

        /// <summary>
        /// The timer is stopped before unregistering, so a pending timer callback cannot register
        /// the line again afterwards.
        /// </summary>
        public void Close()
        {
            callCleanup();
            if (softPhone != null)
            {
                stopRegistrationTimer();
                softPhone.UnregisterPhoneLine(phoneLine);
                ((ISIPClient)phoneLine).RegistrationStateChanged -= phoneLineRegistrationStateChanged;
                softPhone.IncomingCall -= softphone_incomingCall;
                softPhone.Close();
                phoneLine = null;
                softPhone = null;
            }
        }

        /// <summary>
        /// Timer.Dispose(WaitHandle) signals the handle once all running callbacks have finished,
        /// and the wait blocks the caller until then. When Dispose returns false, nothing is waited
        /// for.
        /// </summary>
        private void stopRegistrationTimer()
        {
            WaitHandle waitHandle = new AutoResetEvent(false);
            var handles = new[] { waitHandle };
            if (registrationTimer.Dispose(waitHandle))
                WaitHandle.WaitAll(new[] { waitHandle });
        }

        /// <summary>
        /// Registers at once (due time 0), then every Expiration minus SecondsEarlytoReregister
        /// seconds. For example, 3600 and 60 give a period of 3,540,000 ms. A difference of 0
        /// registers only once, and a negative one makes Change throw.
        /// </summary>
        public void StartNewSession()
        {
            registrationTimer.Change(0, (config.Expiration - config.SecondsEarlytoReregister) * 1000);
        }

        /// <summary>
        /// Runs on a thread-pool thread. Only VoIPException is caught and sent to Error; the result
        /// of registering arrives through phoneLineRegistrationStateChanged.
        /// </summary>
        private void registrationTimerCallback(object dummy)
        {
            try
            {
                softPhone.RegisterPhoneLine(phoneLine);
            }
            catch (Ozeki.Common.Exceptions.VoIPException ve)
            {
                fireError(ve.Message);
            }
        }

        //-----------------------------------------------
        // responses to incoming call

        public bool Answer()
        {
 	        // Returns false when there is no call or it is already in progress; outgoing calls
 	        // cannot be answered here.
 	        if (call == null || call.CallState.IsInCall())   return false;

            if (call.IsIncoming)
            {
                call.Answer(CallType.Standard);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Always throws; callers must not use it.
        /// </summary>
        public void SendBusySignal()
        {
            throw new NotSupportedException("Unused");
        }

        /// <summary>
        /// Returns true whenever a call is held and raises LocalHangingUpSent even if no HangUp was
        /// sent. The call itself is released later, when its state change reports the end.
        /// </summary>
        public bool SendHangup()
        {
            if (call == null)
                return false;

            if (call.CallState.IsInCall())
                call.HangUp();

            if (LocalHangingUpSent != null)
            {
                LocalHangingUpSent(this, EventArgs.Empty);
            }

            return true;
        }


        //----------------------------------------------------------
        // Outgoing call: 

        public bool Call(string number)
        {
            // Only one call at a time, and only on a registered line.
            if (call != null) 
                return false;

            if(phoneLine.RegState != RegState.RegistrationSucceeded)
                return false; 

            call = softPhone.CreateCallObject(phoneLine, number);
            // Subscribing before Start means no early state change or error of the new call is
            // missed.
            subscribeToCallEvents(call);
            call.Start();
            return true;
        }

        /// <summary>
        /// Empty when there is no call; values written to the setter are discarded.
        /// </summary>
        public string CallerExtension
        {
            get
            {
                if (call != null)
                    return call.OtherParty.UserName;
                else
                    return String.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns 0 with no call, 16000 while no encoder has been chosen, and otherwise the
        /// current codec's rate. The setter discards values.
        /// </summary>
        public int OutgoingSampleRate
        {
            get
            {
                if (call != null)
                {
                    CodecDescription cd = call.Media.GetCurrentEncoder(MediaType.Audio);
                    if (cd != null)
                        return cd.SampleRate;
                    else  
                        return 16000;

                }
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// LRChannel is not read. With "-1", the single speaker whose name contains "Headset" is
        /// chosen; if two names match, SingleOrDefault throws here, outside the try below.
        /// </summary>
        public bool PlayRTPAudioToSoundCardOutput(String deviceID, String LRChannel)
        {
            DeviceInfo newSpeaker = null;
            if (deviceID == "-1")  // default
            {
                newSpeaker = speakers.SingleOrDefault(s => s.ProductName.Contains("Headset"));
            }
            else
            {
                var allSpeakers = Speaker.GetDevices();
                // A deviceID that is not a number makes int.Parse throw to the caller.
                int id = int.Parse(deviceID);
                if (id < 0 || id >= waveOutList.Count)
                {
                    fireInfo("PlayRTPAudioToSoundCardOutput({0}) Device ID is invalid.", deviceID);
                    return false;
                }

                // The waveOut name at that index must be the start of exactly one SDK speaker
                // name.
                newSpeaker = speakers.SingleOrDefault(s => s.ProductName.StartsWith(waveOutList[id]));
                if (newSpeaker == null)
                {
                    fireInfo("invalid speaker Id {0}", deviceID);
                    return false;
                }
                fireInfo("PlayRTPAudioToSoundCardOutput({0}) --> newSpeaker.DeviceInfo.ProductName={1}", deviceID, newSpeaker.ProductName);
            }

            bool result = false;
            // Any exception from the switch, including one from a null device, is turned into
            // false.
            try {  result = ChangeSpeaker(newSpeaker); }
            catch (Exception)  { result = false; }
            return result;
        }

        /// <summary>
        /// The old speaker is disposed first, so a failure leaves no speaker at all. The device
        /// starts only if the link to mediaReceiver was made.
        /// </summary>
        private bool ChangeSpeaker(DeviceInfo newSpeaker)
        {
            stopSpeaker();
            speaker = Speaker.GetDevice(newSpeaker);
            if (speaker == null)
                return false;

            var result = connector.Connect(mediaReceiver, speaker);
            if (result)
                speaker.Start();
            return result;
        }

        /// <summary>
        /// Always returns true; both arguments are ignored.
        /// </summary>
        public bool StopRTPAudioToSoundCardOutput(String deviceID, String LRChannel)
        {
            stopSpeaker();
            return true;
        }

        /// <summary>
        /// Same name lookup as PlayRTPAudioToSoundCardOutput, but against waveIn names. There is no
        /// try here, so exceptions from ChangeMicrophone reach the caller.
        /// </summary>
        public bool PlaySoundCardInputToRTP(String deviceID, String LRChannel)
        {
            DeviceInfo mic = null;
            if (deviceID == "-1")  // -1 means default
            {
                mic = mics.SingleOrDefault(m => m.ProductName.Contains("Headset"));
            }
            else
            {
                int id = int.Parse(deviceID);
                if (id < 0 || id >= waveInList.Count)
                    return false;
                mic = mics.SingleOrDefault(m => m.ProductName.StartsWith(waveInList[id]));
                if (mic == null)
                {
                    fireInfo("invalid Mic Id {0}", deviceID);
                    return false;
                }
            }

            bool result = ChangeMicrophone(mic);
            return result;
        }

        /// <summary>
        /// Releases the current microphone before opening the new one, and starts it only once its
        /// link into mediaSender exists.
        /// </summary>
        public bool ChangeMicrophone(DeviceInfo newMicInfo)
        {
            stopMic();

            microphone = Microphone.GetDevice(newMicInfo);

            if (microphone == null)
                return false;

            bool result =  connector.Connect(microphone, mediaSender);
            if (result)
                microphone.Start();

            return result;
        }

        public bool StopSoundCardInputToRTP()
        {
            stopMic();
            return true;
        }

        /// <summary>
        /// Bypasses the queue and ignores id and resumeStreamOnCompleted. Nothing starts if a file
        /// is already playing.
        /// </summary>
        public bool PlayFileOld(String id, String fileName, bool resumeStreamOnCompleted)
        {
            startPlayingWav(fileName);
            return true;
        }

        /// <summary>
        /// The file starts only when the queue is empty, so it becomes the head entry, which is
        /// added right after while still under the lock. Always returns true, even when the file
        /// cannot be opened; that failure goes to Error instead.
        /// </summary>
        public bool PlayFile(String id, String fileName, bool resumeStreamOnCompleted)
        {
            lock (m_PlayFileList)
            {
                FileData fd = new FileData();
                fd.ID = id;
                fd.FileName = fileName;
                fd.WasStopped = false;
                if(m_PlayFileList.Count == 0)
                {
                    startPlayingWav(fileName);
                }
                m_PlayFileList.Add(fd);
            }
            return true;
        }

        /// <summary>
        /// Returns false when there is no call or the queue is empty. Stopping the head entry marks
        /// it and stops playback. Any other matching entry is removed from the queue, and true is
        /// returned only when one was found.
        /// </summary>
        public bool StopFile(String id)
        {
            if (call == null)
                return false;

            bool result = false;
            FileData fd;
            lock(m_PlayFileList)
            {
                if(m_PlayFileList.Count > 0)
                {
                    if(m_PlayFileList[0].ID == id)
                    {
                        m_PlayFileList[0].WasStopped = true;
                        stopPlayingWav();
                        result = true;
                    }
                    else
                    {
                        fd = m_PlayFileList.Find(f => f.ID == id);

                        if (fd != null)
                        {
                            result = true;
                        }
                        m_PlayFileList.Remove(fd);
                    }
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// The null test is repeated inside the lock because another thread may have released the
        /// playback in between. The speaker is stopped only when no call is held.
        /// </summary>
        private void stopPlayingWav()
        {
            fireInfo("stopPlayingWav()");
            if (waveStreamPlayback != null)
            {
                lock (stopPlaybackLockObj)
                {
                    if (waveStreamPlayback != null)
                    {
                        waveStreamPlayback.Stop();
                        if (call == null && speaker != null)
                            speaker.Stop();
                        // Unhooking Stopped before Dispose keeps this object from receiving
                        // further stop events.
                        connector.Disconnect(waveStreamPlayback, mixer);
                        if (waveStreamPlayback != null)
                        {
                            waveStreamPlayback.Stopped -= waveStreamPlayback_Stopped;
                            waveStreamPlayback.Dispose();
                            waveStreamPlayback = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Example: with queue [A, B], when A ends, A is removed, B starts, and PlayFileComplete
        /// gets A's ID. The event runs on a thread-pool thread, so subscriber code runs outside the
        /// queue lock. Exceptions are sent to Error.
        /// </summary>
        private void waveStreamPlayback_Stopped(object sender, EventArgs e)
        {
            lock(m_PlayFileList)
            {
                try
                {
                    String id = null;
                    stopPlayingWav();
                    bool wasStopped;
                    if(m_PlayFileList.Count > 0)
                    {
                        wasStopped = m_PlayFileList[0].WasStopped;   
                        id = m_PlayFileList[0].ID;
                        m_PlayFileList.RemoveAt(0);
                    }
                    if(m_PlayFileList.Count > 0)
                    {
                        startPlayingWav(m_PlayFileList[0].FileName);
                    }
                    var playFileCompleteHandler = PlayFileComplete;
                    if (playFileCompleteHandler != null && id != null)
                    {
                        ThreadPool.QueueUserWorkItem(V =>{
                                                        playFileCompleteHandler(this, id);
                                                    });                     
                    }
                }
                catch(Exception ex)
                {
                    fireError(ex.Message);
                }
            }
        }

        /// <summary>
        /// An empty path is ignored, and nothing starts while a playback exists. The file is linked
        /// to the mixer only when the call is InProgress; otherwise it plays without reaching the
        /// call.
        /// </summary>
        private void startPlayingWav(string pathname)
        {
            if (String.IsNullOrEmpty(pathname))
                return;
            
            if (waveStreamPlayback == null)
            {
                try
                {
                    stopPlayingWav();
                    waveStreamPlayback = new WaveStreamPlayback(pathname);
                    waveStreamPlayback.Stopped += waveStreamPlayback_Stopped;     
                    currentlyPlayingFileId = pathname;
                    if (call != null && call.CallState == CallState.InProgress)
                        connector.Connect(waveStreamPlayback, mixer);
                    waveStreamPlayback.Start();
                }
                catch (Exception e)
                {
                    // If the object was never created, the constructor failed, which is reported
                    // as "not found"; any later failure reports its own message.
                    if (waveStreamPlayback == null)
                    {
                        fireError("filename {0} not found", pathname);
                        return;
                    }
                    fireError(e.Message);
                }
            }

        }
        
        #region "IDisposable implementation"

        /// <summary>
        /// Set after the first Dispose so that later calls return at once.
        /// </summary>
        private bool Disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the call, the timer and the softphone, but unlike Close it does not unregister
        /// the line. Nothing is released on the finalizer path.
        /// </summary>
        protected virtual void Dispose(bool disposing) 
        {
            if (Disposed) return;

            if (disposing)
            {
                callCleanup();
                // Runs after callCleanup and before the softphone closes, so no registration
                // callback runs against a closed softphone.
                stopRegistrationTimer(); 
                if (softPhone != null)
                {
                    softPhone.IncomingCall -= softphone_incomingCall;
                    softPhone.Close();
                }
            }
            Disposed = true;
        }
        #endregion 
    }
#pragma warning restore 1591
}
