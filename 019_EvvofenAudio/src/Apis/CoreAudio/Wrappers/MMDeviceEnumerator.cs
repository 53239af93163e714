/*
 * Creates the COM device enumerator and turns the endpoints it finds into MMDevice wrappers,
 * either by id string or as the default endpoint for a data flow and role. Each lookup returns
 * null on failure and leaves the HRESULT in ErrorCode. The caller owns each returned device and
 * must dispose it.
 */
using System;
using System.Runtime.InteropServices;
using static Evvofen.Audio.Apis.WinmmApi;

namespace Evvofen.Audio.Apis.CoreAudio.Wrappers
{
    internal class MMDeviceEnumerator : AudioComponent, IDisposable
    {
        #region Private Members
        private IMMDeviceEnumerator RCW;
        #endregion
        #region Deconstructor
        private bool Disposed = false;
        #endregion
        #region Constructor
        public MMDeviceEnumerator() {
            // Instantiating the coclass creates the COM object. The as cast gives null if the
            // object lacks the enumerator interface, and that case is turned into an exception.
            RCW=new MMDeviceEnumeratorCoClass() as IMMDeviceEnumerator;
            if(RCW==null) throw new Exception("Unable to create IMMDeviceEnumerator object");
        }
        #endregion
        #region Member Methods
        public MMDevice GetDevice(string id) {
            if(Disposed) throw new InvalidOperationException();
            IntPtr ppInterface = IntPtr.Zero;
            ErrorCode = RCW.GetDevice(id, ref ppInterface);
            // Any HRESULT with the S_ERRORED bits set yields null, with ErrorCode keeping the
            // reason.
            if(Convert.ToBoolean(ErrorCode&HResult.S_ERRORED))
                return null;
            else {
                var d = new MMDevice(ppInterface);
                // The MMDevice wrapper holds its own reference, so the one returned through
                // ppInterface is released right after; a remaining count of 1 is expected and
                // anything else is traced.
                int remainingRefs = System.Runtime.InteropServices.Marshal.Release(ppInterface);
                System.Diagnostics.Trace.WriteLineIf(remainingRefs!=1, "MMDeviceEnumerator.GetDevice -> RCW Refs: "+remainingRefs);
                return d;
            }
        }
        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role) {
            if(Disposed) throw new InvalidOperationException();
            IntPtr ppInterface = IntPtr.Zero;
            ErrorCode = RCW.GetDefaultAudioEndpoint(dataFlow, role, ref ppInterface);
            // The same null-on-error rule applies here, for example when no endpoint matches the
            // requested flow and role.
            if(Convert.ToBoolean(ErrorCode&HResult.S_ERRORED))
                return null;
            else {
                var d = new MMDevice(ppInterface);
                int remainingRefs = System.Runtime.InteropServices.Marshal.Release(ppInterface);
                System.Diagnostics.Trace.WriteLineIf(remainingRefs!=1, "MMDeviceEnumerator.GetDefaultAudioEndpoint -> RCW Refs: "+remainingRefs);
                return d;
            }
        }
        #endregion
        #region IDispose
        ~MMDeviceEnumerator() { this.Dispose(false); }
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool explicitlyDisposing) {
            // The guard limits ReleaseComObject to one call, shared by Dispose and the finalizer.
            if(Disposed || RCW==null) return;
            int remainingRefs = Marshal.ReleaseComObject(RCW);
            System.Diagnostics.Trace.WriteLineIf(remainingRefs!=0, "MMDeviceEnumerator.Dispose() -> RCW Refs: "+remainingRefs);
            Disposed=true;
        }
        #endregion
    }
}
