using System;

namespace Evvofen.Audio.Wave {
    /// <summary>
    /// Splits one interleaved multi-channel stream into one sink per channel: the counterpart of
    /// ReadableAudioMixer. Sinks are attached and removed by 1-based channel number.
    /// </summary>
    public class WritableAudioMixer : IWritableAudio {

        private readonly IWritableAudio[] AudioSinks;

        public IAudioFormat AudioFormat { get; private set; }

        public WritableAudioMixer(IAudioFormat format) {
            if (format.ChannelCount < 2) {
                throw new InvalidOperationException("Do not use this object to split a mono channel audio stream.");
            }

            AudioFormat = format;
            AudioSinks = new IWritableAudio[format.ChannelCount];
        }

        public Boolean Write(IntPtr source, Int32 size) {
            var dataBlock = new Byte[size];
            System.Runtime.InteropServices.Marshal.Copy(source, dataBlock, 0, size);

            return Write(dataBlock, 0, size);
        }

        /// <summary>
        /// Channel i's sample of every frame goes to the first sample slot of a frame of sink i; a
        /// sink with more channels gets silence in its other slots.
        /// </summary>
        public Boolean Write(Byte[] source, Int32 index, Int32 size) {
            int blockAlign = AudioFormat.BlockAlign;
            int bytesPerChannel = AudioFormat.BitsPerSample / 8;
            int frames = size / blockAlign;

            lock (AudioSinks) {
                for (int i = 0; i < AudioSinks.Length; ++i) {
                    var sink = AudioSinks[i];
                    if (sink == null) continue;

                    int sinkBlockAlign = sink.AudioFormat.BlockAlign;
                    byte[] workingBlock = new byte[frames * sinkBlockAlign];
                    for (int frame = 0; frame < frames; ++frame) {
                        Buffer.BlockCopy(source, index + frame * blockAlign + i * bytesPerChannel, workingBlock, frame * sinkBlockAlign, bytesPerChannel);
                    }

                    sink.Write(workingBlock, 0, workingBlock.Length);
                }
            }

            return true;
        }

        public void SaveAs(String filename) {
            throw new NotSupportedException("Save the channel sinks instead");
        }

        public void Dispose() {

        }

        //  Returns true if there's no audio sink attached to the passed in channel
        public Boolean CanAttachAudioSink(Int32 channel) {
            return AudioSinks[channel - 1] == null;
        }

        public Boolean AttachAudioSink(Int32 channel, IWritableAudio sink) {
            if (channel < 1 || channel > AudioSinks.Length) {
                throw new ArgumentException("1 <= channel number <= total supported channels by the audio capture device");
            }

            lock (AudioSinks) {
                if (AudioSinks[channel - 1] == null) {
                    AudioSinks[channel - 1] = sink;
                    return true;
                }
            }

            return false;
        }

        public Boolean RemoveAudioSink(Int32 channel) {
            if (channel < 1 || channel > AudioSinks.Length) {
                throw new ArgumentException("1 <= channel number <= total supported channels by the audio capture device");
            }

            lock (AudioSinks) {
                if (AudioSinks[channel - 1] != null) {
                    AudioSinks[channel - 1] = null;
                    return true;
                }
            }

            return false;
        }
    }
}
