/*
 * Owns an unmanaged sample block and an unmanaged WAVEHDR that describes it, so winmm waveform
 * calls can be given the Header pointer. The constructor allocates and zeroes both blocks, points
 * the header at the data and can store an id in dwUser. The flag properties read and write bits of
 * the header's dwFlags. Dispose or the finalizer frees both blocks once.
 */
using System;
using System.Runtime.InteropServices;
using Evvofen.Audio.Apis;

namespace Evvofen.Audio.Wave {
    unsafe internal class WaveBuffer : IDisposable {
        /// <summary>
        /// Bit masks within dwFlags: Done is bit 0 and Prepared is bit 1.
        /// </summary>
        private const uint WAVEHDR_DONE = 1u;
        private const uint WAVEHDR_PREPARED = 2u;

        private WinmmApi.WAVEHDR* _Header;
        public IntPtr Header { get { return (IntPtr)_Header; } }

        private IntPtr _Data;
        public IntPtr Data { get { return _Data; } }

        private int _DataSize;
        public int DataSize { get { return _DataSize; } private set { _DataSize = value; } }

        public bool Prepared { get { return (_Header->dwFlags & WAVEHDR_PREPARED) == WAVEHDR_PREPARED; } }

        public bool Done {
            get { return (_Header->dwFlags & WAVEHDR_DONE) == WAVEHDR_DONE; }
            // Changes only the Done bit, so a Prepared bit that is already set survives; for
            // example, flags 3 with value false become 2.
            set {
                if (value)
                    _Header->dwFlags |= WAVEHDR_DONE;
                else
                    _Header->dwFlags &= ~WAVEHDR_DONE;
            }
        }

        public static int HeaderSize = Marshal.SizeOf(typeof(WinmmApi.WAVEHDR));

        public WaveBuffer(int bufferSize)
            : this(bufferSize, null) {
        }
        public WaveBuffer(int bufferSize, int? bufferId) {
            DataSize = bufferSize;
            _Data = Marshal.AllocHGlobal(bufferSize);
            Kernel32Api.ZeroMemory(_Data, new IntPtr(bufferSize));

            _Header = (WinmmApi.WAVEHDR*)Marshal.AllocHGlobal(HeaderSize);
            Kernel32Api.ZeroMemory((IntPtr)_Header, new IntPtr(HeaderSize));

            _Header->dwBufferLength = (uint)bufferSize;
            _Header->lpData = _Data;

            // Without an id, dwUser stays zero from the zeroing above; with id 5 it becomes 5.
            if (bufferId == null)
                return;

            _Header->dwUser = new UIntPtr((uint)bufferId);
        }

        public void ClearFlags() {
            _Header->dwFlags = 0;
        }
        public void ClearData() {
            Kernel32Api.ZeroMemory(Data,new IntPtr(DataSize));
        }

        #region IDisposable Members

        bool Disposed = false;
        ~WaveBuffer() {
            Dispose(false);
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool explicitlyDisposing) {
            // The Disposed flag stops a second call from freeing the blocks again; lpData is
            // cleared before the header block is released.
            if (Disposed) return;
            Marshal.FreeHGlobal(_Data);
            _Header->lpData = IntPtr.Zero;
            Marshal.FreeHGlobal((IntPtr)_Header);
            _Data = IntPtr.Zero;
            _Header = null;

            Disposed = true;
        }

        #endregion
    }
}
