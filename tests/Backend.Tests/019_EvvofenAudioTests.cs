/*
 * Tests the audio library end to end. WAV files are written through a writable audio object and
 * read back, either one at a time or as a collection. The two mixers split and merge channels. A
 * player and a recorder run against a native sound-device library that is compiled on demand.
 * WinmmStandIn.Ensure must run before any test that starts the player or recorder. WriteWave is
 * the shared helper that creates the 16-bit input files. Each EvvofenAudioTests instance owns a
 * fresh temporary directory, and Dispose deletes it recursively.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Evvofen.Audio;
using Evvofen.Audio.Wave;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Builds the sound device stand-in (stubs/winmm) beside the test assemblies, where
    /// Evvofen.Audio.dll.config points Mono for winmm, user32 and kernel32.
    /// </summary>
    public static class WinmmStandIn
    {
        /// <summary>
        /// Serializes Ensure across test classes that may run in parallel, so two callers never
        /// compile into the same output file at once.
        /// </summary>
        private static readonly object Gate = new object();

        public static void Ensure()
        {
            lock (Gate)
            {
                // Mono looks beside the (possibly shadow-copied) assembly that makes the call.
                string target = Path.Combine(Path.GetDirectoryName(typeof(AudioFactory).Assembly.Location), "libwinmm.so");
                // Once the library exists beside the assembly, later calls return at once; a file
                // left from an earlier run is reused, not rebuilt.
                if (File.Exists(target)) return;
                // Walks up one parent per step until a directory holding stubs/winmm is found;
                // TrimEnd('/') makes GetDirectoryName actually step up, e.g. "/repo/tests/bin/"
                // becomes "/repo/tests/bin" and then "/repo/tests".
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(dir, "stubs", "winmm"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                // Compiles winmm.c into a shared library at the target path and links pthread; the
                // paths are quoted so directories with spaces still work.
                var gcc = Process.Start(new ProcessStartInfo("gcc", $"-shared -fPIC -o \"{target}\" \"{Path.Combine(dir, "stubs", "winmm", "winmm.c")}\" -lpthread") { UseShellExecute = false });
                gcc.WaitForExit();
                // A failed compile fails the calling test right here, while the lock is still
                // held.
                Assert.Equal(0, gcc.ExitCode);
            }
        }

        /// <summary>
        /// Writes the given samples as 16-bit PCM with the given channel count and rate, in one
        /// Write call, then saves and disposes the audio object. The caller interleaves channels
        /// itself, e.g. stereo as L0, R0, L1, R1. Returning path lets callers nest the call.
        /// </summary>
        public static string WriteWave(string path, ushort channels, uint rate, short[] samples)
        {
            var audio = AudioFactory.CreateWritableAudio(1, channels, rate, 16);
            // Two bytes per 16-bit sample: six samples give a 12-byte buffer, copied in machine
            // byte order.
            byte[] bytes = new byte[samples.Length * 2];
            Buffer.BlockCopy(samples, 0, bytes, 0, bytes.Length);
            Assert.True(audio.Write(bytes, 0, bytes.Length));
            audio.SaveAs(path);
            audio.Dispose();
            return path;
        }
    }

    public class EvvofenAudioTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own directory under
        /// the temp path.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvofen-audio-" + Guid.NewGuid().ToString("N"));

        public EvvofenAudioTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Issues a single Read of up to size bytes and trims the buffer to the count returned;
        /// callers pass a size larger than the data they expect.
        /// </summary>
        private static byte[] ReadAll(IReadableAudio audio, int size)
        {
            byte[] data = new byte[size];
            int n = audio.Read(data, 0, size);
            return data.Take(n).ToArray();
        }

        [Fact]
        public void WrittenWaveFileReadsBackWithItsFormatAndSamples()
        {
            string file = WinmmStandIn.WriteWave(Path.Combine(dir, "a.wav"), 2, 8000, new short[] { 1, -1, 300, -300, 32767, -32768 });

            byte[] raw = File.ReadAllBytes(file);
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(raw, 0, 4));
            // The RIFF size field at offset 4 counts every byte after the 4-byte tag and the field
            // itself, hence file length minus 8.
            Assert.Equal((uint)raw.Length - 8, BitConverter.ToUInt32(raw, 4));

            using (var audio = AudioFactory.CreateReadableAudio(file))
            {
                Assert.Equal(2, audio.AudioFormat.ChannelCount);
                Assert.Equal(8000u, audio.AudioFormat.SampleFrequency);
                // Derived byte rate: 8000 frames/s × 2 channels × 2 bytes = 32000.
                Assert.Equal(32000u, audio.AudioFormat.AverageByteFrequency);
                byte[] data = ReadAll(audio, 100);
                short[] samples = new short[data.Length / 2];
                Buffer.BlockCopy(data, 0, samples, 0, data.Length);
                // The extremes 32767 and -32768 must survive the round trip unchanged and in
                // order.
                Assert.Equal(new short[] { 1, -1, 300, -300, 32767, -32768 }, samples);
            }

            // a compressed format (IMA ADPCM) keeps the byte rate and block align its file states
            string adpcm = Path.Combine(dir, "adpcm.wav");
            using (var w = new BinaryWriter(File.Create(adpcm)))
            {
                // Handwritten header with zero RIFF and data sizes. The fmt chunk is 20 bytes: the
                // usual 16, plus a 2-byte extra-size field set to 2, plus one extra 16-bit value.
                w.Write(System.Text.Encoding.ASCII.GetBytes("RIFF\0\0\0\0WAVEfmt "));
                w.Write(20); w.Write((short)0x11); w.Write((short)1); w.Write(8000); w.Write(4055); w.Write((short)256); w.Write((short)4); w.Write((short)2); w.Write((short)505);
                w.Write(System.Text.Encoding.ASCII.GetBytes("data")); w.Write(0);
            }
            using (var audio = AudioFactory.CreateReadableAudio(adpcm))
            {
                // Recomputing these values from rate, channels and bits would give 8000 × 1 × 4 /
                // 8 = 4000 and a block align of 0, so these asserts show the file's own values are
                // kept.
                Assert.Equal(4055u, audio.AudioFormat.AverageByteFrequency);
                Assert.Equal(256, audio.AudioFormat.BlockAlign);
            }
        }

        [Fact]
        public void FileCollectionReadsFilesAsOneStream()
        {
            string a = WinmmStandIn.WriteWave(Path.Combine(dir, "a.wav"), 1, 8000, new short[] { 1, 2, 3 });
            string b = WinmmStandIn.WriteWave(Path.Combine(dir, "b.wav"), 1, 8000, new short[] { 4, 5 });

            // Passing several paths yields one readable whose samples run on from file to file
            // with no gap: 1, 2, 3 followed by 4, 5.
            using (var audio = AudioFactory.CreateReadableAudio(new[] { a, b }))
            {
                byte[] data = ReadAll(audio, 100);
                short[] samples = new short[data.Length / 2];
                Buffer.BlockCopy(data, 0, samples, 0, data.Length);
                Assert.Equal(new short[] { 1, 2, 3, 4, 5 }, samples);
                // Once the last file is drained, Read returns 0.
                Assert.Equal(0, audio.Read(new byte[4], 0, 4));
            }
        }

        [Fact]
        public void MixerPutsTwoMonoSourcesOnLeftAndRight()
        {
            string left = WinmmStandIn.WriteWave(Path.Combine(dir, "l.wav"), 1, 8000, new short[] { 10, 11 });
            string right = WinmmStandIn.WriteWave(Path.Combine(dir, "r.wav"), 1, 8000, new short[] { 20, 21 });
            // Needs two signals; the mixer's callback receives the channel and the source that ran
            // out.
            var drained = new CountdownEvent(2);
            // Stereo 16-bit output. The frame order below shows channel 1 is left and channel 2 is
            // right.
            var mixer = new ReadableAudioMixer(AudioFactory.CreateAudioFormat(1, 2, 8000, 16), (ch, src) => drained.Signal());

            Assert.True(mixer.AttachSource(1, AudioFactory.CreateReadableAudio(left)));
            Assert.True(mixer.CanAttach(2));
            Assert.True(mixer.AttachSource(2, AudioFactory.CreateReadableAudio(right)));
            // A channel takes one source: once 2 is attached, CanAttach is false and a second
            // AttachSource returns false.
            Assert.False(mixer.CanAttach(2));
            Assert.False(mixer.AttachSource(2, AudioFactory.CreateReadableAudio(right)));

            // 8 bytes of unmanaged memory, which is two stereo frames of two 16-bit samples.
            IntPtr buffer = Marshal.AllocHGlobal(8);
            Assert.Equal(8, mixer.Read(buffer, 8));
            short[] frames = new short[4];
            Marshal.Copy(buffer, frames, 0, 4);
            // Each mono source lands in its own channel, frame by frame: 10 and 20 make the first
            // frame, 11 and 21 the second.
            Assert.Equal(new short[] { 10, 20, 11, 21 }, frames);

            // This second read finds both two-sample sources exhausted; Wait gives both drain
            // callbacks up to 5 s.
            mixer.Read(buffer, 8);
            Assert.True(drained.Wait(5000));
            Marshal.FreeHGlobal(buffer);
        }

        [Fact]
        public void WritableMixerSplitsStereoIntoChannelSinks()
        {
            // Works the other way round: each interleaved stereo write is split into per-channel
            // mono sinks.
            var mixer = new WritableAudioMixer(AudioFactory.CreateAudioFormat(1, 2, 8000, 16));
            var left = AudioFactory.CreateWritableAudio(1, 1, 8000, 16);
            var right = AudioFactory.CreateWritableAudio(1, 1, 8000, 16);
            Assert.True(mixer.AttachAudioSink(1, left));
            Assert.True(mixer.AttachAudioSink(2, right));
            Assert.False(mixer.CanAttachAudioSink(2));

            byte[] stereo = new byte[8];
            Buffer.BlockCopy(new short[] { 10, 20, 11, 21 }, 0, stereo, 0, 8);
            mixer.Write(stereo, 0, 8);
            // The first write reached both sinks; after sink 2 is removed the next write reaches
            // only the left one, so left holds 4 samples and right 2.
            Assert.True(mixer.RemoveAudioSink(2));
            mixer.Write(stereo, 0, 8);

            left.SaveAs(Path.Combine(dir, "l.wav"));
            right.SaveAs(Path.Combine(dir, "r.wav"));
            // Expected bytes assume little-endian 16-bit samples: 10 is stored as 10, 0.
            Assert.Equal(new byte[] { 10, 0, 11, 0, 10, 0, 11, 0 }, ReadAll(AudioFactory.CreateReadableAudio(Path.Combine(dir, "l.wav")), 100));
            Assert.Equal(new byte[] { 20, 0, 21, 0 }, ReadAll(AudioFactory.CreateReadableAudio(Path.Combine(dir, "r.wav")), 100));
        }

        [Fact]
        public void PlayerPlaysAFileToTheEndInRealTime()
        {
            WinmmStandIn.Ensure();
            // 0.5 s of 8 kHz mono 16-bit audio, played in 0.1 s buffers
            string file = WinmmStandIn.WriteWave(Path.Combine(dir, "p.wav"), 1, 8000, new short[4000]);
            var completed = new ManualResetEventSlim();
            var watch = Stopwatch.StartNew();
            // The file's 8000 bytes make five 1600-byte buffers, with three passed to
            // CreatePlayer.
            using (var player = AudioFactory.CreatePlayer(AudioFactory.CreateReadableAudio(file), 0, 1600, 3))
            {
                player.Completed += (s, e) => completed.Set();
                Assert.True(player.Play());
                // A second Play while playback is already running returns false.
                Assert.False(player.Play());
                Assert.True(completed.Wait(10000));
            }
            // The 450 ms floor, just under the 0.5 s of audio, checks real-time pacing; the upper
            // bound only guards against hangs.
            Assert.InRange(watch.ElapsedMilliseconds, 450, 5000);
        }

        [Fact]
        public void StopEndsPlaybackEarlyAndRaisesStopped()
        {
            WinmmStandIn.Ensure();
            // 80000 samples at 8 kHz is 10 s of audio, far longer than the test lets it run.
            string file = WinmmStandIn.WriteWave(Path.Combine(dir, "long.wav"), 1, 8000, new short[80000]);
            bool completed = false, stopped = false;
            var watch = Stopwatch.StartNew();
            using (var player = AudioFactory.CreatePlayer(AudioFactory.CreateReadableAudio(file), 0, 1600, 3))
            {
                player.Completed += (s, e) => completed = true;
                player.Stopped += (s, e) => stopped = true;
                player.Play();
                Thread.Sleep(300);
                // Stopping after about 0.3 s must return true and raise Stopped but not Completed,
                // well within the 3 s bound checked below.
                Assert.True(player.Stop());
            }
            Assert.True(stopped);
            Assert.False(completed);
            Assert.InRange(watch.ElapsedMilliseconds, 0, 3000);
        }

        [Fact]
        public void RecorderRecordsFromTheDeviceIntoAWaveFile()
        {
            WinmmStandIn.Ensure();
            var audio = AudioFactory.CreateWritableAudio(1, 1, 8000, 16, dir);
            // 800-byte buffers hold 400 samples, 50 ms at 8 kHz mono 16-bit; four are passed in.
            using (var recorder = AudioFactory.CreateRecorder(audio, 0, 800, 4))
            {
                Assert.True(recorder.Record());
                Thread.Sleep(600);
                Assert.True(recorder.Stop());
            }
            string file = Path.Combine(dir, "rec.wav");
            audio.SaveAs(file);
            audio.Dispose();

            using (var recorded = AudioFactory.CreateReadableAudio(file))
            {
                // 0.6 s at 16000 bytes/s: four or more whole 800-byte buffers of silence
                byte[] data = ReadAll(recorded, 100000);
                // The upper bound of 16000 bytes is one full second of data.
                Assert.InRange(data.Length, 3200, 16000);
                Assert.All(data, b => Assert.Equal(0, b));
            }
        }
    }
}
