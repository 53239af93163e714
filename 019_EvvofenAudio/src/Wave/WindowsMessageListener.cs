using System;
using System.Collections.Generic;
using System.Threading;
using Evvofen.Audio.Apis;

namespace Evvofen.Audio.Wave {
    /// <summary>
    /// A hidden message-only window with its own pump thread. Messages posted to Handle whose id is
    /// in the given list are raised through MessageReceived on the pump thread.
    /// </summary>
    internal class WindowsMessageListener : IDisposable {
        private readonly HashSet<uint> Messages;
        private readonly Thread PumpThread;
        private readonly ManualResetEvent WindowCreatedSignal = new ManualResetEvent(false);

        public IntPtr Handle { get; private set; }

        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public WindowsMessageListener(IEnumerable<uint> windowsMessages) {
            Messages = new HashSet<uint>(windowsMessages);
            PumpThread = new Thread(Pump) { IsBackground = true };
            PumpThread.Start();
            // The window belongs to the pump thread, so the handle is only known once it made it.
            WindowCreatedSignal.WaitOne();
            WindowCreatedSignal.Close();

            if (Handle == IntPtr.Zero)
                throw new InvalidOperationException("Unable to create the message window");
        }

        private void Pump() {
            Handle = User32Api.CreateWindowEx(0, "STATIC", "WindowsMessageListener", 0, 0, 0, 0, 0, User32Api.HWND_MESSAGE, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            WindowCreatedSignal.Set();
            if (Handle == IntPtr.Zero)
                return;

            User32Api.MSG msg;
            // GetMessage returns 0 on WM_QUIT and -1 on failure; both end the pump.
            while (User32Api.GetMessage(out msg, IntPtr.Zero, 0, 0) > 0) {
                if (!Messages.Contains(msg.message))
                    continue;

                EventHandler<MessageReceivedEventArgs> received = MessageReceived;
                if (received != null)
                    received(this, new MessageReceivedEventArgs(msg.message, msg.wParam.ToIntPtr(), msg.lParam));
            }

            User32Api.DestroyWindow(Handle);
        }

        bool Disposed = false;

        public void Dispose() {
            if (Disposed) return;
            Disposed = true;

            User32Api.PostMessage(Handle, User32Api.WM_QUIT, UIntPtr.Zero, IntPtr.Zero);
            if (Thread.CurrentThread != PumpThread)
                PumpThread.Join();
        }
    }
}
