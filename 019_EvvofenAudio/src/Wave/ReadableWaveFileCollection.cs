/*
 * Plays a list of wave files back to back as one readable stream. Each file is opened in the
 * constructor, and the stream's format is either copied from one of the files or built from
 * explicit parameters. A read drains the current file; when it comes up short and another file
 * remains, the finished file is disposed, the index advances and the rest of the request is filled
 * from the next file.
 */
using System;
using System.Collections.Generic;

namespace Evvofen.Audio.Wave {

    internal class ReadableWaveFileCollection : IReadableAudio {

        List<WaveFile> Files;
        private int CurrentFileIndex = 0;

        private IAudioFormat _AudioFormat;
        public IAudioFormat AudioFormat {
            get { return _AudioFormat; }
            private set { _AudioFormat = value; }
        }

        private Boolean Disposed = false;

        public ReadableWaveFileCollection(IEnumerable<String> filenames) : this(filenames, 0) { }

        public ReadableWaveFileCollection(IEnumerable<String> filenames, int useFormatOfFileIndex) {
            Files = new List<WaveFile>();
            foreach (var filename in filenames)
                Files.Add(new WaveFile(filename));

            // Files[useFormatOfFileIndex] throws if the index is outside the list, including when
            // no filenames are given.
            WaveFile referenceFile = Files[useFormatOfFileIndex];
            AudioFormat = referenceFile.AudioFormat;
        }

        public ReadableWaveFileCollection(IEnumerable<String> filenames, UInt16 format, UInt16 channelCount, UInt32 sampleFrequency, UInt16 bitsPerSample) {
            Files = new List<WaveFile>();
            foreach (var filename in filenames) {
                Files.Add(new WaveFile(filename));
            }

            AudioFormat = new AudioFormat() {
                CompressionCode = format,
                ChannelCount = channelCount,
                SampleFrequency = sampleFrequency,
                BitsPerSample = bitsPerSample
            };
        }

        //  We drain files one by one, because if present we will always chew off 
        //  a full file; for the wave files written out by this library, this means we 
        //  read out everything from the write
        public Int32 Read(IntPtr data, Int32 size) {
            if (CurrentFileIndex >= Files.Count) return 0;

            int bytesRead = Files[CurrentFileIndex].Read(data, size);
            // Example: a 4096-byte request gets 1000 bytes from the current file, so that file is
            // disposed and the recursive call asks the next file for 3096 bytes at data + 1000. A
            // short read from the last file still advances the index past the end, so the next
            // call returns 0.
            if (bytesRead < size && ++CurrentFileIndex < Files.Count) {
                Files[CurrentFileIndex - 1].Dispose();
                data = data + bytesRead;
                size -= bytesRead;
                bytesRead += Read(data, size);
            }

            return bytesRead;
        }

        public Int32 Read(Byte[] data, Int32 index, Int32 size) {
            if (CurrentFileIndex >= Files.Count) return 0;

            int bytesRead = Files[CurrentFileIndex].Read(data, index, size);
            if (bytesRead < size && ++CurrentFileIndex < Files.Count) {
                Files[CurrentFileIndex - 1].Dispose();
                index += bytesRead;
                size -= bytesRead;
                bytesRead += Read(data, index, size);
            }

            return bytesRead;
        }

        public void Dispose() {
            if (Disposed) return;

            Files.ForEach((WaveFile F) => F.Dispose());
            Files.Clear();
            Files = null;

            Disposed = true;
        }

    }

}
