using System;
using System.Threading;
using Evvofen.Audio.Apis;

namespace Evvofen.Audio.Wave
{
	/// <summary>
	/// Records through winmm: every pool buffer is queued on the device, each filled buffer
	/// (MM_WIM_DATA) is written to the audio and queued again until Stop.
	/// </summary>
	internal class WaveRecorder : WaveDeviceBase, IAudioRecorder
	{
		private static readonly uint[] CallbackMessages = new[]
		{
			WinmmApi.MM_WIM_OPEN,
			WinmmApi.MM_WIM_CLOSE,
			WinmmApi.MM_WIM_DATA
		};

		private ManualResetEvent HardwareOpenedSignal = new ManualResetEvent(false);

		private IntPtr DeviceHandle;
		private int DeviceId;
		private IWritableAudio Audio;
		private int BufferDuration;
		private BufferPool BufferPool;

		private bool Disposed = false;
		private int Recording = 0;
		private volatile bool StopRequested = false;

		public event EventHandler<AudioDeviceErrorEventArgs> Errored;

		public WaveRecorder(IWritableAudio audio, int deviceId, int bufferSize, int bufferCount)
			: base(CallbackMessages)
		{
			this.Audio = audio;
			this.DeviceId = deviceId;
			this.BufferDuration = (int)(bufferSize * 1000.0 / audio.AudioFormat.AverageByteFrequency);
			this.BufferPool = new BufferPool(bufferCount, bufferSize);
		}

		protected override void MessageListener_MessageReceived(object sender, MessageReceivedEventArgs e)
		{
			if (this.Disposed)
				return;

			switch (e.Message)
			{
				case WinmmApi.MM_WIM_OPEN:
					HardwareOpenedSignal.Set();
					break;
				case WinmmApi.MM_WIM_DATA:
					string errorMessage = null;
					try
					{
						unsafe
						{
							var hdr = (WinmmApi.WAVEHDR*)e.WParam;

							if (hdr->dwBytesRecorded > 0)
								Audio.Write(hdr->lpData, (int)hdr->dwBytesRecorded);

							// While recording the buffer goes straight back to the device; after a
							// stop it returns to the pool.
							if (StopRequested || WinmmApi.waveInAddBuffer(DeviceHandle, (IntPtr)hdr, (uint)WaveBuffer.HeaderSize) != WinmmApi.MMSYSERR_NOERROR)
							{
								WinmmApi.waveInUnprepareHeader(DeviceHandle, (IntPtr)hdr, (uint)WaveBuffer.HeaderSize);
								this.BufferPool.ReturnBuffer((int)(uint)hdr->dwUser);
							}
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

		public bool Record()
		{
			if (this.Disposed)
				return false;

			if (Interlocked.CompareExchange(ref Recording, 1, 0) != 0)
				return false;

			StopRequested = false;
			HardwareOpenedSignal.Reset();

			uint ret = WinmmApi.waveInOpen(ref DeviceHandle, new UIntPtr((uint)DeviceId), Audio.AudioFormat.ToWAVEFORMATEX(), WaveDeviceBase.CallbackFunctionPtr, MessageListener.Handle.ToUIntPtr(), WinmmApi.CALLBACK_FUNCTION);

			if (ret != WinmmApi.MMSYSERR_NOERROR || !HardwareOpenedSignal.WaitOne(15000))
			{
				Interlocked.Exchange(ref Recording, 0);
				OnErrored(new AudioDeviceErrorEventArgs(false, string.Format("Unable to open recorder {0}", DeviceId), (int)ret));
				return false;
			}

			int id;
			WaveBuffer buffer;
			while ((buffer = BufferPool.GetBuffer(out id)) != null)
			{
				buffer.ClearFlags();
				WinmmApi.waveInPrepareHeader(DeviceHandle, buffer.Header, (uint)WaveBuffer.HeaderSize);
				if (WinmmApi.waveInAddBuffer(DeviceHandle, buffer.Header, (uint)WaveBuffer.HeaderSize) != WinmmApi.MMSYSERR_NOERROR)
					BufferPool.ReturnBuffer(id);
			}

			ret = WinmmApi.waveInStart(DeviceHandle);
			if (ret != WinmmApi.MMSYSERR_NOERROR)
			{
				OnErrored(new AudioDeviceErrorEventArgs(false, string.Format("Unable to start recorder {0}", DeviceId), (int)ret));
				Stop();
				return false;
			}

			return true;
		}

		public bool Record(IWritableAudio destination)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Resets the device, which hands back every queued buffer with what it holds, waits for
		/// them and closes the device.
		/// </summary>
		public bool Stop()
		{
			if (this.Disposed)
				return true;

			if (Interlocked.CompareExchange(ref Recording, 1, 1) != 1)
				return true;

			StopRequested = true;
			WinmmApi.waveInReset(DeviceHandle);
			BufferPool.WaitForAllBuffers(BufferDuration * BufferPool.PoolSize + 1000);

			uint ret = WinmmApi.waveInClose(DeviceHandle);
			if (ret != WinmmApi.MMSYSERR_NOERROR)
				OnErrored(new AudioDeviceErrorEventArgs(true, string.Format("Cannot close recorder {0}", DeviceId), (int)ret));

			DeviceHandle = IntPtr.Zero;
			Interlocked.Exchange(ref Recording, 0);
			return ret == WinmmApi.MMSYSERR_NOERROR;
		}

		protected void OnErrored(AudioDeviceErrorEventArgs e)
		{
			EventHandler<AudioDeviceErrorEventArgs> local = this.Errored;

			if (local != null)
				local(this, e);
		}

		protected override void Dispose(bool explicitlyDisposing)
		{
			if (this.Disposed)
				return;

			if (explicitlyDisposing)
			{
				Stop();

				this.BufferPool.Dispose();
				this.BufferPool = null;

				this.HardwareOpenedSignal.Dispose();
				this.HardwareOpenedSignal = null;
			}

			this.Audio = null;

			base.Dispose(explicitlyDisposing);
			Disposed = true;
		}
	}
}
