// Stand-in for the media part of the SIP/PBX SDK used by 020_EvvofenSIP: handlers pass PCM chunks
// on to the handlers they are connected to. The sound card is a stand-in too: one headset whose
// microphone gives silence and whose speaker drops what it gets; a wave file plays in real time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Ozeki.VoIP;

namespace Ozeki.Media
{
    public abstract class MediaHandler
    {
        private readonly List<MediaHandler> destinations = new List<MediaHandler>();

        internal void Attach(MediaHandler destination) { lock (destinations) destinations.Add(destination); }

        internal void Detach(MediaHandler destination) { lock (destinations) destinations.Remove(destination); }

        protected void Forward(byte[] pcm)
        {
            MediaHandler[] copy;
            lock (destinations) copy = destinations.ToArray();
            foreach (var destination in copy) destination.Receive(pcm);
        }

        internal virtual void Receive(byte[] pcm) { Forward(pcm); }
    }

    public class MediaConnector
    {
        public bool Connect(MediaHandler source, MediaHandler destination)
        {
            if (source == null || destination == null) return false;
            source.Attach(destination);
            return true;
        }

        public bool Disconnect(MediaHandler source, MediaHandler destination)
        {
            if (source == null || destination == null) return false;
            source.Detach(destination);
            return true;
        }
    }

    public class DeviceInfo
    {
        public string ProductName { get; private set; }
        public DeviceInfo(string productName) { ProductName = productName; }
    }

    public abstract class AudioDevice : MediaHandler, IDisposable
    {
        public DeviceInfo DeviceInfo { get; protected set; }
        protected bool Started;

        public virtual void Start() { Started = true; }
        public virtual void Stop() { Started = false; }
        public void Dispose() { Stop(); }
    }

    public class Speaker : AudioDevice
    {
        private static readonly DeviceInfo Headset = new DeviceInfo("Headset Speaker (stand-in)");

        private Speaker(DeviceInfo info) { DeviceInfo = info; }

        public static Speaker GetDefaultDevice() { return new Speaker(Headset); }
        public static List<DeviceInfo> GetDevices() { return new List<DeviceInfo> { Headset }; }
        public static Speaker GetDevice(DeviceInfo info) { return info == null ? null : new Speaker(info); }

        internal override void Receive(byte[] pcm) { }
    }

    public class Microphone : AudioDevice
    {
        private static readonly DeviceInfo Headset = new DeviceInfo("Headset Microphone (stand-in)");
        private Timer timer;

        private Microphone(DeviceInfo info) { DeviceInfo = info; }

        public static Microphone GetDefaultDevice() { return new Microphone(Headset); }
        public static List<DeviceInfo> GetDevices() { return new List<DeviceInfo> { Headset }; }
        public static Microphone GetDevice(DeviceInfo info) { return info == null ? null : new Microphone(info); }

        /// <summary>20 ms of 8 kHz 16-bit silence every 20 ms.</summary>
        public override void Start()
        {
            base.Start();
            if (timer == null) timer = new Timer(_ => Forward(new byte[320]), null, 0, 20);
        }

        public override void Stop()
        {
            base.Stop();
            if (timer != null) { timer.Dispose(); timer = null; }
        }
    }

    /// <summary>
    /// With no body of its own, this passes each chunk from every connected source straight on,
    /// unmixed and one after another. Ozeki's mixer instead combines its inputs into a single
    /// stream.
    /// </summary>
    public class AudioMixerMediaHandler : MediaHandler
    {
    }

    public class PhoneCallAudioSender : MediaHandler
    {
        private IPhoneCall call;

        public void AttachToCall(IPhoneCall call) { this.call = call; }
        public void Detach() { call = null; }

        internal override void Receive(byte[] pcm)
        {
            var current = call;
            if (current != null) current.SendAudio(pcm);
        }
    }

    public class PhoneCallAudioReceiver : MediaHandler
    {
        private IPhoneCall call;

        public void AttachToCall(IPhoneCall call)
        {
            Detach();
            this.call = call;
            call.AudioReceived += audioReceived;
        }

        public void Detach()
        {
            if (call != null) call.AudioReceived -= audioReceived;
            call = null;
        }

        private void audioReceived(object sender, VoIPEventArgs<byte[]> e) { Forward(e.Item); }
    }

    /// <summary>
    /// Plays the samples of a PCM wave file in 20 ms chunks at their own pace. Stopped is raised
    /// once: after the last chunk, or from Stop.
    /// </summary>
    public class WaveStreamPlayback : MediaHandler, IDisposable
    {
        private readonly byte[] samples;
        private readonly int bytesPerSecond;
        private Thread thread;
        private volatile bool stopRequested;
        private int stoppedRaised;

        public event EventHandler Stopped;

        public WaveStreamPlayback(string path)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                reader.ReadBytes(12);
                while (true)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    int size = reader.ReadInt32();
                    if (id == "fmt ")
                    {
                        byte[] fmt = reader.ReadBytes(size);
                        bytesPerSecond = BitConverter.ToInt32(fmt, 8);
                    }
                    else if (id == "data")
                    {
                        samples = reader.ReadBytes(size);
                        break;
                    }
                    else reader.ReadBytes(size + (size & 1));
                }
            }
        }

        public void Start()
        {
            stopRequested = false;
            thread = new Thread(play) { IsBackground = true };
            thread.Start();
        }

        private void play()
        {
            int chunk = Math.Max(2, bytesPerSecond / 50 & ~1);
            for (int offset = 0; offset < samples.Length && !stopRequested; offset += chunk)
            {
                byte[] pcm = new byte[Math.Min(chunk, samples.Length - offset)];
                Buffer.BlockCopy(samples, offset, pcm, 0, pcm.Length);
                Forward(pcm);
                Thread.Sleep(20);
            }
            if (!stopRequested) raiseStopped();
        }

        private void raiseStopped()
        {
            var handler = Stopped;
            if (Interlocked.Exchange(ref stoppedRaised, 1) == 0 && handler != null) handler(this, EventArgs.Empty);
        }

        public void Stop()
        {
            stopRequested = true;
            if (thread != null && thread != Thread.CurrentThread) thread.Join();
            raiseStopped();
        }

        public void Dispose() { Stop(); }
    }
}

namespace Ozeki.Media.Audio { internal static class Namespace { } }
namespace Ozeki.Media.MediaHandlers { internal static class Namespace { } }
namespace Ozeki.Media.Session { internal static class Namespace { } }
