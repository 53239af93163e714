/*
 * Builds audio readers, writers, players and recorders through a static factory, and holds the
 * format type and helper extensions they share. Player and recorder creation checks the OS version
 * on every call. Windows NT at major version 6 or above takes the Core Audio classes, which need a
 * device interface string fetched from winmm for the integer device id. Anything else takes the
 * winmm wave classes. AudioFormat stores four format fields and derives byte rate and block size
 * from them, and the extensions turn it into the winmm WAVEFORMATEX struct. A test reader merges
 * two sources into one stereo stream.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Security;
using Evvofen.Audio;
using Evvofen.Audio.Wave;
using Evvofen.Audio.Apis;
using Evvofen.Audio.Apis.CoreAudio;
using Evvofen.Audio.Wave.Chunk;



namespace Evvofen.Audio
{
    /// <summary>
    /// Every method returns a new object; the class keeps no state between calls.
    /// </summary>
    public static class AudioFactory
    {
        #region Others
        /// <summary>
        /// Only the four stored fields are set; AverageByteFrequency and BlockAlign are computed
        /// from them whenever read, so they always match.
        /// </summary>
        public static IAudioFormat CreateAudioFormat(ushort compressionCode, ushort channelCount, uint sampleFrequency, ushort bitsPerSample)
        {
            AudioFormat audioFormat = new AudioFormat();
            audioFormat.CompressionCode = compressionCode;
            audioFormat.ChannelCount = channelCount;
            audioFormat.SampleFrequency = sampleFrequency;
            audioFormat.BitsPerSample = bitsPerSample;

            return audioFormat;
        }
        #endregion

        #region Readable
        public static IReadableAudio CreateReadableAudio(string filename)
        {
            return new WaveFile(filename);
        }

        /// <summary>
        /// A whole set of file names becomes one readable source; each collection overload passes
        /// its arguments straight to the collection constructor.
        /// </summary>
        public static IReadableAudio CreateReadableAudio(IEnumerable<string> filenames)
        {
            return new ReadableWaveFileCollection(filenames);
        }

        public static IReadableAudio CreateReadableAudio(IEnumerable<string> filenames, int useFormatOfFileNumber)
        {
            return new ReadableWaveFileCollection(filenames, useFormatOfFileNumber);
        }

        public static IReadableAudio CreateReadableAudio(IEnumerable<string> filenames, IAudioFormat overridingFormat)
        {
            throw new NotImplementedException("cuz All work and no play makes Jack a dull boy");
        }

        public static IReadableAudio CreateReadableAudio(IEnumerable<string> filenames, ushort format, ushort channelCount, uint sampleFrequency, ushort bitsPerSample)
        {
            return new ReadableWaveFileCollection(filenames, format, channelCount, sampleFrequency, bitsPerSample);
        }
        #endregion

        #region Writable
        public static IWritableAudio CreateWritableAudio(ushort format, ushort channelCount, uint sampleFrequency, ushort bitsPerSample)
        {
            return new WaveFile(format, channelCount, sampleFrequency, bitsPerSample);
        }

        public static IWritableAudio CreateWritableAudio(ushort format, ushort channelCount, uint sampleFrequency, ushort bitsPerSample, string tempPath)
        {
            return new WaveFile(format, channelCount, sampleFrequency, bitsPerSample, tempPath);
        }
        #endregion

        #region Player

        /// <summary>
        /// Forwards unchanged to CreatePlayer with the same arguments.
        /// </summary>
        [Obsolete(@"Typo in the function name. Please use CreatePlayer(...) instead. This method with the typo will be removed in the next version.")]
        public static IAudioPlayer CreaterPlayer(IReadableAudio audio, int deviceId, int bufferSize, int bufferCount)
        {
            return CreatePlayer(audio, deviceId, bufferSize, bufferCount);
        }

        public static IAudioPlayer CreatePlayer(IReadableAudio audio, int deviceId, int bufferSize, int bufferCount)
        {
            // Windows above major version 5 selects the Core Audio path; older Windows and other systems fall back to
            // the winmm wave player, which works in buffer sizes rather than a duration.
            if (UseCoreAudio)
            {
                // Converts the winmm buffer budget into milliseconds: 4096 bytes times 4 buffers,
                // divided by 176400 bytes per second (44.1 kHz, stereo, 16-bit), gives 92.88 ms,
                // which the cast truncates to 92.
                uint duration = (uint)((double)bufferSize * (double)bufferCount / (double)audio.AudioFormat.AverageByteFrequency * 1000d);
                return createCoreAudioPlayer(audio, deviceId, duration);
            }
            else
            {
                return new WavePlayer(audio, deviceId, bufferSize, bufferCount);
            }
        }

        /// <summary>
        /// Takes the buffer length in milliseconds directly, which only the Core Audio player
        /// accepts, so it throws on older systems instead of falling back.
        /// </summary>
        public static IAudioPlayer CreatePlayer(IReadableAudio audio, int deviceId, uint bufferDuration)
        {
            if (!UseCoreAudio)
                throw new NotSupportedException("This call is only supported in Vista or above");

            return createCoreAudioPlayer(audio, deviceId, bufferDuration);
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any call to this overload fails to compile.
        /// </summary>
        [Obsolete("NOT IMPLEMENTED", true)]
        public static IAudioPlayer CreatePlayer(IAudioFormat audioFormat, int deviceId, uint bufferDuration)
        {
            if (!UseCoreAudio)
                throw new NotSupportedException("This call is only supported in Vista or above");

            return createCoreAudioPlayer(audioFormat, deviceId, bufferDuration);
        }
        #endregion

        #region Recorder
        /// <summary>
        /// On the Core Audio path bufferSize and bufferCount are not used; the recorder gets only
        /// the audio sink and the capture device string.
        /// </summary>
        public static IAudioRecorder CreateRecorder(IWritableAudio audio, int deviceId, int bufferSize, int bufferCount)
        {
            if (UseCoreAudio)
                return createCoreAudioRecorder(audio, deviceId);
            else
                return new WaveRecorder(audio, deviceId, bufferSize, bufferCount);
        }

        public static IAudioRecorder CreateRecorder(IWritableAudio audio, int deviceId)
        {
            if (!UseCoreAudio)
                throw new NotSupportedException("This call is only supported in Vista or above");

            return createCoreAudioRecorder(audio, deviceId);
        }
        #endregion

        #region Private methods
        // Mono reports the kernel version on other systems, so only Windows takes the Core Audio path.
        private static bool UseCoreAudio
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major > 5; }
        }

        /// <summary>
        /// A negative device id passes a null device string to the player instead of looking one
        /// up; any other id must resolve to a render interface string or the call throws.
        /// </summary>
        private static IAudioPlayer createCoreAudioPlayer(IReadableAudio audio, int deviceId, uint bufferDuration)
        {
            if (deviceId < 0)
            {
                return new CoreAudioWavePlayer(audio, null, bufferDuration);
            }
            else
            {
                string renderDeviceString = deviceId.AsRenderDeviceString();

                if (string.IsNullOrEmpty(renderDeviceString))
                    throw new InvalidOperationException("Unable to extract the core audio device string from the device id parameter. Device id: " + deviceId);

                return new CoreAudioWavePlayer(audio, renderDeviceString, bufferDuration);
            }
        }

        [Obsolete("NOT IMPLEMENTED", true)]
        private static IAudioPlayer createCoreAudioPlayer(IAudioFormat audioFormat, int deviceId, uint bufferDuration)
        {
            string renderDeviceString = deviceId.AsRenderDeviceString();

            if (string.IsNullOrEmpty(renderDeviceString))
                throw new InvalidOperationException("Unable to extract the core audio device string from the device id parameter. Device id: " + deviceId);

            return new CoreAudioWavePlayer(audioFormat, renderDeviceString, bufferDuration);
        }

        /// <summary>
        /// Unlike the player path there is no negative-id branch: every id, negative included, is
        /// looked up as a capture device and throws if no string comes back.
        /// </summary>
        private static IAudioRecorder createCoreAudioRecorder(IWritableAudio audio, int deviceId)
        {
            string captureDeviceString = deviceId.AsCaptureDeviceString();

            if (string.IsNullOrEmpty(captureDeviceString))
                throw new InvalidOperationException("Unable to extract the core audio device string from the device id parameter. Device id: " + deviceId);

            return new CoreAudioWaveRecorder(audio, captureDeviceString);
        }
        #endregion
    }

    /// <summary>
    /// Equality compares the four stored fields only; the derived byte rate and block size follow
    /// from them.
    /// </summary>
    public class AudioFormat: IAudioFormat, IEquatable<IAudioFormat>
    {
        public ushort CompressionCode { get; set; }
        public ushort ChannelCount { get; set; }
        public uint SampleFrequency { get; set; }
        public uint AverageByteFrequency
        {
            get
            {
                // Integer math in uint: 48000 Hz, 2 channels and 16 bits give 48000*2*16/8 =
                // 192000 bytes per second.
                return (((SampleFrequency * ChannelCount) * BitsPerSample) / 8);
            }
        }
        public ushort BlockAlign
        {
            get
            {
                 // Bytes per frame across all channels, truncated: 2 channels at 16 bits give 4,
                 // and 1 channel at 24 bits gives 3.
                 return (ushort)(ChannelCount * BitsPerSample / 8);
            }
        }
        public ushort BitsPerSample { get; set; }

        public bool Equals(IAudioFormat other)
        {
            return 
                ReferenceEquals(this, other) ||
                (
                  CompressionCode.Equals(other.CompressionCode) &&
                  ChannelCount.Equals(other.ChannelCount) &&
                  SampleFrequency.Equals(other.SampleFrequency) &&
                  BitsPerSample.Equals(other.BitsPerSample)
                );
        }
    }

    /// <summary>
    /// Conversion helpers for pointers, the winmm format struct, device id lookup, time units and
    /// error codes.
    /// </summary>
    static class Extensions
    {
        private const uint MMSYSERR_NOERROR = 0;
        private const uint DRV_QUERYDEVICEINTERFACE = 0x0811;
        private const uint DRV_QUERYDEVICEINTERFACESIZE = 0x0812;

        /// <summary>
        /// Reinterprets the pointer bits as a signed pointer without changing the address; it needs
        /// unsafe because it goes through a raw pointer.
        /// </summary>
        public static unsafe IntPtr ToIntPtr(this UIntPtr u)
        {
            return new IntPtr(u.ToPointer());
        }

        public static unsafe UIntPtr ToUIntPtr(this IntPtr i)
        {
            return new UIntPtr(i.ToPointer());
        }

        /// <summary>
        /// Turns the handle into its IntPtr form, then into an unsigned pointer-sized value with
        /// the same bits.
        /// </summary>
        public static UIntPtr ToUIntPtr(this GCHandle g)
        {
            return GCHandle.ToIntPtr(g).ToUIntPtr();
        }

        /// <summary>
        /// Copies the format field for field; cbSize 0 states that no extra format bytes follow the
        /// struct.
        /// </summary>
        public static WinmmApi.WAVEFORMATEX ToWAVEFORMATEX(this IAudioFormat audio)
        {
            return new WinmmApi.WAVEFORMATEX
                {
                    wFormatTag = audio.CompressionCode,
                    nChannels = audio.ChannelCount,
                    nSamplesPerSec = audio.SampleFrequency,
                    nAvgBytesPerSec = audio.AverageByteFrequency,
                    nBlockAlign = audio.BlockAlign,
                    wBitsPerSample = audio.BitsPerSample,
                    cbSize = 0
                };
        }

        public static string AsRenderDeviceString(this int deviceId)
        {
            return RetrieveCoreAudioDeviceString(deviceId, EDataFlow.eRender);
        }

        public static string AsCaptureDeviceString(this int deviceId)
        {
            return RetrieveCoreAudioDeviceString(deviceId, EDataFlow.eCapture);
        }

        /// <summary>
        /// Two-step winmm query: first asks the driver for the byte size of the device interface
        /// string, then allocates that many bytes and asks for the string itself. A failed size
        /// query returns null, which the factory methods turn into InvalidOperationException.
        /// </summary>
        private unsafe static string RetrieveCoreAudioDeviceString(int deviceId, EDataFlow dataFlow)
        {
            IntPtr count = IntPtr.Zero;
            IntPtr i = IntPtr.Zero;
            // p points at the local count, so the size query writes the needed byte count straight
            // into it; i stays zero as the second parameter.
            IntPtr p = new IntPtr(&count);

            uint result;

            if (dataFlow == EDataFlow.eRender)
            {
                result = WinmmApi.waveOutMessage(new IntPtr(deviceId), DRV_QUERYDEVICEINTERFACESIZE,
                    p, i);
            }
            else if (dataFlow == EDataFlow.eCapture)
            {
                result = WinmmApi.waveInMessage(new IntPtr(deviceId), DRV_QUERYDEVICEINTERFACESIZE,
                    p, i);
            }
            else
            {
                throw new NotImplementedException();
            }

            if (result != MMSYSERR_NOERROR)
                return null;

            IntPtr ptrString = Marshal.AllocHGlobal(count);

            if (dataFlow == EDataFlow.eRender)
            {
                result = WinmmApi.waveOutMessage(new IntPtr(deviceId), DRV_QUERYDEVICEINTERFACE, ptrString, count);
            }
            else if (dataFlow == EDataFlow.eCapture)
            {
                result = WinmmApi.waveInMessage(new IntPtr(deviceId), DRV_QUERYDEVICEINTERFACE, ptrString, count);
            }
            else
            {
                throw new NotImplementedException();
            }

            // The string is copied into managed memory before the unmanaged buffer is freed, so
            // the return value stays valid.
            string devString = Marshal.PtrToStringUni(ptrString);
            Marshal.FreeHGlobal(ptrString);

            return devString;
        }

        /// <summary>
        /// Converts to 100-nanosecond units, 10000 per millisecond: 20 ms becomes 200000.
        /// </summary>
        public static long MillisecondsTo100ns(this int ms)
        {
            return (ms) * 10000;
        }

        public static long MillisecondsTo100ns(this uint ms)
        {
            return (ms) * 10000u;
        }

        /// <summary>
        /// Every code maps to the same generic text; the numeric value travels separately in
        /// ToEventArgs.
        /// </summary>
        public static string Interpret(this HResult errorCode)
        {
            return "Audio render/capture error";
        }

        /// <summary>
        /// Recoverable defaults to false, and the HResult is cast to int as the event's error code.
        /// </summary>
        public static AudioDeviceErrorEventArgs ToEventArgs(this HResult errorCode, bool recoverable = false)
        {
            return new AudioDeviceErrorEventArgs(recoverable, errorCode.Interpret(), (int)errorCode);
        }
    }

    /// <summary>
    /// Carries a window message id and its two parameters unchanged.
    /// </summary>
    class MessageReceivedEventArgs : EventArgs
    {
        public uint Message { get; private set; }

        public IntPtr WParam { get; private set; }

        public IntPtr LParam { get; private set; }

        public MessageReceivedEventArgs(uint message, IntPtr wParam, IntPtr lParam)
        {
            Message = message;
            WParam = wParam;
            LParam = lParam;
        }
    }



    /// <summary>
    /// Readable source that merges two inputs into one stereo stream; the first constructor
    /// declares it as 48 kHz, 2-channel, 16-bit, and Read(IntPtr, int) is the working read path.
    /// </summary>
    public class TestFile : IReadableAudio
    {
        public IAudioFormat AudioFormat { get; private set; }

        IReadableAudio File1, File2;

        public TestFile(string filename, string filename2)
        {
            AudioFormat = new AudioFormat
                {
                    CompressionCode = 1,
                    ChannelCount = 2,
                    SampleFrequency = 48000,
                    BitsPerSample = 16
                };
            File1 = AudioFactory.CreateReadableAudio(filename);
            File2 = AudioFactory.CreateReadableAudio(filename2);
        }

        public TestFile(IEnumerable<string> fileSet1, IEnumerable<string> fileSet2)
        {
            File1 = AudioFactory.CreateReadableAudio(fileSet1);
            File2 = AudioFactory.CreateReadableAudio(fileSet2);
        }

        /// <summary>
        /// Reads up to size bytes from each input and copies to data as many bytes as the longer
        /// read produced, returning that count.
        /// </summary>
        public int Read(IntPtr data, int size)
        {
            byte[] returnInfo1 = new byte[size];
            int n1 = File1.Read(returnInfo1, 0, size);
            byte[] returnInfo2 = new byte[size];
            int n2 = File2.Read(returnInfo2, 0, size);

            int max = Math.Max(n2, n1);
            byte[] totalInfo = new byte[max];

            // Steps one stereo frame at a time. If max is not a multiple of 4, the trailing partial
            // frame is left as zeros.
            for (int i = 0; i + 3 < totalInfo.Length; i += 4)
            {
                // For each 4-byte frame, bytes i and i+1 of the first input fill the first two
                // bytes and bytes i and i+1 of the second input fill the last two; bytes i+2 and
                // i+3 of both inputs are not used. For example, frame 0 takes bytes 0-1 of each
                // input, and frame 1 takes bytes 4-5.
                int idx = i;
                if (idx < returnInfo1.Length)
                {
                    totalInfo[i] = returnInfo1[idx];
                    totalInfo[i + 1] = returnInfo1[idx + 1];
                }
                if (idx < returnInfo2.Length)
                {
                    totalInfo[i + 2] = returnInfo2[idx];
                    totalInfo[i + 3] = returnInfo2[idx + 1];
                }
            }

            Marshal.Copy(totalInfo, 0, data, totalInfo.Length);

            return totalInfo.Length;
        }

        public void Dispose()
        {
            File1.Dispose();
            File2.Dispose();
        }

        public int Read(byte[] data, int index, int size)
        {
            throw new NotImplementedException();
        }
    }
}
