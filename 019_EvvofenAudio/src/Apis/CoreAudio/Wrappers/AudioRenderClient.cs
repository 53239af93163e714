/*
 * Wraps a COM audio render client for writing frames. GetBuffer returns a native pointer with room
 * for the requested frames, the caller fills it, and then ReleaseBuffer commits the written count,
 * optionally with buffer flags. Every call records its HRESULT in the inherited ErrorCode, and any
 * call after Dispose throws InvalidOperationException.
 */
using System;
using System.Runtime.InteropServices;
using static Evvofen.Audio.Apis.WinmmApi;

namespace Evvofen.Audio.Apis.CoreAudio.Wrappers
{
    internal class AudioRenderClient : AudioComponent, IDisposable
    {
        #region Private Members
        private IAudioRenderClient RCW;
        #endregion
        #region Member Methods
        /// <summary>
        /// Returns IntPtr.Zero when the HRESULT has the HResult.S_ERRORED bits set; otherwise it
        /// returns the pointer the COM call wrote. That pointer is meant to be filled before the
        /// next ReleaseBuffer.
        /// </summary>
        public IntPtr GetBuffer(uint framesRequested) {
            if(Disposed) throw new InvalidOperationException();
            IntPtr ppData = IntPtr.Zero;
            ErrorCode = RCW.GetBuffer(framesRequested, ref ppData);
            if(Convert.ToBoolean(ErrorCode&HResult.S_ERRORED)) ppData = IntPtr.Zero;
            return ppData;
        }
        /// <summary>
        /// Releases a buffer with nFramesWritten consecutive frames and with
        /// AUDCLNT_BUFFERFLAGS_NONE.
        /// </summary>
        public bool ReleaseBuffer(uint framesWritten) {
            // Committing with no flags tells the engine the frames hold ordinary data.
            return ReleaseBuffer(framesWritten, AudioClientBufferFlags.AUDCLNT_BUFFERFLAGS_NONE);
        }
        /// <summary>
        /// Releases a buffer with nFramesWritten consecutive frames and with
        /// the flags specified in flags.
        /// </summary>
        /// <remarks>
        /// AUDCLNT_BUFFERFLAGS_xxx
        /// -----------------------
        /// DATA_DISCONTINUITY
        /// SILENT
        /// TIMESTAMP_ERROR
        /// </remarks>
        public bool ReleaseBuffer(uint framesWritten, AudioClientBufferFlags flags) {
            if(Disposed) throw new InvalidOperationException();
            ErrorCode = RCW.ReleaseBuffer(framesWritten, flags);
            // Success is judged by the error bits rather than by equality with S_OK, unlike the
            // checks in the capture wrapper.
            return !Convert.ToBoolean(ErrorCode&HResult.S_ERRORED);
        }
        #endregion
        #region Constructor
        /// <summary>
        /// GetObjectForIUnknown adds the wrapper's own reference. AudioClient.RenderClient balances
        /// this by releasing the pointer it received from GetService right after construction.
        /// </summary>
        internal AudioRenderClient(IntPtr comInterface) : this(Marshal.GetObjectForIUnknown(comInterface) as IAudioRenderClient) { }
        #endregion
        #region Deconstructor
        private bool Disposed = false;
        internal AudioRenderClient(IAudioRenderClient comAudioRenderClient) {
            if(comAudioRenderClient==null) throw new ArgumentException("comAudioRenderClient");
            RCW=comAudioRenderClient;
        }
        ~AudioRenderClient() { this.Dispose(false); }
        #endregion
        #region IDispose
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool explicitlyDisposing) {
            // A repeat call returns at once, so ReleaseComObject runs at most once per instance,
            // whether it is reached from Dispose or from the finalizer.
            if(Disposed || RCW==null) return;
            int remainingRefs = Marshal.ReleaseComObject(RCW);
            // A nonzero remaining count means other managed references still share the wrapper; it
            // is traced, not treated as an error.
            System.Diagnostics.Trace.WriteLineIf(remainingRefs!=0, "AudioRenderClient.Dispose() -> RCW Refs: "+remainingRefs);
            Disposed=true;
        }
        #endregion
    }
}
