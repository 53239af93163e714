using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace Evvofen.Audio.Wave.Chunk
{
    [Obsolete("Use StreamingDataChunk instead as this is not fully implemented; development was halted as the vacs needs streaming functionality")]
    class DataChunk : IDisposable, IChunk
    {
        /// <summary>
        /// Holds the data associated with the chunk
        /// </summary>
        private byte[] Data;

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

        /// <summary>
        /// Records the position that reads have occured from in the data chunk
        /// </summary>
        private UInt32 ReadPosition = 0;

        public DataChunk()
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// The 4-byte chunk id is expected to be consumed already; the stream must sit on the
        /// little-endian size field.
        /// </summary>
        public DataChunk(Stream source)
        {
            byte[] x = new byte[4]; // Four bytes to hold the chunk size

            // If fewer than 4 bytes are available the size stays 0 and no data is read.
            if(source.Read(x, 0, 4) == 4)
                Size = BitConverter.ToUInt32(x, 0);

            using (MemoryStream buffer = new MemoryStream())
            {
                byte[] block = new byte[4096];
                long remaining = this.Size;
                int n;
                // Reads in 4096-byte blocks until the stated size is taken or the stream ends, so
                // a truncated file gives a shorter Data than Size.
                while (remaining > 0 && (n = source.Read(block, 0, (int)Math.Min(block.Length, remaining))) > 0)
                {
                    buffer.Write(block, 0, n);
                    remaining -= n;
                }
                Data = buffer.ToArray();
            }
        }

        /// <summary>
        /// Takes a number of bytes from the chunk and copies it to the specified destination
        /// </summary>
        /// <param name="destination">The destination to copy the data to</param>
        /// <param name="size">The size of the destination</param>
        /// <returns>The number of bytes that were read</returns>
        public Int32 Read(IntPtr destination, Int32 size)
        {

            // Clamps to the bytes left, so at the end of the data it copies 0 and returns 0.
            Int32 copySize = (Int32)Math.Min(Data.Length - ReadPosition, size);

            Marshal.Copy(Data, (int) ReadPosition, destination, copySize);

            ReadPosition += (UInt32) copySize;

            return copySize;

        }


        public void CopyTo(Stream destination)
        {
            throw new NotImplementedException();       
        }

          #region IDisposable members

        public void Dispose()
        {
            if (Disposed)
                return;

            Data = null;

            Disposed = true;
        }

        # endregion


    }
}
