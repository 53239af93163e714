using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Evvofen.Audio.Wave {
    /// <summary>
    /// Interleaves one source per output channel slot; sources are attached and removed by 1-based
    /// channel number and read under a lock on the source array.
    /// </summary>
    public class ReadableAudioMixer : IReadableAudio {

        private readonly IReadableAudio[] AudioSources;
        private readonly AudioSourceDrainedCallback NotificationCallback;

        private IAudioFormat _AudioFormat;
        public IAudioFormat AudioFormat {
            get { return _AudioFormat; }
            private set { _AudioFormat = value; }
        }

        public ReadableAudioMixer(IAudioFormat format, AudioSourceDrainedCallback notificationCallback) {
            // Mono output is rejected, since there would be only one slot to mix into.
            if (format.ChannelCount < 2) {
                throw new InvalidOperationException("Do not use this object to drive a mono channel audio stream. Use this for combining multiple mono, or mone & stereo, or all stereo audio streams.");
            }

            this.AudioFormat = format;
            // There is one slot per output channel, so at most ChannelCount sources can be
            // attached at once.
            AudioSources = new IReadableAudio[AudioFormat.ChannelCount];
            NotificationCallback = notificationCallback;
        }

        //  A multi channel audio device will make the following call for reading data. All IReadableAudio sources
        //  need to be added from one thread and read from another, hence we will lock the AudioSources
        //  collection in an internal fashion so all locking is performed within this object.
        public Int32 Read(IntPtr data, Int32 size) {

            byte[] dataBlock = new byte[size];

            int totalBytesRead = 0;
            lock (AudioSources) {
                for (int i = 0; i < AudioSources.Length; ++i) {
                    var audioSource = AudioSources[i];
                    if (audioSource == null) continue;

                    //  The source might need to mix a stereo audio (2 channel) into us or a mono audio (1 channel)
                    //  so we need to declare a buffer thats enough to hold the size data of 1 or 2 channels
                    //  simultaneously. Note that this guarantees us block alignment, and no reads will ever
                    //  return us 1.5 audio blocks.
                    int dataLength = (int)((audioSource.AudioFormat.ChannelCount * 1.0 / AudioFormat.ChannelCount) * size);
                    byte[] workingBlock = new byte[dataLength];
                    int bytesRead = audioSource.Read(workingBlock, 0, dataLength);
                    Debug.Assert(bytesRead <= dataLength, "Bytes read cannot be larger than the size of the data array");

                    if (bytesRead <= 0) {
                        //  So thats not good, maybe we're done here. Let's tell this readable audio source
                        //  to cease their programmed existence. In DotNet, anything running on a threadpool
                        //  thread wings its way to God Bliss by default, so we don't need to worry about the
                        //  cleanup.
                        ThreadPool.QueueUserWorkItem((object index) => {
                            if (NotificationCallback != null) {
                                // The callback receives a 1-based channel number, matching
                                // AttachSource and RemoveSource, plus the source at that index
                                // when the work item runs.
                                NotificationCallback((int)index + 1, AudioSources[(int)index]);
                            }
                        }, i);
                    } else {
                        //  Go to the corresponding block of our destination buffer and stick it in there. In
                        //  case of a mono source, the algorithm may not be obvious, but well this is what
                        //  a hardware spec needs to have :)
                        int blockAlign = AudioFormat.BlockAlign;
                        int bytesPerChannel = AudioFormat.BitsPerSample / 8;

                        int dataIndex, sourceIndex, length;
                        // Source channel i lands at byte offset i times bytesPerChannel inside
                        // each output frame, so channel 0 fills the first sample slot of every
                        // frame and channel 1 the next.
                        for (dataIndex = (i * bytesPerChannel), sourceIndex = 0;
                                    dataIndex < dataBlock.Length ||
                                    sourceIndex < workingBlock.Length;
                                        sourceIndex += audioSource.AudioFormat.BlockAlign, dataIndex += blockAlign) {
                            // Only one channel's worth of bytes is copied per frame, so a stereo
                            // source contributes only its first channel at this slot.
                            for (length = 0; length < bytesPerChannel; ++length) {
                                dataBlock[dataIndex + length] = workingBlock[sourceIndex + length];
                            }
                        }

                        totalBytesRead = Math.Max(totalBytesRead, workingBlock.Length);
                    }
                }
            }

            // When no source produced data the buffer is left untouched, yet the full size is
            // still reported so the device keeps pulling.
            if (totalBytesRead == 0) {
                return size;
            } else {
                System.Runtime.InteropServices.Marshal.Copy(dataBlock, 0, data, size);
            }

            return size;
        }

        public Int32 Read(Byte[] data, Int32 index, Int32 size) {
            throw new NotImplementedException();
        }

        public void Dispose() {

        }

        //  Returns true if there's no audio source attached to the passed in channel
        public Boolean CanAttach(Int32 channel) {
            return AudioSources[channel - 1] == null;
        }

        /// <summary>
        /// Returns false when the channel is already occupied; a source is never replaced by this
        /// call.
        /// </summary>
        public Boolean AttachSource(Int32 channel, IReadableAudio readableSource) {
            if (channel < 1 || channel > AudioSources.Length) {
                throw new ArgumentException("1 <= channel number <= total supported channels by the audio rendering device");
            }

            //  The source count over here should be <= total supported channels
            Debug.Assert(readableSource.AudioFormat.BitsPerSample == AudioFormat.BitsPerSample, "Bits per sample must be equal");
            Debug.Assert(readableSource.AudioFormat.SampleFrequency == AudioFormat.SampleFrequency, "Sample frequency must be equal");
            Debug.Assert(readableSource.AudioFormat.CompressionCode == AudioFormat.CompressionCode, "Compression code must be equal");

            // Attach and remove take the same lock as Read, so a slot never changes in the middle
            // of a mix pass.
            lock (AudioSources) {
                if (AudioSources[channel - 1] == null) {
                    AudioSources[channel - 1] = readableSource;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false when the channel was already empty.
        /// </summary>
        public Boolean RemoveSource(Int32 channel) {
            if (channel < 1 || channel > AudioSources.Length) {
                throw new ArgumentException("1 <= channel number <= total supported channels by the audio rendering device");
            }

            lock (AudioSources) {
                if (AudioSources[channel - 1] != null) {
                    AudioSources[channel - 1] = null;
                    return true;
                }
            }

            return false;
        }

    }
}
