using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using Evvofen.Audio;
using Evvofen.Audio.Wave;

namespace Evvofen.Audio.Wave.Chunk
{
    /// <summary>
    /// A wave file chunk that intelligently streams data as it is needed.
    /// The system reads the wave data from the the stream it is supplied and only when it is required.
    /// When the object is created, the data size of the chunk is read from the source stream, hence throwing an error if it there is not enough data available.
    /// Further, each read from data chunk actual does a read from the source stream, there is no buffer.
    /// All good, except if there are multiple wave chunk files that need to be joined...that lazy pos(sib)ilities not tested! 
    /// </summary>
    class StreamingDataChunk : IDisposable, IChunk
    {
        private Stream Reader;

        private FileStream Writer;

        private string ScratchFile;

        /// <summary>
        /// Contains the end position of the data chunk within the stream.
        /// This means, we can never read from a stream more than this position.
        /// Given then that the possibility of joining wave files is a possibility (and indeed the reason I use a data chunk write all data first before returning it!)
        /// I do not want to read of the end of a wav file.
        /// </summary>
        private Int64 DataEndStreamPosition;

        /// <summary>
        /// Size in bytes of the data chunk
        /// </summary>
        private uint size;

        /// <summary>
        /// Returns the bytes of the chunk Id ("data") as a string of hyphen-separated hexadecimal pairs.
        /// </summary>
        public string Id
        {
            get
            {
                return System.BitConverter.ToString(ChunkId);
            }
        }

        /// <summary>
        /// Returns the size of the data chunk, i.e. the amount of data it has available (excluding the 8-byte header)
        /// </summary>
        public uint Size
        {
            get
            {
                return size;
            }
            private set
            {
                size = value;
            }
        }

        /// <summary>
        /// The byte array containing the ID of the Chunk type, for this it is 'data'
        /// </summary>
        private static byte[] ChunkId = Encoding.ASCII.GetBytes("data");

        /// <summary>
        /// Flags the object as disposed
        /// </summary>
        private bool Disposed = false;

        public StreamingDataChunk()
        {
            ScratchFile = Path.GetTempFileName();
            Writer = File.OpenWrite(ScratchFile);
            Size = 0;
        }

        public StreamingDataChunk(string path)
        {
            ScratchFile = getTempFileName(path);
            Writer = File.OpenWrite(ScratchFile);
            Size = 0;
        }

        /// <summary>
        /// The source must be positioned just after the chunk id; the end position is computed
        /// after reading the size, so it marks the last data byte within the stream.
        /// </summary>
        public StreamingDataChunk(Stream source)
        {
            Reader = source;
            byte[] sizeBuffer = new byte[4]; // Four bytes to hold the chunk size

            if (Reader.Read(sizeBuffer, 0, 4) == 4)
                Size = BitConverter.ToUInt32(sizeBuffer, 0);

            DataEndStreamPosition = source.Position + Size;
        }


        /// <summary>
        /// Takes a number of bytes from the chunk and copies it to the specified destination
        /// </summary>
        /// <param name="destination">The destination to copy the data to</param>
        /// <param name="index">The position in the destination to start copying to</param>
        /// <param name="size">The number of bytes requested</param>
        /// <returns>The number of bytes that were read</returns>
        public int Read(byte [] destination, int index, int size)
        {
            // Never reads past the end of this chunk, so data from a following chunk or a joined
            // file is not returned. At the end this asks for 0 bytes.
            int readSize = (int)Math.Min(DataEndStreamPosition - Reader.Position, size);

            return Reader.Read(destination, index, readSize);
        }


        public void Write(byte[] source)
        {
            Write(source, 0, source.Length);
        }

        public void Write(byte[] source, int index, int size)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (index < 0 || size < 0)
            {
                throw new ArgumentException("index or size must be +ve numbers (or zero)");
            }

            Debug.Assert(index + size <= source.Length, "Source array does not contain enough data and will result in index out of bounds exception");
            Debug.Assert(Writer.CanWrite, "Write stream cannot write!");

            if (Writer.CanWrite)
            {
                // Size grows only when the write is attempted, so it matches the bytes sent to the
                // scratch file.
                Size += (uint)size;
                Writer.Write(source, index, size);
            }

        }



        /// <summary>
        /// Closes the scratch writer before reopening the file for reading; after this no further
        /// Write works.
        /// </summary>
        public void CopyTo(Stream destination)
        {
            if (Disposed)
                return;

            if (Writer != null)
                Writer.Close();

            // Writes the chunk header, the id then the little-endian size, followed by the raw
            // scratch data.
            destination.Write(ChunkId, 0, 4);
            destination.Write(BitConverter.GetBytes(this.Size), 0, 4);

            if (Writer == null)
            {
                byte[] buffer = new byte[4096];
                int read;
                while ((read = Read(buffer, 0, buffer.Length)) > 0)
                    destination.Write(buffer, 0, read);
                return;
            }

            using (FileStream input = File.OpenRead(ScratchFile))
            {
                input.CopyTo(destination, 4096);
            }

        }

        #region IDisposable members

        public void Dispose()
        {
            if (Disposed)
                return;


            // A writing chunk owns its scratch file and deletes it; a reading chunk only drops its
            // reference and leaves the supplied stream open for its owner.
            if (Writer != null)
            {
                Writer.Close();
                Writer.Dispose();
                Writer = null;
                if (File.Exists(ScratchFile))
                    File.Delete(ScratchFile);
                ScratchFile = null;
            }
            else
            {
                Reader = null;
            }


            Disposed = true;
        }

        private String getTempFileName(string path)
        {
            string tmp = null;

            // A trailing backslash is trimmed before normalising the directory path.
            string normalizedPath = Path.GetFullPath(path.TrimEnd(new char[] { '\\' }));

            string random = Path.GetRandomFileName();

            if (normalizedPath != null)
            {
                tmp = Path.Combine(normalizedPath, random);

                // The empty file is created at once so the name is reserved before the writer
                // opens it.
                using (var fs = new FileInfo(tmp).Create())
                {

                }
            }

            return tmp;
        }

        # endregion
    }
}
