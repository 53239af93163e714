using System;
using System.Threading;
using Evvofen.Audio;
using Evvofen.Audio.Apis.CoreAudio;
using Evvofen.Audio.Apis.CoreAudio.Wrappers;
using static Evvofen.Audio.Apis.WinmmApi;

namespace Evvofen.Audio.Wave
{
    /// <summary>
    /// The capture device is opened in the constructor. Errors from that step are reported through
    /// Errored when Record() runs, not thrown.
    /// </summary>
    internal class CoreAudioWaveRecorder : IAudioRecorder
    {
        /// <summary>
        /// Indicates whether this object has been disposed or not.
        /// </summary>
        private bool Disposed = false;

        /// <summary>
        /// Indicates whether the object is currently recording audio or not.
        /// </summary>
        private int Recording;

        /// <summary>
        /// The thread that handles audio recordering.
        /// </summary>
        private Thread RecordThread;

        /// <summary>
        /// Indicates whether <see cref="RecordThread"/> should stop recording audio or not.
        /// </summary>
        private bool StopRequested;

        /// <summary>
        /// A writable audio object that contains the recorded audio.
        /// </summary>
        private IWritableAudio Audio;

        /// <summary>
        /// The error that occurred while initializing the capture device, or null if none occurred.
        /// </summary>
        private AudioDeviceErrorEventArgs ErrorEventArgs;

        /// <summary>
        /// The enumerator used to look up the capture device.
        /// </summary>
        private MMDeviceEnumerator DeviceEnumerator;

        /// <summary>
        /// The capture device.
        /// </summary>
        private MMDevice Device;

        /// <summary>
        /// The audio client of the capture device.
        /// </summary>
        private AudioClient AudioClient;

        /// <summary>
        /// The capture client that delivers the recorded buffers.
        /// </summary>
        private AudioCaptureClient CaptureClient;

        /// <summary>
        /// Occurs when the Record() method encounters an error.
        /// </summary>
        public event EventHandler<AudioDeviceErrorEventArgs> Errored;

        /// <summary>
        /// Creates a recorder that writes audio captured from the given device.
        /// </summary>
        /// <param name="audio"></param>
        /// <param name="deviceString"></param>
        public CoreAudioWaveRecorder(IWritableAudio audio, string deviceString)
        {
            if (audio == null)
                throw new ArgumentNullException("audio");

            // Unlike the player, there is no default device here, so an empty string is rejected
            // too.
            if (String.IsNullOrEmpty(deviceString))
                throw new ArgumentNullException("deviceString");

            this.Audio = audio;
            // The stored error stays set until Dispose, so every Record() call reports it again.
            this.ErrorEventArgs = this.InitializeAudioDevice(deviceString);
        }

        /// <summary>
        /// Opens and initializes the capture device.
        /// </summary>
        /// <param name="deviceString"></param>
        /// <returns>The error that occurred, or null on success.</returns>
        private AudioDeviceErrorEventArgs InitializeAudioDevice(string deviceString)
        {
            this.DeviceEnumerator = new MMDeviceEnumerator();
            this.Device = this.DeviceEnumerator.GetDevice(deviceString);

            if (this.Device == null || this.DeviceEnumerator.HasError == true)
                return this.DeviceEnumerator.ErrorCode.ToEventArgs(false);

            this.AudioClient = this.Device.AudioClient;

            if (this.AudioClient == null || this.Device.HasError == true)
                return this.Device.ErrorCode.ToEventArgs(false);

            WAVEFORMATEX wfx = this.Audio.AudioFormat.ToWAVEFORMATEX();

            if (this.AudioClient.IsFormatSupported(AudioClientShareMode.AUDCLNT_SHAREMODE_EXCLUSIVE, wfx) == false)
                return this.AudioClient.ErrorCode.ToEventArgs(false);

            // Event-driven exclusive mode needs equal buffer duration and periodicity. Here both
            // are 500 ms, which is 5,000,000 in 100-ns units.
            if (this.AudioClient.Initialize(AudioClientShareMode.AUDCLNT_SHAREMODE_EXCLUSIVE, AudioClientStreamFlags.AUDCLNT_STREAMFLAGS_EVENTCALLBACK, Extensions.MillisecondsTo100ns(500), Extensions.MillisecondsTo100ns(500), wfx) == false)
            {
                return this.AudioClient.ErrorCode.ToEventArgs(false);
            }

            this.CaptureClient = this.AudioClient.CaptureClient;

            if (this.CaptureClient == null || this.AudioClient.HasError == true)
                return this.AudioClient.ErrorCode.ToEventArgs(false);

            return null;
        }

        private void RecordAsync()
        {
            // Recording is cleared so Record() can be called again after the error.
            if (this.ErrorEventArgs != null)
            {
                this.OnErrored(this.ErrorEventArgs);
                Interlocked.Decrement(ref this.Recording);
            }
            else
            {
                // The signal is assigned before Start, so the device has an event to set when a
                // buffer is ready.
                this.AudioClient.BufferReadySignal = new AutoResetEvent(false);

                if (this.AudioClient.Start() == false)
                {
                    this.OnErrored(this.AudioClient.ErrorCode.ToEventArgs(false));
                    Interlocked.Decrement(ref this.Recording);
                }
                else
                {
                    do
                    {
                        // With a 500 ms period, going 2 seconds without a signal counts as a
                        // failure. Stop takes effect only after the current wait returns.
                        if (this.AudioClient.BufferReadySignal.WaitOne(2000) == true)
                        {
                            uint numFramesToRead;
                            AudioClientBufferFlags flags;
                            IntPtr bufferPtr = this.CaptureClient.GetBuffer(out numFramesToRead, out flags);

                            if (bufferPtr != IntPtr.Zero)
                            {
                                // Bytes are frames times BlockAlign. 24000 frames of 16-bit stereo
                                // is 96000 bytes.
                                if (numFramesToRead != 0)
                                    this.Audio.Write(bufferPtr, (int)numFramesToRead * this.Audio.AudioFormat.BlockAlign);

                                // The continue goes to the loop condition. A timeout, a null
                                // buffer or a failed release falls through to a single Errored and
                                // ends recording.
                                if (this.CaptureClient.ReleaseBuffer(numFramesToRead) == true)
                                    continue;
                            }
                        }

                        this.OnErrored(this.CaptureClient.ErrorCode.ToEventArgs(false));
                        break;
                    }
                    while (this.StopRequested == false);

                    // The client is stopped before the event is disposed, so the device no longer
                    // signals it.
                    this.AudioClient.Stop();
                    this.AudioClient.BufferReadySignal.Dispose();
                    this.AudioClient.BufferReadySignal = null;
                    // Recording is cleared last, after the device is stopped and the signal is
                    // released.
                    Interlocked.Decrement(ref this.Recording);
                }
            }
        }

        /// <summary>
        /// Starts recording audio on a background thread.
        /// </summary>
        /// <returns>true if recording was started; otherwise false.</returns>
        public bool Record()
        {
            if (this.Disposed == true)
                throw new InvalidOperationException();

            if (Interlocked.CompareExchange(ref this.Recording, 1, 0) == 0)
            {
                this.StopRequested = false;
                this.RecordThread = new Thread(this.RecordAsync) { IsBackground = true };
                this.RecordThread.SetApartmentState(ApartmentState.STA);
                this.RecordThread.IsBackground = true;
                this.RecordThread.Start();

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// NOT IMPLEMENTED.
        /// </summary>
        /// <param name="destination"></param>
        public bool Record(IWritableAudio destination)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Stops recording audio and waits for the recording thread to finish.
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            if (this.Disposed == true)
                throw new InvalidOperationException();

            // Unlike the player, Stop() and Record() throw once the recorder is disposed.
            if (Interlocked.CompareExchange(ref this.Recording, 1, 1) == 1)
            {
                this.StopRequested = true;
                this.RecordThread.Join();
            }

            return true;
        }

        /// <summary>
        /// Raises the <see cref="CoreAudioWaveRecorder.Errored"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected void OnErrored(AudioDeviceErrorEventArgs e)
        {
            EventHandler<AudioDeviceErrorEventArgs> errored = this.Errored;

            if (errored != null)
                errored(this, e);
        }

        /// <summary>
        /// Releases the native resources used by this <see cref="CoreAudioWaveRecorder"/> object.
        /// </summary>
        ~CoreAudioWaveRecorder()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the native resources used by this <see cref="CoreAudioWaveRecorder"/> object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the native resources used by this <see cref="CoreAudioWaveRecorder"/> object.
        /// </summary>
        /// <param name="explicitlyDisposing"></param>
        protected virtual void Dispose(bool explicitlyDisposing)
        {
            if (this.Disposed == true)
                return;

            if (explicitlyDisposing == true)
            {
                // Recording is stopped first, so the record thread is no longer using the clients
                // when they are disposed.
                this.Stop();

                if (this.DeviceEnumerator != null)
                {
                    this.DeviceEnumerator.Dispose();
                    this.DeviceEnumerator = null;
                }

                if (this.Device != null)
                {
                    this.Device.Dispose();
                    this.Device = null;
                }

                if (this.AudioClient != null)
                {
                    this.AudioClient.Dispose();
                    this.AudioClient = null;
                }

                if (this.CaptureClient != null)
                {
                    this.CaptureClient.Dispose();
                    this.CaptureClient = null;
                }

                this.ErrorEventArgs = null;

                this.RecordThread = null;
                this.Audio = null;
            }

            this.Disposed = true;
        }
    }
}
