/*
 * Pairs a WaveBuffer with a Taken flag that marks whether it is in use; the one-argument
 * constructor starts it untaken.
 */
using System;
using Evvofen.Audio.Apis;

namespace Evvofen.Audio.Wave {
	internal class TrackableBuffer {
		public WaveBuffer Buffer { get; set; }
		public bool Taken { get; set; }

		public TrackableBuffer(WaveBuffer buffer)
			: this(buffer, false) {
		}

		public TrackableBuffer(WaveBuffer buffer, bool taken) {
			this.Buffer = buffer;
			this.Taken = taken;
		}
	}
}
