using System;
using System.Threading;
using Evvofen.Audio;
using Evvofen.Audio.Apis;
using Evvofen.Audio.Apis.CoreAudio;
using Evvofen.Audio.Apis.CoreAudio.Wrappers;
using static Evvofen.Audio.Apis.WinmmApi;

namespace Evvofen.Audio.Wave
{
    /// <summary>
    /// Represents an audio player object that uses Windows CoreAudio APIs.
    /// </summary>
    internal class CoreAudioWavePlayer : IAudioPlayer
    {
        /// <summary>
        /// Indicates whether this object has been disposed or not.
        /// </summary>
        private bool Disposed = false;

        /// <summary>
        /// Indicates whether the object is currently playing audio or not.
        /// </summary>
        private int Playing;

        /// <summary>
        /// The thread that handles audio playback.
        /// </summary>
        private Thread PlayThread;

        /// <summary>
        /// Indicates whether <see cref="PlayThread"/> should stop playing audio or not.
        /// </summary>
        private volatile bool StopRequested;

        /// <summary>
        /// A readable audio object that contains the source audio.
        /// </summary>
        private IReadableAudio Audio;

        /// <summary>
        /// A device string that denotes the target audio rendering device for playback.
        /// </summary>
        private string DeviceString;

        /// <summary>
        /// The specified duration, in milliseconds, of the audio buffer.
        /// </summary>
        private uint BufferDuration;

        /// <summary>
        /// NOT IMPLEMENTED.
        /// </summary>
        private readonly IAudioFormat AudioFormat;

        /// <summary>
        /// Event that is raised when the Play() method encounters an error.
        /// </summary>
        public event EventHandler<AudioDeviceErrorEventArgs> Errored;

        /// <summary>
        /// Event that is raised when the Play() method has completed playing the entire audio.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Event that is raised when the Play() method has been stopped by the user.
        /// </summary>
        public event EventHandler Stopped;

        /// <summary>
        /// Audio and a nonzero bufferDuration are required; a null or empty deviceString selects
        /// the default render endpoint when playback starts.
        /// </summary>
        public CoreAudioWavePlayer(IReadableAudio audio, string deviceString, UInt32 bufferDuration)
        {
            if (audio == null)
                throw new ArgumentNullException("audio");

            if (bufferDuration == 0)
                throw new ArgumentException("bufferDuration");

            this.Audio = audio;
            this.DeviceString = deviceString;
            this.BufferDuration = bufferDuration;
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any call to this constructor fails to
        /// compile.
        /// </summary>
        [Obsolete("NOT IMPLEMENTED", true)]
        public CoreAudioWavePlayer(IAudioFormat audioFormat, string deviceString, UInt32 bufferDuration)
        {
            this.AudioFormat = audioFormat;
        }

        /// <summary>
        /// Renders audio using CoreAudio.
        /// </summary>
        private void PlayAsync()
        {
            HResult errorCode = HResult.S_OK;
            AudioRenderClient renderClient = null;
            AudioClient audioClient = null;
            MMDeviceEnumerator deviceEnumerator = new MMDeviceEnumerator();
            MMDevice device = null;

            // With no device string, the default render endpoint for the console role is used.
            if (String.IsNullOrEmpty(this.DeviceString))
                device = deviceEnumerator.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eConsole);
            else
                device = deviceEnumerator.GetDevice(this.DeviceString);

            // A false return with errorCode still S_OK means a wrapper step failed. The code of
            // the first failing component is taken, checked in the order enumerator, device, audio
            // client, render client.
            if (this.RenderAudio(deviceEnumerator, device, ref audioClient, ref renderClient, ref errorCode) == false)
            {
                if (errorCode == HResult.S_OK)
                {
                    AudioComponent[] audioComponentToCheck = new AudioComponent[] { deviceEnumerator, device, audioClient, renderClient };

                    foreach (AudioComponent ac in audioComponentToCheck)
                    {
                        if (ac != null && ac.HasError == true)
                        {
                            errorCode = ac.ErrorCode;
                            break;
                        }
                    }
                }

                // This runs on the play thread while Playing is still 1.
                OnErrored(new AudioDeviceErrorEventArgs(false, "Audio rendering error", (int)errorCode));
            }

            // The render client is released before its audio client, and the audio client is
            // stopped before it is disposed. The device and then the enumerator go last.
            if (renderClient != null)
                renderClient.Dispose();

            if (audioClient != null)
            {
                audioClient.Stop();
                audioClient.Dispose();
            }

            if (device != null)
                device.Dispose();

            if (deviceEnumerator != null)
                deviceEnumerator.Dispose();

            // Playing is cleared before Completed is raised, so a Completed handler sees the
            // player idle. Play() can start again, and Stop() does not join this thread.
            Interlocked.Decrement(ref this.Playing);

            // Completed is raised only when errorCode is S_OK and no stop was requested.
            if (errorCode == HResult.S_OK && this.StopRequested == false)
                OnCompleted(EventArgs.Empty);
        }

        /// <summary>
        /// Sets up the rendering device and feeds it audio until the end of the audio or a stop request.
        /// </summary>
        /// <returns>true if rendering ended and the device was stopped; otherwise false.</returns>
        private bool RenderAudio(MMDeviceEnumerator deviceEnumerator, MMDevice device, ref AudioClient audioClient, ref AudioRenderClient renderClient, ref HResult errorCode)
        {
            // Each early false return leaves errorCode at S_OK, so PlayAsync reads the failing
            // wrapper's own error code.
            if (device == null || deviceEnumerator.HasError == true)
                return false;

            audioClient = device.AudioClient;

            if (audioClient == null || device.HasError == true)
                return false;

            // Exclusive mode does not mix, so the device must accept the source's own format.
            WAVEFORMATEX wfx = this.Audio.AudioFormat.ToWAVEFORMATEX();

            if (audioClient.IsFormatSupported(AudioClientShareMode.AUDCLNT_SHAREMODE_EXCLUSIVE, wfx) == false)
                return false;

            // The buffer duration goes from milliseconds to 100-ns units, so 100 ms becomes
            // 1,000,000. If the first Initialize fails, ReInitialize gets one more try before
            // giving up.
            if (audioClient.Initialize(AudioClientShareMode.AUDCLNT_SHAREMODE_EXCLUSIVE, AudioClientStreamFlags.AUDCLNT_STREAMFLAGS_NONE, this.BufferDuration.MillisecondsTo100ns(), 0, wfx) == false)
            {
                if (audioClient.ReInitialize(device, AudioClientShareMode.AUDCLNT_SHAREMODE_EXCLUSIVE, AudioClientStreamFlags.AUDCLNT_STREAMFLAGS_NONE, this.BufferDuration.MillisecondsTo100ns(), 0, wfx) == false)
                {
                    return false;
                }
            }

            audioClient.Reset();

            renderClient = audioClient.RenderClient;

            if (renderClient == null || audioClient.HasError == true)
                return false;

            // BufferSize counts frames. Bytes are frames times nBlockAlign, so 4410 frames at 4
            // bytes per frame is 17640 bytes.
            uint bufferSize = audioClient.BufferSize;

            if (bufferSize == 0 || audioClient.HasError == true)
                return false;

            IntPtr bufferPtr = renderClient.GetBuffer(bufferSize);

            if (bufferPtr == IntPtr.Zero)
                return false;

            int bytesRequested = (int)bufferSize * wfx.nBlockAlign;
            int peekBytesRead = bytesRequested;

            // The whole buffer is queued as silence before Start, so the device has data from its
            // first period.
            if (renderClient.ReleaseBuffer(bufferSize, AudioClientBufferFlags.AUDCLNT_BUFFERFLAGS_SILENT) == false)
                return false;

            // The sleep is the shorter of a quarter of the buffer and one minimum device period. A
            // 4410-frame buffer at 44100 Hz lasts 100 ms, which gives 25 ms. The buffer is
            // refilled well before it drains.
            int sleepDuration = (int)Math.Min(1000.0d * bufferSize / wfx.nSamplesPerSec / 4d, 1000.0d * audioClient.MinimumDevicePeriod / wfx.nSamplesPerSec);

            if (audioClient.Start() == false)
                return false;

            int errorCount = 0;

            do
            {
                Thread.Sleep(sleepDuration);

                // Padding is the count of frames still queued, so only bufferSize minus padding
                // frames are free to write.
                uint currentPadding = audioClient.CurrentPadding;

                if (audioClient.HasError == true)
                    ++errorCount;
                else
                {
                    uint bufferFrameCount = bufferSize - currentPadding;
                    bufferPtr = renderClient.GetBuffer(bufferFrameCount);

                    if (bufferPtr == IntPtr.Zero)
                        ++errorCount;
                    else
                    {
                        bytesRequested = (int)bufferFrameCount * wfx.nBlockAlign;
                        // Zeroing first means a short final read leaves silence in the tail of the
                        // buffer, not stale samples.
                        Kernel32Api.ZeroMemory(bufferPtr, new IntPtr(bytesRequested));

                        // The full bufferFrameCount is released even after a short read. A read of
                        // zero or fewer bytes ends the loop after that release.
                        peekBytesRead = this.Audio.Read(bufferPtr, bytesRequested);

                        if (renderClient.ReleaseBuffer(bufferFrameCount) == false)
                            ++errorCount;
                        else
                            errorCount = 0;

                        if (peekBytesRead <= 0)
                            break;
                    }
                }

                // errorCount counts failures in a row and resets on each successful release. Five
                // in a row ends rendering with E_FAIL.
                if (errorCount >= 5)
                {
                    errorCode = HResult.E_FAIL;
                    break;
                }
            }
            while (this.StopRequested == false);

            // Waiting one full buffer length lets the queued frames play out before Stop. The wait
            // is skipped after a stop request so that Stop() returns promptly.
            if (errorCode == 0 && this.StopRequested == false)
            {
                // Just wait for the last bit of audio to playback
                Thread.Sleep((int)(1000.0d * bufferSize / wfx.nSamplesPerSec));
            }

            if (audioClient.Stop() == false)
                return false;

            audioClient.Reset();

            if (errorCode != HResult.S_OK)
                return false;

            return true;
        }

        /// <summary>
        /// Releases the native resources used by this <see cref="CoreAudioWavePlayer"/> object.
        /// </summary>
        ~CoreAudioWavePlayer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the native resources used by this <see cref="CoreAudioWavePlayer"/> object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the native resources used by this <see cref="CoreAudioWavePlayer"/> object.
        /// </summary>
        /// <param name="explicitlyDisposing">true if the Dispose method was called by user code; otherwise false.</param>
        protected virtual void Dispose(bool explicitlyDisposing)
        {
            // The finalizer path only marks the object disposed. Stop and the Join run only when
            // Dispose is called explicitly.
            if (this.Disposed == true)
                return;

            if (explicitlyDisposing == true)
            {
                this.Stop();

                this.PlayThread = null;
                this.Audio = null;
            }

            this.Disposed = true;
        }

        /// <summary>
        /// Plays audio using the CoreAudio API.
        /// </summary>
        /// <returns>true if the nethod call succeeded; otherwise false.</returns>
        public bool Play()
        {
            if (this.Disposed == true)
                return false;

            // Only the call that moves Playing from 0 to 1 starts a thread, so a second Play()
            // while playing returns false.
            if (Interlocked.CompareExchange(ref this.Playing, 1, 0) == 0)
            {
                this.StopRequested = false;
                this.PlayThread = new Thread(this.PlayAsync) { IsBackground = true };
                // The apartment state must be set before Start. The thread is a background thread,
                // so it does not keep the process alive.
                this.PlayThread.SetApartmentState(ApartmentState.STA);
                this.PlayThread.IsBackground = true;
                this.PlayThread.Start();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Stops playing the audio.
        /// </summary>
        /// <returns>true if the nethod call succeeded; otherwise false.</returns>
        public bool Stop()
        {
            if (this.Disposed == true)
                return false;

            // A compare-exchange of 1 with 1 is an atomic read of Playing. Called from another
            // thread, Stop() blocks until the play thread exits; it returns true even when nothing
            // is playing.
            if (Interlocked.CompareExchange(ref this.Playing, 1, 1) == 1)
            {
                this.StopRequested = true;

                if (Thread.CurrentThread != this.PlayThread)
                    this.PlayThread.Join();
            }

            return true;
        }

        /// <summary>
        /// NOT IMPLEMENTED.
        /// </summary>
        public bool Pause()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// NOT IMPLEMENTED.
        /// </summary>
        public bool Resume()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Raises the <see cref="CoreAudioWavePlayer.Errored"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected void OnErrored(AudioDeviceErrorEventArgs e)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot leave a null delegate.
            EventHandler<AudioDeviceErrorEventArgs> errored = this.Errored;

            if (errored != null)
                errored(this, e);
        }

        /// <summary>
        /// Raises the <see cref="CoreAudioWavePlayer.Completed"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected void OnCompleted(EventArgs e)
        {
            EventHandler completed = this.Completed;

            if (completed != null)
                completed(this, e);
        }

        /// <summary>
        /// Raises the <see cref="CoreAudioWavePlayer.Stopped"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected void OnStopped(EventArgs e)
        {
            EventHandler stopped = this.Stopped;

            if (stopped != null)
                stopped(this, e);
        }

        /// <summary>
        /// NOT IMPLEMENTED.
        /// </summary>
        [Obsolete("NOT IMPLEMENTED", true)]
        public bool Play(IReadableAudio audioSource)
        {
            throw new NotImplementedException("Soon. This will speed up audio playback tremendously.");
        }

        /// <summary>
        /// Stop() runs on the thread pool, so the caller is not blocked by the Join. Stopped is
        /// raised only when Stop() returned true.
        /// </summary>
        public void StopAsync()
        {
            ThreadPool.QueueUserWorkItem(Unused =>
                {
                    bool stopped = this.Stop();
                    EventHandler stoppedCopy = this.Stopped;

                    if (stopped && stoppedCopy != null)
                        stoppedCopy(this, EventArgs.Empty);
                });
        }
    }
}
