using System;

namespace Evvofen.Audio.Wave
{
  // This class works by mixing together a mono file on Left channel, another one on right channel
  // push it to the normal output device which in turn has the effect of the mono file being played back on both channels
  public class MonoToStereoPlayer : IDisposable
  {
    private bool Disposed;

    private readonly IAudioPlayer RenderDevice;

    // the souces are attached to the audio mixer & it computes through the channel mixer for us

    private readonly ReadableAudioMixer AudioStreamMixer;

    // user input CHANNELS : having 2 channels here
    private readonly ChannelPlayer[] Players;

    public IAudioPlayer LeftChannelPlayer { get { return Players[0]; } }
    public IAudioPlayer RightChannelPlayer { get { return Players[1]; } }

    public MonoToStereoPlayer(uint sampleFrequency, int bitsPerSample, int bufferDuration /* ms */, int audioDeviceNumber = 0)
    {
      // Channel numbers are 1-based; each player is stored at index ChannelNumber - 1, so
      // Players[0] is channel 1 (left) and Players[1] is channel 2 (right).
      this.Players = new[]
          {
              new ChannelPlayer(1, this.PlayerPlayRequested, this.PlayerStopRequested),
              new ChannelPlayer(2, this.PlayerPlayRequested, this.PlayerStopRequested)
          };

      // main params - for constructor of ReadableAudioMixer
      IAudioFormat audioFormat = AudioFactory.CreateAudioFormat(1, 2, sampleFrequency, (ushort)bitsPerSample);

      // audio mixer has only stereo playback always (ie input 1 chanel mono stream, 1 2 chanel stereo, output 2 chanel stereo)
      this.AudioStreamMixer = new ReadableAudioMixer(audioFormat, this.AudioSourceDrained);
      
      // The device reads from the mixer, so the mixer must exist before this call; the device is
      // started once here and keeps running while channels attach and detach.
      this.RenderDevice = AudioFactory.CreatePlayer(this.AudioStreamMixer, audioDeviceNumber, (uint)bufferDuration);
      this.RenderDevice.Completed += this.RenderDevice_Completed;
      this.RenderDevice.Errored += this.RenderDevice_Errored;
      this.RenderDevice.Stopped += this.RenderDevice_Stopped;
      this.RenderDevice.Play();
    }

    /// <summary>
    /// Device-level events go to both channels, because one device carries them both.
    /// </summary>
    private void RenderDevice_Stopped(object sender, EventArgs e)
    {
      foreach (ChannelPlayer player in this.Players)
      {
        player.NotifyStopped(e);
      }
    }

    // pass it up

    private void RenderDevice_Errored(object sender, AudioDeviceErrorEventArgs e)
    {
      foreach (ChannelPlayer player in this.Players)
      {
        player.NotifyErrored(e);
      }
    }

    // pass it up

    private void RenderDevice_Completed(object sender, EventArgs e)
    {
      foreach (ChannelPlayer player in this.Players)
      {
        player.NotifyCompleted(e);
      }
    }

    // no more data for the audiomixer - NOT the soundcard - that is different

    private void AudioSourceDrained(int channel, IReadableAudio audioSource)
    {
      // Only a source that was actually removed raises Completed, so a drain reported after a stop
      // request has already detached the channel does not notify twice.
      bool removed = this.AudioStreamMixer.RemoveSource(channel);
      if (removed)
      {
        // Notify the channel player that its channel has finished
        this.Players[channel - 1].NotifyCompleted(EventArgs.Empty);
      }
    }

    /// <summary>
    /// canPlay is false when the mixer refuses the source, for example because the channel already
    /// has one attached.
    /// </summary>
    private void PlayerPlayRequested(ChannelPlayer sender, IReadableAudio audioSource, out bool canPlay)
    {
      ChannelPlayer player = this.Players[sender.ChannelNumber - 1];
      canPlay = this.AudioStreamMixer.AttachSource(sender.ChannelNumber, audioSource);
    }

    private void PlayerStopRequested(ChannelPlayer sender)
    {
      ChannelPlayer player = this.Players[sender.ChannelNumber - 1];

      // Remove the player's audio source from the audio mixer, and notify the player that it has stopped
      bool detached = this.AudioStreamMixer.RemoveSource(sender.ChannelNumber);

      // A stop on a channel with nothing attached gives no Stopped event.
      if (detached)
      {
        player.NotifyStopped(EventArgs.Empty);
      }
    }
    
    public void Dispose()
    {
      if (this.Disposed)
      {
        return;
      }

      // Handlers are detached before Stop so that stopping during disposal does not send Stopped
      // to the channel players.
      this.RenderDevice.Completed -= this.RenderDevice_Completed;
      this.RenderDevice.Errored -= this.RenderDevice_Errored;
      this.RenderDevice.Stopped -= this.RenderDevice_Stopped;
      this.RenderDevice.Stop();

      // The device is disposed before the mixer it reads from.
      this.RenderDevice.Dispose();
      this.AudioStreamMixer.Dispose();
      this.Disposed = true;
    }
  }
}
