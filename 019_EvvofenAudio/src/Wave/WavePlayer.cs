/*
 * Plays audio from an IReadableAudio through the Windows waveOut API. The device reports back
 * through the base class message listener: MM_WOM_OPEN releases the wait in OpenAudioDevice, and
 * MM_WOM_DONE unprepares a finished header and returns its buffer to the pool. Play starts a
 * background thread running PlayAsync, guarded by the Playing flag, and Stop sets StopRequested
 * and joins that thread. The waveOut helpers retry up to three times with 10 ms sleeps, and
 * failures are raised through Errored.
 */
using System;
using System.Threading;
using Evvofen.Audio.Apis;

namespace Evvofen.Audio.Wave
{
	internal partial class WavePlayer : WaveDeviceBase, IAudioPlayer, IDisposable
	{
		private static readonly uint[] CallbackMessages = new[]
		{
			WinmmApi.MM_WOM_OPEN,
			WinmmApi.MM_WOM_CLOSE,
			WinmmApi.MM_WOM_DONE
		};

		/// <summary>
		/// Set by the MM_WOM_OPEN callback so that OpenAudioDevice can block until the device has
		/// actually opened.
		/// </summary>
		private ManualResetEvent HardwareOpenedSignal;
		private Thread PlayThread;

		private IntPtr DeviceHandle;
		private int DeviceId;
		private IReadableAudio Audio;
		private int BufferDuration;
		private BufferPool BufferPool;

		private bool Disposed = false;
		/// <summary>
		/// 0 means idle and 1 means a play thread is running; it is changed only through
		/// Interlocked, so two Play calls cannot both start a thread.
		/// </summary>
		private int Playing = 0;
		/// <summary>
		/// Volatile so the play thread sees a Stop request that was made on another thread.
		/// </summary>
		private volatile bool StopRequested = false;

		public WavePlayer(IReadableAudio audio, int deviceId, int bufferSize, int bufferCount)
			: base(CallbackMessages)
		{
			this.Audio = audio;
			this.DeviceId = deviceId;
			// Length of one buffer in milliseconds, from bits per buffer divided by bits per
			// second. For example, 17640 bytes at 44100 Hz, 2 channels and 16 bits gives 141120 /
			// 1411200 = 0.1 s, which is 100 ms.
			this.BufferDuration = (int)((bufferSize * 8.0) / ((audio.AudioFormat.SampleFrequency * audio.AudioFormat.ChannelCount * audio.AudioFormat.BitsPerSample)) * 1000);
			this.BufferPool = new BufferPool(bufferCount, bufferSize);
			this.HardwareOpenedSignal = new ManualResetEvent(false);
		}
		
		protected override void MessageListener_MessageReceived(object sender, MessageReceivedEventArgs e)
		{
			if (this.Disposed)
				return;

			switch (e.Message)
			{
				case WinmmApi.MM_WOM_OPEN:
					if (HardwareOpenedSignal != null)
						HardwareOpenedSignal.Set();
					break;
				case WinmmApi.MM_WOM_CLOSE:
					break;
				case WinmmApi.MM_WOM_DONE:

					string errorMessage = null;

					try
					{
						unsafe
						{
							// WParam carries the pointer to the WAVEHDR that the device has
							// finished playing.
							var hdr = (WinmmApi.WAVEHDR*)(IntPtr)e.WParam;

							int cnt = 0;

							// Polls every 10 ms for about 10 seconds until the driver sets
							// WHDR_DONE, so the header is not unprepared while it is still in use.
							do
								Thread.Sleep(10);
							while ((hdr->dwFlags & WinmmApi.WHDR_DONE) != WinmmApi.WHDR_DONE && cnt++ < 1000);

							UnprepareHeader((IntPtr)hdr);
							// dwUser holds the pool index of this buffer, which is how the header
							// is mapped back to its pool slot.
							this.BufferPool.ReturnBuffer((int)(uint)hdr->dwUser);
						}
					}
					catch (Exception ex)
					{
						errorMessage = ex.Message;
					}

					if (errorMessage != null) 
						OnErrored(new AudioDeviceErrorEventArgs(true, errorMessage));

					break;
			}

			
		}

		protected override void Dispose(bool explicitlyDisposing)
		{
			if (this.Disposed)
				return;

			if (explicitlyDisposing)
			{
				// Stops and joins the play thread first, so that no thread is still writing
				// buffers when they are released below.
				Stop();

				this.BufferPool.ReleaseBuffers();
				this.BufferPool.Dispose();
				this.BufferPool = null;

				this.PlayThread = null;

				// Wakes any thread still waiting in OpenAudioDevice before the event is disposed.
				this.HardwareOpenedSignal.Set();
				this.HardwareOpenedSignal.Dispose();
				this.HardwareOpenedSignal = null;
			}

			this.Audio = null;
			this.DeviceHandle = IntPtr.Zero;

			base.Dispose(explicitlyDisposing);
			// Set only after base disposal; the message listener checks this flag and ignores
			// callbacks once it is true.
			Disposed = true;
		}

		private bool UnprepareHeader(IntPtr header)
		{
			var tries = 1;
			uint ret;

			do
			{
				ret = WinmmApi.waveOutUnprepareHeader(DeviceHandle, header, (uint)WaveBuffer.HeaderSize);

				if (ret != WinmmApi.MMSYSERR_NOERROR)
					Thread.Sleep(10);
			}
			while ((++tries <= 3) && ret != WinmmApi.MMSYSERR_NOERROR);

			return ret == WinmmApi.MMSYSERR_NOERROR;
		}

		private bool PrepareHeader(IntPtr header)
		{
			unsafe
			{
				var hdr = (WinmmApi.WAVEHDR*)(IntPtr)header;

				// Clears stale flags, so that WHDR_PREPARED afterwards can only come from this
				// prepare call.
				hdr->dwFlags = 0;

				uint ret = WinmmApi.waveOutPrepareHeader(DeviceHandle, header, (uint)WaveBuffer.HeaderSize);

				if (ret == WinmmApi.MMSYSERR_NOERROR && (hdr->dwFlags & WinmmApi.WHDR_PREPARED) == WinmmApi.WHDR_PREPARED)
					return true;
			}

			return false;
		}

		private bool OpenAudioDevice()
		{
			if (this.Disposed)
				return false;

			// Reset before opening so that a signal left over from an earlier open cannot satisfy
			// the wait below.
			HardwareOpenedSignal.Reset();

			uint ret = WinmmApi.waveOutOpen(ref DeviceHandle, new UIntPtr((uint)DeviceId), Audio.AudioFormat.ToWAVEFORMATEX(), WaveDeviceBase.CallbackFunctionPtr, MessageListener.Handle.ToUIntPtr(), WinmmApi.CALLBACK_FUNCTION);

			// A timeout waiting for MM_WOM_OPEN is reported the same way as a failed open, with
			// whatever code waveOutOpen returned.
			if (ret != WinmmApi.MMSYSERR_NOERROR || !HardwareOpenedSignal.WaitOne(15000))
			{
				OnErrored(new AudioDeviceErrorEventArgs(false, string.Format("Unable to open player {0}", DeviceId), (int)ret));
				return false;
			}

			return true;
		}

		private bool CloseAudioDevice()
		{
			if (this.Disposed)
				return true;
			
			var tries = 1;
			uint ret;

			do
			{
				ret = WinmmApi.waveOutClose(DeviceHandle);

				if (ret != WinmmApi.MMSYSERR_NOERROR)
					Thread.Sleep(10);
			}
			while ((++tries <= 3) && ret != WinmmApi.MMSYSERR_NOERROR);

			if (ret != WinmmApi.MMSYSERR_NOERROR)
				OnErrored(new AudioDeviceErrorEventArgs(true, string.Format("Cannot close player {0}", DeviceId), (int)ret));

			return ret == WinmmApi.MMSYSERR_NOERROR;
		}

		private bool SendBuffer(WaveBuffer buffer)
		{
			unsafe
			{
				var hdr = (WinmmApi.WAVEHDR*)(IntPtr)buffer.Header;

				if((hdr->dwFlags & WinmmApi.WHDR_PREPARED) != WinmmApi.WHDR_PREPARED)
					return false;

				// Clears WHDR_DONE so that the MM_WOM_DONE handler polls until this particular
				// write has finished.
				hdr->dwFlags = hdr->dwFlags & ~WinmmApi.WHDR_DONE;
			}

			uint ret = 0;
			var tries = 1;

			do
			{
				ret = WinmmApi.waveOutWrite(DeviceHandle, buffer.Header, (uint)WaveBuffer.HeaderSize);

				if (ret != WinmmApi.MMSYSERR_NOERROR)
					Thread.Sleep(10);
			}
			while (++tries <= 3 && ret != WinmmApi.MMSYSERR_NOERROR);

			return ret == WinmmApi.MMSYSERR_NOERROR;
		}

		private bool ResetAudioDevice()
		{
			if (this.Disposed)
				return true;

			uint ret = WinmmApi.waveOutReset(DeviceHandle);

			if (ret != WinmmApi.MMSYSERR_NOERROR)
				OnErrored(new AudioDeviceErrorEventArgs(true, string.Format("Cannot reset player {0}", this.DeviceId), (int)ret));

			return ret == WinmmApi.MMSYSERR_NOERROR;
		}

		public event EventHandler<AudioDeviceErrorEventArgs> Errored;

		public event EventHandler Completed;
		public bool Play()
		{
			if (this.Disposed)
				return false;

			if (Interlocked.CompareExchange(ref Playing, 1, 0) == 0)
			{
				StopRequested = false;
				PlayThread = new Thread(PlayAsync) { IsBackground = true };
				PlayThread.Start();

				return true;
			}

			return false;
		}

		public bool Stop()
		{
			if (this.Disposed)
				return true;

			// Reads Playing atomically without changing it; the join happens only when a play
			// thread was started.
			if (Interlocked.CompareExchange(ref Playing, 1, 1) == 1)
			{
				this.StopRequested = true;
				this.PlayThread.Join();
			}

			return true;
		}

		public bool Pause()
		{
			throw new NotImplementedException();
		}

		public bool Resume()
		{
			throw new NotImplementedException();
		}
		protected void OnErrored(AudioDeviceErrorEventArgs e)
		{
			// Copies the delegate first, so a handler that unsubscribes on another thread cannot
			// make the null check and the call disagree.
			EventHandler<AudioDeviceErrorEventArgs> local = this.Errored;

			if (local != null)
				local(this, e);
		}

		protected void OnCompleted(EventArgs e)
		{
			EventHandler local = this.Completed;

			if (local != null)
				local(this, e);
		}

		public bool Play(IReadableAudio audioSource)
		{
			throw new NotImplementedException();
		}

		public void StopAsync()
		{
			throw new NotImplementedException();
		}

		public event EventHandler Stopped;

		protected void OnStopped()
		{
			if (Stopped != null)
			{
				Stopped(this, System.EventArgs.Empty);
			}
		}
	}
}
