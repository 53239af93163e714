/*
 * Wraps a COM endpoint device. It activates the device's audio client, either as a raw COM pointer
 * or wrapped in an AudioClient, and reads the device's id string and state. The AudioClient
 * property reads AudioClientInterface and releases the raw pointer once its wrapper holds a
 * reference. AudioClient.ResetRCW uses the raw pointer directly to replace its own COM object.
 * Each call stores its HRESULT in ErrorCode and throws after Dispose.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using static Evvofen.Audio.Apis.WinmmApi;

namespace Evvofen.Audio.Apis.CoreAudio.Wrappers
{
    internal class MMDevice : AudioComponent, IDisposable
    {
        #region Private Members
        private IMMDevice RCW;
        #endregion

        #region Public Properties
        /// <summary>
        /// Creates a managed instance of the audio client.
        /// </summary>
        public AudioClient AudioClient {
            get {
                if(Disposed) throw new InvalidOperationException();
                // Every read of AudioClientInterface activates a new client, so this property
                // returns a new AudioClient each time, which the caller owns and must dispose.
                IntPtr ppInterface = this.AudioClientInterface;
                if(ppInterface==IntPtr.Zero) return null;
                var ac = new AudioClient(ppInterface);
                // Drops the reference that Activate returned; the wrapper's reference from
                // GetObjectForIUnknown remains, so 1 is the expected count and anything else is
                // traced.
                int remainingRefs = System.Runtime.InteropServices.Marshal.Release(ppInterface);
                System.Diagnostics.Trace.WriteLineIf(remainingRefs!=1, "MMDevice.AudioClient -> RCW Refs: "+remainingRefs);
                return ac;
            }
        }
        /// <summary>
        /// Creates the unmanaged AudioClient instance.
        /// This instance must be released from COM memory.
        /// </summary>
        internal IntPtr AudioClientInterface {
            get {
                if(Disposed) throw new InvalidOperationException();
                IntPtr retval = IntPtr.Zero;
                Guid iid = typeof(IAudioClient).GUID;
                // CLSCTX_ALL lets COM choose any server context, and no activation parameters are
                // passed.
                ErrorCode = RCW.Activate(ref iid, ClsCtx.CLSCTX_ALL, IntPtr.Zero, ref retval);
                // On failure IntPtr.Zero is returned and ErrorCode holds the reason; on success
                // the caller owns one reference to the returned pointer and must release it.
                if(Convert.ToBoolean(ErrorCode&HResult.S_ERRORED)) return IntPtr.Zero;
                return retval;
            }
        }
        /// <summary>
        /// Gets the unique name of the device.
        /// </summary>
        public string Id {
            get {
                if(Disposed) throw new InvalidOperationException();
                IntPtr deviceIdPtr = IntPtr.Zero;
                // GetId allocates the string with the COM task allocator, so it is copied into a
                // managed string and freed here; if no pointer comes back, the result is null.
                ErrorCode = RCW.GetId(ref deviceIdPtr);
                string deviceName = null;
                if(deviceIdPtr!=IntPtr.Zero) {
                    deviceName = Marshal.PtrToStringUni(deviceIdPtr);
                    Marshal.FreeCoTaskMem(deviceIdPtr);
                }
                return deviceName;
            }
        }
        /// <summary>
        /// The current state of the MMDevice object.
        /// </summary>
        public DeviceState State {
            get {
                if(Disposed) throw new InvalidOperationException();
                DeviceState retval;
                // The state is returned whether or not GetState succeeded, so check ErrorCode
                // before trusting it.
                ErrorCode = RCW.GetState(out retval);
                return retval;
            }
        }
        #endregion
        #region Deconstructor
        ~MMDevice() { this.Dispose(false); }
        private bool Disposed = false;
        #endregion
        #region Constructors
        /// <summary>
        /// A pointer that does not expose IMMDevice becomes null, and the other constructor then
        /// throws ArgumentException.
        /// </summary>
        internal MMDevice(IntPtr comInterface) : this(Marshal.GetObjectForIUnknown(comInterface) as IMMDevice) { }
        #endregion
        #region Public Methods
        internal MMDevice(IMMDevice comMMDevice) {
            if(comMMDevice==null) throw new ArgumentException("comMMDevice");
            RCW=comMMDevice;
        }
        #endregion
        #region IDispose
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool explicitlyDisposing) {
            // The guard keeps ReleaseComObject to a single call across Dispose and the finalizer.
            if(Disposed || RCW==null) return;
            int remainingRefs = Marshal.ReleaseComObject(RCW);
            System.Diagnostics.Trace.WriteLineIf(remainingRefs!=0, "MMDevice.Dispose() -> RCW Refs: "+remainingRefs);
            Disposed=true;
        }
        #endregion
    }
}
