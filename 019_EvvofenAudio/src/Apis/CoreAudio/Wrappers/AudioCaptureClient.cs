/*
 * Wraps a COM audio capture client so managed code can read captured frames. GetBuffer exposes a
 * native pointer to the next packet, ReleaseBuffer hands that packet back, and GetNextPacketSize
 * reports how many frames are waiting. Each call stores its HRESULT in the inherited ErrorCode,
 * and every call throws InvalidOperationException once Dispose has released the COM object.
 */
using System;
using System.Runtime.InteropServices;
using static Evvofen.Audio.Apis.WinmmApi;

namespace Evvofen.Audio.Apis.CoreAudio.Wrappers
{
    internal class AudioCaptureClient : AudioComponent, IDisposable
    {
        #region Private Members
        /// <summary>
        /// Runtime callable wrapper for the COM interface; it is set once by the constructor and
        /// released by Dispose.
        /// </summary>
        private IAudioCaptureClient RCW;
        #endregion
        #region Constructors
        /// <summary>
        /// GetObjectForIUnknown takes its own reference on the pointer, so the caller still owns
        /// the reference it passed in. An object that is not an IAudioCaptureClient becomes null,
        /// and the other constructor then throws.
        /// </summary>
        public AudioCaptureClient(IntPtr comInterface) : this(Marshal.GetObjectForIUnknown(comInterface) as IAudioCaptureClient) { }
        #endregion
        #region Public Methods
        /// <summary>
        /// Convenience overload that discards the device position and the performance-counter
        /// position.
        /// </summary>
        public IntPtr GetBuffer(out uint framesRead, out AudioClientBufferFlags status) {
            ulong devicePosition;
            ulong qpcPosition;
            return GetBuffer(out framesRead, out status, out devicePosition, out qpcPosition);
        }
        public IntPtr GetBuffer(out uint framesRead, out AudioClientBufferFlags status, out ulong devicePosition, out ulong qpcPosition) {
            if(Disposed) throw new InvalidOperationException();
            IntPtr ppData = IntPtr.Zero;
            ErrorCode = RCW.GetBuffer(ref ppData, out framesRead, out status, out devicePosition, out qpcPosition);
            // Only an exact S_OK returns the data pointer; every other HRESULT returns
            // IntPtr.Zero, and ErrorCode tells which code it was.
            if(ErrorCode!=HResult.S_OK)
                return IntPtr.Zero;
            else return ppData;
        }
        /// <summary>
        /// Pass the frame count reported by the matching GetBuffer; this returns true only on an
        /// exact S_OK.
        /// </summary>
        public bool ReleaseBuffer(uint framesRead) {
            if(Disposed) throw new InvalidOperationException();
            ErrorCode = RCW.ReleaseBuffer(framesRead);
            return ErrorCode==HResult.S_OK;
        }
        public uint GetNextPacketSize() {
            if(Disposed) throw new InvalidOperationException();
            uint retVal = 0;
            // The value is returned whether or not the call succeeded, so read ErrorCode to tell a
            // failure from a real packet size.
            ErrorCode = RCW.GetNextPacketSize(out retVal);
            return retVal;
        }
        #endregion
        #region Deconstructor
        ~AudioCaptureClient() { this.Dispose(false); }
        private bool Disposed = false;
        #endregion
        #region Constructor
        public AudioCaptureClient(IAudioCaptureClient comAudioCaptureClient) {
            if(comAudioCaptureClient==null) throw new ArgumentException("comAudioRenderClient");
            RCW=comAudioCaptureClient;
        }
        #endregion
        #region IDispose
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool explicitlyDisposing) {
            // A second call returns at once, so the COM reference is released at most once; the
            // finalizer and Dispose share this path.
            if(Disposed || RCW==null) return;
            int remainingRefs = Marshal.ReleaseComObject(RCW);
            // ReleaseComObject returns the wrapper's remaining count; a nonzero value means
            // another managed reference still shares it, and it is only traced.
            System.Diagnostics.Trace.WriteLineIf(remainingRefs!=0, "AudioCaptureClient.Dispose() -> RCW Refs: "+remainingRefs);
            Disposed=true;
        }
        #endregion
    }
}
