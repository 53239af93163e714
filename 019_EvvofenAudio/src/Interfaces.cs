using System;
using System.IO;

namespace Evvofen.Audio
{
    /// <summary>
    /// The PCM format fields of a wave "fmt " chunk.
    /// </summary>
    public interface IAudioFormat
    {
        ushort CompressionCode { get; }
        ushort ChannelCount { get; }
        uint SampleFrequency { get; }
        uint AverageByteFrequency { get; }
        ushort BlockAlign { get; }
        ushort BitsPerSample { get; }
    }

    /// <summary>
    /// A source of PCM audio. A read returns the bytes filled, 0 or less once the source is drained.
    /// </summary>
    public interface IReadableAudio : IDisposable
    {
        IAudioFormat AudioFormat { get; }
        int Read(IntPtr data, int size);
        int Read(byte[] data, int index, int size);
    }

    /// <summary>
    /// A sink for PCM audio; SaveAs writes what was received as a wave file.
    /// </summary>
    public interface IWritableAudio : IDisposable
    {
        IAudioFormat AudioFormat { get; }
        bool Write(IntPtr source, int size);
        bool Write(byte[] source, int index, int size);
        void SaveAs(string filename);
    }

    public interface IAudioPlayer : IDisposable
    {
        event EventHandler<AudioDeviceErrorEventArgs> Errored;
        event EventHandler Completed;
        event EventHandler Stopped;

        bool Play();
        bool Play(IReadableAudio audioSource);
        bool Stop();
        bool Pause();
        bool Resume();
    }

    public interface IAudioRecorder : IDisposable
    {
        event EventHandler<AudioDeviceErrorEventArgs> Errored;

        bool Record();
        bool Record(IWritableAudio destination);
        bool Stop();
    }
}

namespace Evvofen.Audio.Wave
{
    /// <summary>
    /// Called by a channel player when it is asked to play; canPlay tells whether the owner took the source.
    /// </summary>
    internal delegate void PlayRequestedCallback(ChannelPlayer sender, IReadableAudio audioSource, out bool canPlay);

    internal delegate void StopRequestedCallback(ChannelPlayer sender);

    /// <summary>
    /// Called by a mixer when the source on a 1-based channel has no more data.
    /// </summary>
    public delegate void AudioSourceDrainedCallback(int channel, IReadableAudio audioSource);
}

namespace Evvofen.Audio.Wave.Chunk
{
    /// <summary>
    /// A RIFF chunk: its id, its payload size and a way to write it out whole.
    /// </summary>
    internal interface IChunk
    {
        string Id { get; }
        uint Size { get; }
        void CopyTo(Stream destination);
    }
}
