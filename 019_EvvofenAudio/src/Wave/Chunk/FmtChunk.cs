using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Evvofen.Audio.Wave.Chunk
{
  // contains fmt chunk
  internal class FmtChunk : IChunk, IAudioFormat, IEquatable<IAudioFormat>
  {
    /// <summary>
    /// Size of the fixed PCM fields: 2+2+4+4+2+2 bytes.
    /// </summary>
    private const uint SizeOfFmtChunck = 16;

    private static byte[] ChunkId = Encoding.ASCII.GetBytes("fmt ");

    private IAudioFormat AudioFormat;

    public string Id
    {
      get
      {
        // This gives the hyphenated hex of the id bytes, not the text itself.
        return BitConverter.ToString(ChunkId);
      }
    }

    private uint ax;
    public uint Size
    {
      get => this.ax;
      private set => this.ax = value;
    }

    // all these are about fmt chunk

    public ushort CompressionCode => this.AudioFormat.CompressionCode;

    public ushort ChannelCount => this.AudioFormat.ChannelCount;

    public uint SampleFrequency => this.AudioFormat.SampleFrequency;

    // read from a file, these keep the stored values; built from values, the format derives them
    private uint? storedAverageByteFrequency;
    private ushort? storedBlockAlign;

    public uint AverageByteFrequency => this.storedAverageByteFrequency ?? this.AudioFormat.AverageByteFrequency;

    public ushort BlockAlign => this.storedBlockAlign ?? this.AudioFormat.BlockAlign;

    public ushort BitsPerSample => this.AudioFormat.BitsPerSample;

    // at the end of the chunk there may be some "extra" bytes
    protected byte[] ExtraFormatData;

    // built from values, not from a file
    public FmtChunk(ushort format, ushort channelCount, uint sampleFrequency, ushort bitsPerSample)
    {
      this.AudioFormat = new AudioFormat()
      {
        CompressionCode = format,
        ChannelCount = channelCount,
        SampleFrequency = sampleFrequency,
        BitsPerSample = bitsPerSample
      };

      // Values built in code never carry extra format data, so the size is always the fixed 16.
      this.Size = SizeOfFmtChunck;
    }

    // we are dealing with the header here - just the fmt chunk, read from the stream
    public FmtChunk(Stream source)
    {
      // The chunk id is expected to have been read already; the stream starts at the size field.
      byte[] buffer = new byte[4];

      if (source.Read(buffer, 0, 4) != 4)
      {
        throw new InvalidDataException("fmtChunk is invalid");
      }

      // The declared size covers the 16 fixed bytes plus any extra format data.
      this.Size = BitConverter.ToUInt32(buffer, 0);

      byte[] dataBuffer = new byte[SizeOfFmtChunck];
      if (source.Read(dataBuffer, 0, dataBuffer.Length) != dataBuffer.Length)
      {
        throw new InvalidDataException("fmtChunk is invalid");
      }

      // The format derives average byte rate and block align. For example, 2 channels at 16 bits
      // and 44100 Hz give block align 4 and 176400 bytes per second.
      this.AudioFormat = new AudioFormat()
      {
        CompressionCode = BitConverter.ToUInt16(dataBuffer, 0),
        ChannelCount = BitConverter.ToUInt16(dataBuffer, 2),
        SampleFrequency = BitConverter.ToUInt32(dataBuffer, 4),
        BitsPerSample = BitConverter.ToUInt16(dataBuffer, 14)
      };

      uint computedAverageByteFrequency = BitConverter.ToUInt32(dataBuffer, 8);
      // These asserts only check the file in debug builds; the values from the file are kept, as a
      // compressed format's differ from the derived ones, and CopyTo writes them back.
      Debug.Assert(this.AverageByteFrequency.Equals(computedAverageByteFrequency), "Computed average byte frequency != value read from stream");

      ushort computedBlockAlignment = BitConverter.ToUInt16(dataBuffer, 12);
      Debug.Assert(this.BlockAlign.Equals(computedBlockAlignment), "Computed block align != value read from stream");
      this.storedAverageByteFrequency = computedAverageByteFrequency;
      this.storedBlockAlign = computedBlockAlignment;

      // Read any optional extra format data 
      int sizeOfExtraData = (int)(this.Size - SizeOfFmtChunck);
      // A declared size under 16 gives a negative or zero count, and then no extra data is read.
      if (sizeOfExtraData > 0)
      {
        this.ExtraFormatData = ReadExtraFormatData(source, sizeOfExtraData);
      }
    }

    // reads the extra format data in blocks, so memory grows only with the bytes the stream really holds
    private static byte[] ReadExtraFormatData(Stream source, int count)
    {
      using (MemoryStream extraData = new MemoryStream())
      {
        // The data is read in blocks of at most 4096 bytes, and a short read on a stream is
        // allowed, so the loop continues until the full count arrives.
        byte[] block = new byte[4096];
        int remaining = count;
        while (remaining > 0)
        {
          int read = source.Read(block, 0, Math.Min(block.Length, remaining));
          // A stream that ends before the declared size has been read makes the chunk invalid.
          if (read <= 0)
          {
            throw new InvalidDataException("fmtChunk is invalid");
          }

          extraData.Write(block, 0, read);
          remaining -= read;
        }

        return extraData.ToArray();
      }
    }

    public virtual void CopyTo(Stream destination)
    {
      destination.Write(ChunkId, 0, 4);
      // The written size is the value read or set, so it matches the 16 fixed bytes plus the extra
      // data written below.
      destination.Write(BitConverter.GetBytes(this.Size), 0, 4);

      destination.Write(BitConverter.GetBytes(this.CompressionCode), 0, 2);
      destination.Write(BitConverter.GetBytes(this.ChannelCount), 0, 2);
      destination.Write(BitConverter.GetBytes(this.SampleFrequency), 0, 4);
      destination.Write(BitConverter.GetBytes(this.AverageByteFrequency), 0, 4);
      destination.Write(BitConverter.GetBytes(this.BlockAlign), 0, 2);
      destination.Write(BitConverter.GetBytes(this.BitsPerSample), 0, 2);

      if (this.ExtraFormatData != null)
      {
        destination.Write(this.ExtraFormatData, 0, this.ExtraFormatData.Length);
      }
    }

    public bool Equals(IAudioFormat other)
    {
      return this.AudioFormat.Equals(other);
    }
  }
}
