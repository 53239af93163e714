/*
 * Stands in for a player on one channel of a shared output. Play and Stop do no audio work
 * themselves but hand the request to callbacks supplied by the owner, and the owner reports back
 * through the internal Notify methods, which raise this object's events. AudioSource doubles as
 * the busy marker, set only after a successful play and cleared on stop.
 */
using System;

namespace Evvofen.Audio.Wave
{
    class ChannelPlayer: IAudioPlayer
    {
        public int ChannelNumber { get; private set; }

        public IReadableAudio AudioSource { get; private set; }

        private PlayRequestedCallback PlayNotificationCallback;
        private StopRequestedCallback StopNotificationCallback;

        public event EventHandler<AudioDeviceErrorEventArgs> Errored;

        public event EventHandler Completed;

        public event EventHandler Stopped;

        public ChannelPlayer(int channelNumber, PlayRequestedCallback playNotificationCallback, StopRequestedCallback stopNotificationCallback)
        {
            ChannelNumber = channelNumber;
            PlayNotificationCallback = playNotificationCallback;
            StopNotificationCallback = stopNotificationCallback;

        }

        #region IAudioPlayer
        bool IAudioPlayer.Play()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Refuses a second play while a source is held; the source is stored only if the callback
        /// reports success through its out parameter.
        /// </summary>
        bool IAudioPlayer.Play(IReadableAudio audioSource)
        {
            if (AudioSource != null)
            {
                return false;
            }

            bool playSuccessful; 
            PlayNotificationCallback(this, audioSource, out playSuccessful);

            if (playSuccessful)
            {
                AudioSource = audioSource;
            }

            return playSuccessful;
        }

        /// <summary>
        /// Always returns true; the callback runs before the source is cleared, so the owner still
        /// sees it during the call.
        /// </summary>
        bool IAudioPlayer.Stop()
        {
            StopNotificationCallback(this);
            if (AudioSource != null)
            {
                AudioSource = null;
            }

            return true;
        }

        bool IAudioPlayer.Pause()
        {
            throw new NotImplementedException();
        }

        bool IAudioPlayer.Resume()
        {
            throw new NotImplementedException();
        }
        #endregion


        #region IDisposable
        void IDisposable.Dispose()
        {

        }
        #endregion

        internal virtual void NotifyErrored(AudioDeviceErrorEventArgs e)
        {
            // Copying the delegate first keeps a handler removed on another thread between the
            // check and the call from causing a null invocation.
            EventHandler<AudioDeviceErrorEventArgs> copy = Errored;
            if (copy != null)
            {
                copy(this, e);
            }
        }

        internal virtual void NotifyStopped(EventArgs e)
        {
            // The source is cleared before Stopped is raised, so a handler can start a new play on
            // this channel.
            if (AudioSource != null)
            {
                AudioSource = null;
            }
            EventHandler copy = Stopped; 
            if (copy != null)
            {
                copy(this, e);
            }
        }

        internal virtual void NotifyCompleted(EventArgs e)
        {
            EventHandler copy = Completed;
            if (copy != null)
            {
                copy(this, e);
            }
        }
    }
}
