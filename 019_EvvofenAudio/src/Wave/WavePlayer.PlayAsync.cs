using System;
using System.Threading;
using Evvofen.Audio.Apis;

namespace Evvofen.Audio.Wave
{
	internal partial class WavePlayer
	{
		/// <summary>
		/// Opens the device, then fills free pool buffers from the audio and queues them until the
		/// audio is drained or a stop is requested. Played buffers come back through MM_WOM_DONE.
		/// </summary>
		private void PlayAsync()
		{
			bool drained = false;

			if (OpenAudioDevice())
			{
				while (!StopRequested)
				{
					int id;
					WaveBuffer buffer = BufferPool.GetBuffer(out id, BufferDuration);

					// No buffer came back within one buffer length; check for a stop and wait again.
					if (buffer == null)
						continue;

					buffer.ClearData();
					int bytesRead = Audio.Read(buffer.Data, buffer.DataSize);

					if (bytesRead <= 0)
					{
						BufferPool.ReturnBuffer(id);
						drained = true;
						break;
					}

					unsafe
					{
						// Only the bytes read are played; the length is set again on every use.
						((WinmmApi.WAVEHDR*)buffer.Header)->dwBufferLength = (uint)bytesRead;
					}

					if (!PrepareHeader(buffer.Header) || !SendBuffer(buffer))
					{
						BufferPool.ReturnCorruptedBuffer(id);
						OnErrored(new AudioDeviceErrorEventArgs(false, string.Format("Unable to queue a buffer on player {0}", DeviceId)));
						break;
					}
				}

				// A stop returns the queued buffers at once; otherwise they play out first.
				if (!drained)
					ResetAudioDevice();

				BufferPool.WaitForAllBuffers(BufferDuration * BufferPool.PoolSize + 1000);
				CloseAudioDevice();
			}

			Interlocked.Exchange(ref Playing, 0);

			if (drained && !StopRequested)
				OnCompleted(EventArgs.Empty);
			else if (StopRequested)
				OnStopped();
		}
	}
}
