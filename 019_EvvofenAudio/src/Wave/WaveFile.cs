/*
 * Represents a wave file in one of two modes: built for writing from format parameters, with
 * samples streamed into a data chunk held in memory or under a temp path, or opened from disk for
 * reading, where the constructor walks the RIFF chunks to find the fmt and data chunks.
 * AudioFormat is the parsed or constructed fmt chunk. SaveAs writes the RIFF header followed by
 * both chunks, and Dispose releases the data chunk and any open reading stream.
 */
using System;
using System.IO;
using Evvofen.Audio.Wave.Chunk;
using System.Text;
using System.Diagnostics;

namespace Evvofen.Audio.Wave {

    internal class WaveFile : IWritableAudio, IReadableAudio {

        private Stream ReadingStream;
        private FmtChunk FormatChunk;
        private StreamingDataChunk DataChunk;

        private Boolean Disposed = false;

        public WaveFile(UInt16 format, UInt16 channelCount, UInt32 sampleFrequency, UInt16 bitsPerSample) {
            FormatChunk = new FmtChunk(format, channelCount, sampleFrequency, bitsPerSample);
            DataChunk = new StreamingDataChunk();
        }

        public WaveFile(UInt16 format, UInt16 channelCount, UInt32 sampleFrequency, UInt16 bitsPerSample, String tempPath) {
            FormatChunk = new FmtChunk(format, channelCount, sampleFrequency, bitsPerSample);
            DataChunk = new StreamingDataChunk(tempPath);
        }

        public WaveFile(String filename) {
            this.ReadingStream = File.OpenRead(filename);
            //  Skip the RIFF chunk
            this.ReadingStream.Position += 12;

            // The scan stops as soon as a data chunk is found, so chunks after it are never read;
            // a fmt chunk placed after data therefore leaves FormatChunk null and triggers the
            // exception below.
            while (this.ReadingStream.Position < this.ReadingStream.Length && DataChunk == null) {
                var chunkIdBytes = new Byte[4];
                this.ReadingStream.Read(chunkIdBytes, 0, 4);

                switch(Encoding.ASCII.GetString(chunkIdBytes)) {
                    case "fmt ":
                        if (FormatChunk != null)
                            throw new InvalidDataException(String.Format("{0} contains multiple fmt chunks", filename));

                        FormatChunk = new FmtChunk(this.ReadingStream);
                        break;
                    case "data":
                        DataChunk = new StreamingDataChunk(this.ReadingStream);
                        break;
                    default:
                        //  Skip the chunk entirely, because to this program it will be garbage
                        var chunkSizeBytes = new Byte[4];
                        this.ReadingStream.Read(chunkSizeBytes, 0, 4);
                        this.ReadingStream.Position += BitConverter.ToUInt32(chunkSizeBytes, 0);
                        break;
                }

                // RIFF chunks are padded to an even length, so an odd position means a pad byte
                // follows the chunk just handled.
                if (this.ReadingStream.Position % 2 == 1)
                    this.ReadingStream.Position += 1;
            }

            if (FormatChunk == null)
                throw new InvalidDataException("Format chunk must preceed the data chunk");
        }

        public IAudioFormat AudioFormat {
            get { return FormatChunk; }
        }

        public Boolean Write(IntPtr source, Int32 size) {
            // Writes after Dispose report false instead of touching the released data chunk.
            if (this.Disposed)
                return false;

            var dataBlock = new Byte[size];
            System.Runtime.InteropServices.Marshal.Copy(source, dataBlock, 0, size);

            return this.Write(dataBlock, 0, dataBlock.Length);
        }

        public Boolean Write(Byte[] source, Int32 index, Int32 size) {
            if (this.Disposed) {
                return false;
            }

            Debug.Assert(this.DataChunk != null, "All chunks are initialized in the ctor");

            DataChunk.Write(source, index, size);
            return true;
        }

        public Int32 Read(IntPtr data, Int32 size) {
            var dataBlock = new Byte[size];

            int bytesRead = DataChunk.Read(dataBlock, 0, size);
            // All size bytes are copied even on a short read, so the tail past bytesRead arrives
            // as zeros from the fresh buffer.
            if (bytesRead > 0)
                System.Runtime.InteropServices.Marshal.Copy(dataBlock, 0, data, size);

            return bytesRead;
        }

        public Int32 Read(Byte[] data, Int32 index, Int32 size) {
            int bytesRead = DataChunk.Read(data, index, size);

            return bytesRead;
        }

        public void SaveAs(String filename) {
            if (this.Disposed) return;

            using (var stream = File.Open(filename, FileMode.Create)) {
                // BitConverter writes the size in the machine's byte order, which is little-endian
                // on common platforms, as RIFF expects.
                uint responsibleSize = 4 + this.FormatChunk.Size + this.DataChunk.Size + 16;
                stream.Write(Encoding.ASCII.GetBytes("RIFF"), 0, 4);
                stream.Write(BitConverter.GetBytes(responsibleSize), 0, 4);
                stream.Write(Encoding.ASCII.GetBytes("WAVE"), 0, 4);
                FormatChunk.CopyTo(stream);
                DataChunk.CopyTo(stream);
            }
        }

        public void Dispose() {
            // The Disposed flag makes repeated calls harmless, which matters because
            // ReadableWaveFileCollection disposes every file in its list, including ones it
            // already disposed while reading.
            if (this.Disposed) return;

            FormatChunk = null;

            DataChunk.Dispose();
            DataChunk = null;

            if (this.ReadingStream != null) {
                this.ReadingStream.Close();
                this.ReadingStream.Dispose();
                this.ReadingStream = null;
            }

            this.Disposed = true;
        }

    }

}
