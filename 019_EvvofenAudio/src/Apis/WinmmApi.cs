using System;
using System.Runtime.InteropServices;

namespace Evvofen.Audio.Apis
{
    /// <summary>
    /// Declarations of the winmm waveform functions and structures this library and its callers use.
    /// </summary>
    public static class WinmmApi
    {
        public const uint MMSYSERR_NOERROR = 0;
        public const uint CALLBACK_FUNCTION = 0x00030000;

        public const uint MM_WOM_OPEN = 0x3BB;
        public const uint MM_WOM_CLOSE = 0x3BC;
        public const uint MM_WOM_DONE = 0x3BD;
        public const uint MM_WIM_OPEN = 0x3BE;
        public const uint MM_WIM_CLOSE = 0x3BF;
        public const uint MM_WIM_DATA = 0x3C0;

        public const uint WHDR_DONE = 0x00000001;
        public const uint WHDR_PREPARED = 0x00000002;

        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        public class WAVEFORMATEX
        {
            public ushort wFormatTag;
            public ushort nChannels;
            public uint nSamplesPerSec;
            public uint nAvgBytesPerSec;
            public ushort nBlockAlign;
            public ushort wBitsPerSample;
            public ushort cbSize;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        public class WAVEFORMATEXTENSIBLE
        {
            public ushort wFormatTag;
            public ushort nChannels;
            public uint nSamplesPerSec;
            public uint nAvgBytesPerSec;
            public ushort nBlockAlign;
            public ushort wBitsPerSample;
            public ushort cbSize;
            public ushort wValidBitsPerSample;
            public uint dwChannelMask;
            public Guid SubFormat;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WAVEHDR
        {
            public IntPtr lpData;
            public uint dwBufferLength;
            public uint dwBytesRecorded;
            public UIntPtr dwUser;
            public uint dwFlags;
            public uint dwLoops;
            public IntPtr lpNext;
            public UIntPtr reserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct WAVEOUTCAPS
        {
            public ushort wMid;
            public ushort wPid;
            public uint vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szPname;
            public uint dwFormats;
            public ushort wChannels;
            public ushort wReserved1;
            public uint dwSupport;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct WAVEINCAPS
        {
            public ushort wMid;
            public ushort wPid;
            public uint vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szPname;
            public uint dwFormats;
            public ushort wChannels;
            public ushort wReserved1;
        }

        public delegate void waveProc(IntPtr hwo, uint uMsg, UIntPtr dwInstance, UIntPtr dwParam1, UIntPtr dwParam2);

        [DllImport("winmm.dll")]
        public static extern uint waveOutGetNumDevs();
        [DllImport("winmm.dll", CharSet = CharSet.Ansi)]
        public static extern uint waveOutGetDevCaps(IntPtr uDeviceID, ref WAVEOUTCAPS pwoc, int cbwoc);
        [DllImport("winmm.dll")]
        public static extern uint waveOutMessage(IntPtr hwo, uint uMsg, IntPtr dw1, IntPtr dw2);
        [DllImport("winmm.dll")]
        public static extern uint waveOutOpen(ref IntPtr phwo, UIntPtr uDeviceID, WAVEFORMATEX pwfx, UIntPtr dwCallback, UIntPtr dwInstance, uint fdwOpen);
        [DllImport("winmm.dll")]
        public static extern uint waveOutPrepareHeader(IntPtr hwo, IntPtr pwh, uint cbwh);
        [DllImport("winmm.dll")]
        public static extern uint waveOutUnprepareHeader(IntPtr hwo, IntPtr pwh, uint cbwh);
        [DllImport("winmm.dll")]
        public static extern uint waveOutWrite(IntPtr hwo, IntPtr pwh, uint cbwh);
        [DllImport("winmm.dll")]
        public static extern uint waveOutReset(IntPtr hwo);
        [DllImport("winmm.dll")]
        public static extern uint waveOutClose(IntPtr hwo);

        [DllImport("winmm.dll")]
        public static extern int waveInGetNumDevs();
        [DllImport("winmm.dll", CharSet = CharSet.Ansi)]
        public static extern uint waveInGetDevCaps(int uDeviceID, ref WAVEINCAPS pwic, int cbwic);
        [DllImport("winmm.dll")]
        public static extern uint waveInMessage(IntPtr hwi, uint uMsg, IntPtr dw1, IntPtr dw2);
        [DllImport("winmm.dll")]
        public static extern uint waveInOpen(ref IntPtr phwi, UIntPtr uDeviceID, WAVEFORMATEX pwfx, UIntPtr dwCallback, UIntPtr dwInstance, uint fdwOpen);
        [DllImport("winmm.dll")]
        public static extern uint waveInPrepareHeader(IntPtr hwi, IntPtr pwh, uint cbwh);
        [DllImport("winmm.dll")]
        public static extern uint waveInUnprepareHeader(IntPtr hwi, IntPtr pwh, uint cbwh);
        [DllImport("winmm.dll")]
        public static extern uint waveInAddBuffer(IntPtr hwi, IntPtr pwh, uint cbwh);
        [DllImport("winmm.dll")]
        public static extern uint waveInStart(IntPtr hwi);
        [DllImport("winmm.dll")]
        public static extern uint waveInReset(IntPtr hwi);
        [DllImport("winmm.dll")]
        public static extern uint waveInClose(IntPtr hwi);
    }

    internal static class Kernel32Api
    {
        [DllImport("kernel32.dll", EntryPoint = "RtlZeroMemory")]
        public static extern void ZeroMemory(IntPtr destination, IntPtr length);
    }

    /// <summary>
    /// The window and message functions behind WindowsMessageListener and the wave callbacks.
    /// </summary>
    internal static class User32Api
    {
        public const uint WM_QUIT = 0x0012;
        public static readonly IntPtr HWND_MESSAGE = new IntPtr(-3);

        [StructLayout(LayoutKind.Sequential)]
        public struct MSG
        {
            public IntPtr hwnd;
            public uint message;
            public UIntPtr wParam;
            public IntPtr lParam;
            public uint time;
            public int ptX;
            public int ptY;
        }

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        public static extern IntPtr CreateWindowEx(uint dwExStyle, string lpClassName, string lpWindowName, uint dwStyle, int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);
        [DllImport("user32.dll")]
        public static extern bool DestroyWindow(IntPtr hWnd);
        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        public static extern int GetMessage(out MSG lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax);
        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        public static extern bool PostMessage(IntPtr hWnd, uint Msg, UIntPtr wParam, IntPtr lParam);
    }

    public enum HResult : uint
    {
        S_OK = 0x00000000,
        S_FALSE = 0x00000001,
        S_ERRORED = 0x80000000,
        E_FAIL = 0x80004005,
        AUDCLNT_E_BUFFER_SIZE_ERROR = 0x88890016,
        AUDCLNT_E_BUFFER_SIZE_NOT_ALIGNED = 0x88890019
    }
}
