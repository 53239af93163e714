/*
 * Records from one audio device into a two-channel stream and lets each channel be taken by its
 * own recorder. The constructor builds two record channels numbered 1 and 2, a writable mixer with
 * a two-channel format and one device recorder that writes into that mixer, then starts recording
 * at once. Each channel later attaches or detaches its own sink through the two callbacks, which
 * act on the mixer by channel number. Device errors go out to both channels, and Dispose tears
 * things down in the reverse order of creation.
 */
using System;
using System.Diagnostics;

namespace Evvofen.Audio.Wave
{
  public class MonoToStereoRecorder : IDisposable
  {
    // allocate 2 channel recorder - one for each ear piece
    private readonly RecordChannel[] channels;

    private readonly WritableAudioMixer audioStreamMixer;

    private readonly IAudioRecorder recorder;

    private bool disposed;

    public IAudioRecorder LeftChannelRecorder { get { return this.channels[0]; } }
    public IAudioRecorder RightChannelRecorder { get { return this.channels[1]; } }

    public MonoToStereoRecorder(uint sampleFrequency, int bitsPerSample, int bufferDuration /* ms */, int audioDeviceNumber = 0)
    {
      // individual record channel for each channel
      this.channels = new[]
          {
              new RecordChannel(1, this.ChannelRecordRequested, this.ChannelStopRequested),
              new RecordChannel(2, this.ChannelRecordRequested, this.ChannelStopRequested)
          };

      // main params - for constructor of WritableAudioMixer
      IAudioFormat audioFormat = AudioFactory.CreateAudioFormat(1, 2, sampleFrequency, (ushort)bitsPerSample);

      // audio mixer has only stereo record always (ie input 1 chanel mono stream, 1 2 chanel stereo, output 2 chanel stereo)
      this.audioStreamMixer = new WritableAudioMixer(audioFormat);

      // 1 main recorder - dealing with both channels as a single class - not individually
      this.recorder = AudioFactory.CreateRecorder(this.audioStreamMixer, audioDeviceNumber);
      this.recorder.Errored += this.Recorder_Errored;
      // Recording starts before any channel has a sink; channels join and leave later only through
      // the mixer.
      this.recorder.Record();
    }

    /// <summary>
    /// One device error reaches both channels, even one that has no sink attached.
    /// </summary>
    private void Recorder_Errored(object sender, AudioDeviceErrorEventArgs e)
    {
      Debug.Assert(this.channels != null, "Should have created 2 record channels in the ctor");

      // pass it up
      foreach (RecordChannel channel in this.channels)
      {
        channel.NotifyErrored(e);
      }
    }

    public void Dispose()
    {
      if (this.disposed)
      {
        return;
      }

      // 1. stop main recorder
      Debug.Assert(this.recorder != null, "Audio recorder should have been created in the ctor");
      // Unsubscribing before Stop keeps errors raised while stopping from reaching channels that
      // are about to be disposed.
      this.recorder.Errored -= this.Recorder_Errored;

      // The recorder stops and is disposed before the mixer it writes into.
      this.recorder.Stop();
      this.recorder.Dispose();

      Debug.Assert(this.audioStreamMixer != null, "Recording Audio Mixer should have been created in the ctor");
      this.audioStreamMixer.Dispose();
      
      Debug.Assert(this.channels != null, "Record channels should have been created in the ctor");

      // dispose channel recorders individually
      foreach (RecordChannel channel in this.channels)
      {
        channel.Dispose();
      }

      // The flag is set only after the whole teardown, so a repeated call returns early.
      this.disposed = true;
    }

    private bool ChannelStopRequested(RecordChannel sender)
    {
      Debug.Assert(sender != null, "The sender (record channel) calling this private callback method cannot be null");
      Debug.Assert(sender.ChannelNumber >= 1 && sender.ChannelNumber <= this.channels.Length, "Channel number must be 1 or 2 ");
      Debug.Assert(this.audioStreamMixer != null, "Recording Audio Mixer should have been created in the ctor");

      // Returns false when the mixer had no sink on that channel.
      bool detached = this.audioStreamMixer.RemoveAudioSink(sender.ChannelNumber);
      return detached;
    }

    // called back by RecordChannel
    private bool ChannelRecordRequested(RecordChannel sender, IWritableAudio audioDestination)
    {
      Debug.Assert(sender != null, "The sender (record channel) calling this private callback method cannot be null");
      Debug.Assert(sender.ChannelNumber >= 1 && sender.ChannelNumber <= this.channels.Length, "Channel number must be 1 or 2 ");

      // Release builds skip the asserts, so this check keeps an out-of-range number from reaching
      // the mixer; channel 3, for example, returns false.
      if (sender.ChannelNumber < 1 || sender.ChannelNumber > this.channels.Length)
      {
        return false;
      }

      Debug.Assert(this.audioStreamMixer != null, "Recording Audio Mixer should have been created in the ctor");

      // A channel that already has a sink refuses a second one and keeps the first.
      if (!this.audioStreamMixer.CanAttachAudioSink(sender.ChannelNumber))
      {
        // There is already a consumer for that channel
        return false;
      }

      Debug.Assert(audioDestination != null, "Cannot provide a null audio destination when recording via the mono to stereo recorder");

      // The mixer's result goes back to the record channel as the callback's answer.
      bool attached = this.audioStreamMixer.AttachAudioSink(sender.ChannelNumber, audioDestination);
      return attached;
    }
  }
}
