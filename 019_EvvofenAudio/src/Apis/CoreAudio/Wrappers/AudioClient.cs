using System;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;
using static Evvofen.Audio.Apis.WinmmApi;

namespace Evvofen.Audio.Apis.CoreAudio.Wrappers
{
    /// <summary>
    /// Wraps IAudioClient and owns both its RCW and the event set through BufferReadySignal.
    /// Getters return the COM out value unchecked, so callers read ErrorCode to tell a failed call
    /// from a real zero.
    /// </summary>
    internal class AudioClient : AudioComponent, IDisposable
    {
        #region Private Members
        private IAudioClient RCW;
        private EventWaitHandle _BufferReadySignal;
        #endregion
        #region Properties
        /// <summary>
        /// Creates a managed instance of the audio render client.
        /// </summary>
        public AudioRenderClient RenderClient {
            get {
                if(Disposed) throw new InvalidOperationException();
                IntPtr ppvObject = IntPtr.Zero;
                Guid riid = typeof(IAudioRenderClient).GUID;
                ErrorCode = RCW.GetService(ref riid, ref ppvObject);
                // Failure is judged by the S_ERRORED mask rather than by equality with S_OK, so
                // any success code yields a wrapper.
                if(Convert.ToBoolean(ErrorCode&HResult.S_ERRORED))
                    return null;
                else {
                    var ac = new AudioRenderClient(ppvObject);
                    // The pointer from GetService carries its own reference, and the RCW built
                    // from it adds another. Releasing the pointer leaves the wrapper as sole
                    // owner, which is why one remaining reference is the expected count.
                    int remainingRefs = System.Runtime.InteropServices.Marshal.Release(ppvObject);
                    System.Diagnostics.Trace.WriteLineIf(remainingRefs!=1, "AudioClient.RenderClient -> RCW Refs: "+remainingRefs);
                    return ac;
                }
            }
        }
        /// <summary>
        /// Creates a managed instance of the audio capture client.
        /// </summary>
        public AudioCaptureClient CaptureClient {
            get {
                if(Disposed) throw new InvalidOperationException();
                IntPtr ppvObject = IntPtr.Zero;
                Guid riid = typeof(IAudioCaptureClient).GUID;
                ErrorCode = RCW.GetService(ref riid, ref ppvObject);
                if(Convert.ToBoolean(ErrorCode&HResult.S_ERRORED))
                    return null;
                else {
                    // Same ownership handoff as RenderClient. Each read creates a new wrapper that
                    // the caller must dispose.
                    var ac = new AudioCaptureClient(ppvObject);
                    int remainingRefs = System.Runtime.InteropServices.Marshal.Release(ppvObject);
                    System.Diagnostics.Trace.WriteLineIf(remainingRefs!=1, "AudioClient.CaptureClient -> RCW Refs: "+remainingRefs);
                    return ac;
                }
            }
        }
        /// <summary>
        /// Client uses this to signal that the buffer is available for processing.
        /// </summary>
        public EventWaitHandle BufferReadySignal {
            get {
                if(Disposed) throw new InvalidOperationException();
                return _BufferReadySignal;
            }
            set {
                if(Disposed) throw new InvalidOperationException();
                // A zero-timeout WaitOne tests the state without blocking, and an event that is
                // already signaled is rejected.
                if(value!=null&&value.WaitOne(0)) throw new ArgumentException("The event must be in a nonsignaled state.");
                // The setter takes ownership of the event. The previous one is disposed here, so
                // callers must not keep using an event after replacing it.
                if(_BufferReadySignal!=null)
                    _BufferReadySignal.Dispose();
                _BufferReadySignal=value;
                // Only a non-null event reaches SetEventHandle. It is passed as a raw handle with
                // no extra reference, so the event must stay undisposed while the stream signals
                // it.
                if(_BufferReadySignal!=null)
                    ErrorCode = RCW.SetEventHandle(_BufferReadySignal.SafeWaitHandle.DangerousGetHandle());
            }
        }
        /// <summary>
        /// The size (maximum capacity) of the endpoint buffer in frames.
        /// </summary>
        /// <remarks>
        /// IAudioClient::Initialize might align the buffer size with internal support
        /// for the device. Usually you don't care about that because it happens behind the scenes
        /// anyway. However, if you do care and you need to know how large the buffer size is
        /// then you can check its value with this property. You can watch out for the return value
        /// of Initialize (should be AUDCLNT_E_BUFFER_SIZE_NOT_ALIGNED) to determine if the buffer
        /// size was aligned.
        /// </remarks>
        public uint BufferSize {
            get {
                if(Disposed) throw new InvalidOperationException();
                uint outSize;
                // The size is meaningful only after a successful Initialize; before that the call
                // fails and ErrorCode shows it.
                ErrorCode = RCW.GetBufferSize(out outSize);
                return outSize;
            }
        }
        /// <summary>
        /// The maximum latency between the actual time that the first frame of audio samples
        /// in an input stream is captured and the time that those samples are read from
        /// the buffer.
        /// </summary>
        /// <remarks>
        /// This value can be used to adjust recording times for incoming audio streams. This
        /// latency is dependent on the device's bit depth and buffer size.
        /// 
        /// If Audio Processing Objects (APOs) are enabled for the current mode (shared/exclusive),
        /// it will also contribute to the latency. Normally you can opt out of audio enhancements
        /// by marking the AudioClientStreamFlags.BypassProcessing in the streamFlags parameter
        /// in IAudioClient::Initialize.
        /// </remarks>
        public long StreamLatency {
            get {
                if(Disposed) throw new InvalidOperationException();
                long outLatency;
                // The latency is in 100-nanosecond units, so 100000 means 10 ms.
                ErrorCode = RCW.GetStreamLatency(out outLatency);
                return outLatency;
            }
        }

        /// <summary>
        /// The number of frames of padding in the endpoint buffer.
        /// </summary>
        public uint CurrentPadding {
            get {
                if(Disposed) throw new InvalidOperationException();
                uint outPadding;
                // Free space in a render buffer is BufferSize minus this value. With 480 frames of
                // capacity and 288 of padding, 192 frames can be written.
                ErrorCode = RCW.GetCurrentPadding(out outPadding);
                return outPadding;
            }
        }
        /// <summary>
        /// The default time between each processing time for the current device.
        /// </summary>
        public long DefaultDevicePeriod {
            get {
                if(Disposed) throw new InvalidOperationException();
                long retVal; // defaultDevicePeriod
                long unused; // minimumDevicePeriod
                // Both periods come from one call in 100-nanosecond units; a default of 100000 is
                // 10 ms.
                ErrorCode = RCW.GetDevicePeriod(out retVal, out unused);
                return retVal;
            }
        }
        /// <summary>
        /// The minimum time between successive processing times for the current device
        /// while under pressure (higher thread priority).
        /// </summary>
        public long MinimumDevicePeriod {
            get {
                if(Disposed) throw new InvalidOperationException();
                long unused; // defaultDevicePeriod
                long retVal; // minimumDevicePeriod
                ErrorCode = RCW.GetDevicePeriod(out unused, out retVal);
                return retVal;
            }
        }
        /// <summary>
        /// The IAudioClient::IsFormatSupported method indicates whether the audio
        /// engine supports a particular stream format in shared or exclusive mode.
        /// </summary>
        /// <remarks>
        /// In shared mode, the audio engine always supports the mix format but might not support
        /// other formats.
        /// </remarks>
        /// <param name="mode">The sharing mode for the stream format.</param>
        /// <param name="desiredFormat">
        /// The client can specify a structure with information
        /// about any arbitrary format that it supports.
        /// </param>
        /// <returns>
        /// True if the audio engine supports the desired format.
        /// </returns>
        public bool IsFormatSupported(AudioClientShareMode mode, WAVEFORMATEX desiredFormat) {
            // Discards the closest match for callers that only need a yes or no.
            WAVEFORMATEXTENSIBLE notUsed;
            return IsFormatSupported(mode, desiredFormat, out notUsed);
        }
        /// <summary>
        /// The IAudioClient::IsFormatSupported method indicates whether the audio
        /// engine supports a particular stream format in shared or exclusive mode.
        /// </summary>
        /// <remarks>
        /// In shared mode, the audio engine always supports the mix format but might not support
        /// other formats.
        /// </remarks>
        /// <param name="mode">The sharing mode for the stream format.</param>
        /// <param name="desiredFormat">
        /// The client can specify a structure with information
        /// about any arbitrary format that it supports.
        /// </param>
        /// <param name="closestMatch">
        /// Specifies the desired format or the closest supported
        /// format if the function returns S_FALSE. Can be null.
        /// </param>
        /// <returns>
        /// If Mode is AUDCLNT_SHAREMODE_SHARED and IsFormatSupported is successful,
        /// the method call will return S_OK if closestMatch is set to NULL. The
        /// method call will return S_FALSE and fill out closestMatch (if closestMatch
        /// is not set to NULL) with a closest match to desiredFormat if
        /// both DesiredFormat and ClosestMatch are valid pointers.
        /// </returns>
        public bool IsFormatSupported(AudioClientShareMode mode, WAVEFORMATEX desiredFormat, out WAVEFORMATEXTENSIBLE closestMatch) {
            if(Disposed) throw new InvalidOperationException();
            // closestMatch stays null unless the engine allocates a suggestion.
            closestMatch = null;
            IntPtr closestMatchPtr = IntPtr.Zero;
            ErrorCode = RCW.IsFormatSupported(mode, desiredFormat, ref closestMatchPtr);
            // The suggested format lives in COM memory. It is copied into a managed object first
            // and freed afterwards, so the pointer is never read after FreeCoTaskMem.
            if(closestMatchPtr!=IntPtr.Zero) {
                closestMatch = (WAVEFORMATEXTENSIBLE)Marshal.PtrToStructure(closestMatchPtr, typeof(WAVEFORMATEXTENSIBLE));
                Marshal.FreeCoTaskMem(closestMatchPtr);
            }
            // Only S_OK counts as supported. S_FALSE returns false even though closestMatch is
            // filled with a usable alternative.
            return ErrorCode==HResult.S_OK;
        }
        /// <summary>
        /// The native mixer format.
        /// </summary>
        public WAVEFORMATEXTENSIBLE MixerFormat {
            get {
                if(Disposed) throw new InvalidOperationException();
                IntPtr deviceFormatPtr = IntPtr.Zero;
                ErrorCode = RCW.GetMixFormat(ref deviceFormatPtr);
                // Any result other than S_OK returns null, with the reason in ErrorCode.
                if(ErrorCode!=HResult.S_OK)
                    return null;
                else {
                    // The structure is copied before the COM buffer is freed, and that copy is
                    // what the caller receives.
                    var deviceFormat = (WAVEFORMATEXTENSIBLE)Marshal.PtrToStructure(deviceFormatPtr, typeof(WAVEFORMATEXTENSIBLE));
                    // Caller must remember to Free the buffer returned by IAudioClient::GetMixFormat
                    if(deviceFormatPtr!=IntPtr.Zero) Marshal.FreeCoTaskMem(deviceFormatPtr);
                    return deviceFormat;
                }
            }
        }
        /// <summary>
        /// The IAudioClient::Start method starts the audio stream.
        /// </summary>
        /// <remarks>
        /// Prior to calling IAudioClient::Start, the client should fill the rendering buffer
        /// as much as possible with the data to render by calling
        /// IAudioRenderClient::ReleaseBuffer.
        /// </remarks>
        /// <returns>
        /// True if the stream was started.
        /// </returns>
        public bool Start() {
            if(Disposed) throw new InvalidOperationException();
            ErrorCode = RCW.Start();
            // Success is judged by the S_ERRORED mask, so success codes other than S_OK still
            // report true.
            return !Convert.ToBoolean(ErrorCode&HResult.S_ERRORED);
        }
        /// <summary>
        /// The IAudioClient::Stop method stops the audio stream.
        /// </summary>
        /// <remarks>
        /// When the Stop method succeeds, it stops the audio stream and resets the audio engine.
        /// 
        /// When the audio stream is stopped by IAudioClient::Stop,
        /// Microsoft Windows audio session manager sends a CAudioSession::StateChanged
        /// (AudioSessionStateInactive) notification to the client. For a shared-mode stream,
        /// the session manager continues to receive and process data from the client even
        /// after the client calls Stop to stop the stream.
        /// If the client requires that data should stop being received or sent, it should cancel
        /// the audio stream by calling IAudioClient::Reset.
        /// After the Stop method stops the stream, the client can call IAudioClient::Start to
        /// restart the stream.
        /// </remarks>
        /// <returns>
        /// True if the stream was stopped.
        /// </returns>
        public bool Stop() {
            if(Disposed) throw new InvalidOperationException();
            ErrorCode = RCW.Stop();
            // Stopping an already stopped stream returns a success code, so it still reports true.
            return !Convert.ToBoolean(ErrorCode&HResult.S_ERRORED);
        }
        /// <summary>
        /// The Audio.Reset method resets the audio stream.
        /// </summary>
        /// <remarks>
        /// Resetting the stream flushes all pending data and resets the audio clock stream
        /// position to 0.
        /// 
        /// If the IAudioClient::GetService has been used to obtain an IAudioRenderClient
        /// interface, all buffers that were obtained by previous calls to the
        /// IAudioRenderClient::GetBuffer method must be released, by calling the
        /// IAudioRenderClient::ReleaseBuffer method, before calling IAudioClient::Reset.
        /// Similarly, if the IAudioClient::GetService has been used to obtain an
        /// IAudioCaptureClient interface, all buffers that were obtained by previous
        /// calls to the IAudioCaptureClient::GetBuffer method must be released, by calling
        /// the IAudioCaptureClient::ReleaseBuffer method, before calling IAudioClient::Reset.
        /// </remarks>
        public bool Reset() {
            if(Disposed) throw new InvalidOperationException();
            ErrorCode = RCW.Reset();
            // Reset is valid only on a stopped stream. On a running stream the call fails, false
            // is returned, and ErrorCode holds the reason.
            return !Convert.ToBoolean(ErrorCode&HResult.S_ERRORED);
        }
        /// <summary>
        /// The IAudioClient::Initialize method 
        /// initializes the audio stream.
        /// </summary>
        /// <param name="mode">When creating a shared buffer you may only specify buffer
        /// and periodicity values of 0. The audio engine will use its own defaults in this case.
        /// If your client application is an exclusive mode client, then these values have to
        /// be equal (non-zero). Refer to the "Remarks" section in the SDK when choosing
        /// non-packet-aligned dimensions for this value.
        /// </param>
        /// <param name="streamFlags">AudioClientStreamFlags</param>
        /// <param name="bufferDuration">
        /// The buffer capacity as a time value. This parameter is of type
        /// REFERENCE_TIME and is expressed in 100-nanosecond units.
        /// This parameter contains the buffer size that the caller requests for the buffer
        /// that the audio application will share with the endpoint device.
        /// </param>
        /// <param name="periodicity"> is of type REFERENCE_TIME and
        ///  is expressed in 100 - nanosecond units. For
        /// a shared stream, periodicity must be zero. For an exclusive stream,
        /// periodicity can either be zero or nonzero.If periodicity is zero, the method
        /// uses the periodicity.
        /// </param>
        /// <param name="format">
        /// The format descriptor. This parameter is a pointer to a
        /// Audio.WaveFormatEx structure that specifies the data format.
        /// For information about the Audio.WaveFormatEx structure, see Remarks.
        /// After the IAudioClient::Initialize method completes, the caller can retrieve a copy
        /// of the final stream format that the method wrote to the buffer
        /// pointed to by the format parameter by calling the
        /// IAudioClient::GetMixFormat method.
        /// The method might write a format other than the one requested in the format parameter.
        /// For example, the method might perform self-adjustment in its handling of
        /// wFormatTag, wBitsPerSample, nBlockAlign, or nAvgBytesPerSec.
        /// wFormatTag. This parameter must be in integer Pulse Code Modulation (PCM) for exclusive mode.
        /// wBitsPerSample. This parameter should be 8,16,24 or 32 bits for integer PCM.
        /// nSamplesPerSec. nSamplesPerSec is the sampling rate of the wave data to play.
        /// See WinMmApi.Waveform.SupportedWaveRates for a list of supported wave rates.
        /// nChannels. This must be 1 for mono, and 2 for stereo.
        /// nBlockAlign. This is (nChannels * (nBitsPerSec/8)).
        /// nAvgBytesPerSec. This must be ((*pFormat).nSamplesPerSec * nBlockAlign).
        /// This parameter must be in integer Pulse Code Modulation (PCM) for exclusive mode.
        /// This is valid for shared and exclusive mode. Only guaranteed supported on Windows 7.
        /// But in practice recent drivers (13/5/2011) for ATI
        /// and Realtek on some machines does support float.
        /// </param>
        /// <remarks>
        /// StreamFlags can contain any combination of the following AUDCLNT_STREAMFLAGS_XXX constants
        /// AUDCLNT_STREAMFLAGS_xxx
        /// ---------------------------
        /// CROSSPROCESS
        /// LOOPBACK
        /// EVENTCALLBACK
        /// NOPERSIST
        /// RATEADJUST
        /// </remarks>
        public bool Initialize(
            AudioClientShareMode mode,
            AudioClientStreamFlags streamFlags,
            long bufferDuration,
            long periodicity,
            WAVEFORMATEX format) {
            Guid audioSessionGuid = Guid.Empty;
            return Initialize(mode, streamFlags, bufferDuration, periodicity, format, ref audioSessionGuid);
        }
        /// <summary>
        /// The IAudioClient::Initialize method 
        /// initializes the audio stream.
        /// </summary>
        /// <param name="mode">When creating a shared buffer you may only specify buffer
        /// and periodicity values of 0. The audio engine will use its own defaults in this case.
        /// If your client application is an exclusive mode client, then these values have to
        /// be equal (non-zero). Refer to the "Remarks" section in the SDK when choosing
        /// non-packet-aligned dimensions for this value.
        /// </param>
        /// <param name="streamFlags">AudioClientStreamFlags</param>
        /// <param name="bufferDuration">
        /// The buffer capacity as a time value. This parameter is of type
        /// REFERENCE_TIME and is expressed in 100-nanosecond units.
        /// This parameter contains the buffer size that the caller requests for the buffer
        /// that the audio application will share with the endpoint device.
        /// </param>
        /// <param name="periodicity"> is of type REFERENCE_TIME and
        ///  is expressed in 100 - nanosecond units. For
        /// a shared stream, periodicity must be zero. For an exclusive stream,
        /// periodicity can either be zero or nonzero.If periodicity is zero, the method
        /// uses the periodicity.
        /// </param>
        /// <param name="format">
        /// The format descriptor. This parameter is a pointer to a
        /// Audio.WaveFormatEx structure that specifies the data format.
        /// For information about the Audio.WaveFormatEx structure, see Remarks.
        /// After the IAudioClient::Initialize method completes, the caller can retrieve a copy
        /// of the final stream format that the method wrote to the buffer
        /// pointed to by the format parameter by calling the
        /// IAudioClient::GetMixFormat method.
        /// The method might write a format other than the one requested in the format parameter.
        /// For example, the method might perform self-adjustment in its handling of
        /// wFormatTag, wBitsPerSample, nBlockAlign, or nAvgBytesPerSec.
        /// wFormatTag. This parameter must be in integer Pulse Code Modulation (PCM) for exclusive mode.
        /// wBitsPerSample. This parameter should be 8,16,24 or 32 bits for integer PCM.
        /// nSamplesPerSec. nSamplesPerSec is the sampling rate of the wave data to play.
        /// See WinMmApi.Waveform.SupportedWaveRates for a list of supported wave rates.
        /// nChannels. This must be 1 for mono, and 2 for stereo.
        /// nBlockAlign. This is (nChannels * (nBitsPerSec/8)).
        /// nAvgBytesPerSec. This must be ((*pFormat).nSamplesPerSec * nBlockAlign).
        /// This parameter must be in integer Pulse Code Modulation (PCM) for exclusive mode.
        /// This is valid for shared and exclusive mode. Only guaranteed supported on Windows 7. 
        /// But in practice recent drivers (13/5/2011) for ATI
        /// and Realtek on some machines does support float.
        /// </param>
        /// <param name="audioSessionGuid">
        /// The session ID for the audio stream.
        /// </param>
        /// <remarks>
        /// StreamFlags can contain any combination of the following AUDCLNT_STREAMFLAGS_XXX constants
        /// AUDCLNT_STREAMFLAGS_xxx
        /// ---------------------------
        /// CROSSPROCESS
        /// LOOPBACK
        /// EVENTCALLBACK
        /// NOPERSIST
        /// RATEADJUST
        /// </remarks>
        public bool Initialize(
            AudioClientShareMode mode,
            AudioClientStreamFlags streamFlags,
            long bufferDuration,
            long periodicity,
            WAVEFORMATEX format,
            ref Guid audioSessionGuid) {
            if(Disposed) throw new InvalidOperationException();
            // The GUID is copied into a local before the call, so the caller's audioSessionGuid is
            // never written back even though it is passed by ref.
            Guid sessionGuid = audioSessionGuid;
            // Initialize succeeds only once per IAudioClient. A second attempt on the same object
            // fails, which is why ReInitialize first builds a fresh one through ResetRCW.
            ErrorCode = RCW.Initialize(mode, streamFlags, bufferDuration, periodicity, format, ref sessionGuid);
            // The result stays in ErrorCode so that ReInitialize can choose a retry from it.
            return !Convert.ToBoolean(ErrorCode&HResult.S_ERRORED);
        }

        #endregion
        #region Deconstructor
        ~AudioClient() { this.Dispose(false); }
        private bool Disposed = false;
        #endregion
        #region Constructors
        /// <summary>
        /// GetObjectForIUnknown adds its own reference, so the caller keeps the one held by the
        /// pointer. A pointer without IAudioClient yields null from the cast, and the other
        /// constructor throws.
        /// </summary>
        internal AudioClient(IntPtr comInterface) : this(Marshal.GetObjectForIUnknown(comInterface) as IAudioClient) { }
        #endregion
        #region Public Methods
        internal AudioClient(IAudioClient comAudioClient) {
            if(comAudioClient==null) throw new ArgumentNullException("comAudioClient");
            RCW=comAudioClient;
        }
        public bool ReInitialize(MMDevice device, AudioClientShareMode mode,
            AudioClientStreamFlags streamFlags, long bufferDuration,
            long periodicity, WAVEFORMATEX format) {
            Guid audioSessionGuid = Guid.Empty;
            return ReInitialize(device, mode, streamFlags, bufferDuration,
                periodicity, format, ref audioSessionGuid);
        }
        /// <summary>
        /// Retries a failed Initialize based on the ErrorCode that call left behind. It must
        /// therefore run right after it, before any other member overwrites ErrorCode. Any other
        /// error returns false without a retry.
        /// </summary>
        public bool ReInitialize(MMDevice device, AudioClientShareMode mode,
            AudioClientStreamFlags streamFlags, long bufferDuration,
            long periodicity, WAVEFORMATEX format, ref Guid audioSessionGuid) {
            // If the requested buffer size is not aligned...
            if(ErrorCode==HResult.AUDCLNT_E_BUFFER_SIZE_NOT_ALIGNED) {
                // Get next aligned buffer
                var alignedBufferSize = BufferSize;
                // BufferSize, read just above, is the frame count the failed Initialize aligned
                // to. This converts it to 100-nanosecond units, rounded to nearest. At 48000 Hz,
                // 480 frames gives 10000000/48000*480+0.5 = 100000.5, cast to 100000 (10 ms). The
                // same value is then passed as both buffer duration and periodicity.
                var alignedBufferDuration = (uint)((10000000.0/format.nSamplesPerSec*alignedBufferSize)+0.5);
                // Release the previous allocations
                ResetRCW(device);
                // Create a new audio client with new aligned buffer size
                return Initialize(mode, streamFlags, alignedBufferDuration,
                    alignedBufferDuration, format, ref audioSessionGuid);
            } else if(ErrorCode==HResult.AUDCLNT_E_BUFFER_SIZE_ERROR) {
                // Buffer duration is out of range. From MSDN documentation:
                // If an exclusive-mode stream uses event-driven buffering and
                // the client passes a nonzero value for the periodicity parameter,
                // the implementation of IAudioClient::Initialize must enforce the
                // minimum buffer size restriction for exclusive-mode streams.
                ResetRCW(device);
                // Periodicity is passed as 0, which removes the condition quoted above, together
                // with a buffer duration from MillisecondsTo100ns(500).
                return Initialize(mode, streamFlags, Extensions.MillisecondsTo100ns(500),
                    0, format, ref audioSessionGuid);
            } else
                return false;
        }
        /// <summary>
        /// Replaces the RCW with a fresh, uninitialized IAudioClient activated from the same
        /// device. The old object is released before the new one is obtained.
        /// </summary>
        private void ResetRCW(MMDevice device) {
            Marshal.ReleaseComObject(RCW);
            IntPtr AudioClientInterface = device.AudioClientInterface;
            if(AudioClientInterface==IntPtr.Zero)
                throw new Exception("Oh fuck!");
            RCW=(IAudioClient)Marshal.GetObjectForIUnknown(AudioClientInterface);
            // Activate's reference is released once the RCW holds its own, so one remaining
            // reference is expected.
            int remainingRefs = System.Runtime.InteropServices.Marshal.Release(AudioClientInterface);
            System.Diagnostics.Trace.WriteLineIf(remainingRefs!=1, "AudioClient.ReInitialize -> RCW Refs: "+remainingRefs);
        }
        #endregion
        #region IDispose
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool explicitlyDisposing) {
            if(Disposed) return;
            // The event is disposed only on explicit disposal, because during finalization it may
            // already have been finalized itself.
            if(explicitlyDisposing) {
                if(_BufferReadySignal!=null) {
                    _BufferReadySignal.Dispose();
                    _BufferReadySignal=null;
                }
            }
            // The COM object is released on both paths, so it is freed even when the wrapper is
            // only finalized. Disposed is set last, and later calls return at the check above.
            if(RCW!=null) {
                int remainingRefs = Marshal.ReleaseComObject(RCW);
                System.Diagnostics.Trace.WriteLineIf(remainingRefs!=0, "AudioClient.Dispose() -> RCW Refs: "+remainingRefs);
            }
            Disposed=true;
        }
        #endregion
    }
}
