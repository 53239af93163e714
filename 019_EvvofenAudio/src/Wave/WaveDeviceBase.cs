/*
 * Base for waveform devices that turns winmm driver callbacks into window messages. The
 * constructor builds a WindowsMessageListener for the given message ids and routes its
 * MessageReceived event to the subclass handler. The shared static callback reposts each
 * notification to the handle carried in dwInstance, so a device opened with this callback needs
 * that instance value to be the listener's window handle.
 */
using System;
using System.Collections.Generic;
using Evvofen.Audio.Apis;
using System.Runtime.InteropServices;

namespace Evvofen.Audio.Wave {
    internal abstract class WaveDeviceBase : IDisposable {
        protected WindowsMessageListener MessageListener;

        public WaveDeviceBase(IEnumerable<uint> windowsMessages) {
            MessageListener = new WindowsMessageListener(windowsMessages);
            MessageListener.MessageReceived += new EventHandler<MessageReceivedEventArgs>(MessageListener_MessageReceived);
        }

        protected abstract void MessageListener_MessageReceived(object sender, MessageReceivedEventArgs e);

        private static void WaveDeviceCallback(IntPtr hwo, uint uMsg, UIntPtr dwInstance, UIntPtr dwParam1, UIntPtr dwParam2) {
            User32Api.PostMessage(dwInstance.ToIntPtr(), uMsg, dwParam1, dwParam2.ToIntPtr());
        }
        /// <summary>
        /// The static field keeps the delegate reachable, so the function pointer handed to native
        /// code stays valid.
        /// </summary>
        protected static WinmmApi.waveProc CallbackFunction = new WinmmApi.waveProc(WaveDeviceCallback);
        protected unsafe static UIntPtr CallbackFunctionPtr = (UIntPtr)Marshal.GetFunctionPointerForDelegate(CallbackFunction).ToPointer();

        #region IDisposable Members

        bool Disposed = false;
        ~WaveDeviceBase() {
            Dispose(false);
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool explicitlyDisposing) {
            if (Disposed) return;
            // The listener is touched only on explicit disposal; removing a freshly created
            // delegate works because delegates compare by target and method.
            if (explicitlyDisposing) {
                MessageListener.MessageReceived -= new EventHandler<MessageReceivedEventArgs>(MessageListener_MessageReceived);
                MessageListener.Dispose();
                MessageListener = null;
            }

            Disposed = true;
        }

        #endregion
    }
}
