/*
 * Relays record and stop requests to callbacks supplied by its owner, and tracks whether this
 * channel is recording by holding the destination sink. Record(destination) stores the sink only
 * when the record callback returns true, and Stop clears it only when the stop callback returns
 * true, so the owner's answer decides the state. Errors the owner reports through NotifyErrored
 * are raised as the Errored event.
 */
using System;
using System.Diagnostics;

namespace Evvofen.Audio.Wave {
    internal class RecordChannel : IAudioRecorder {

        /// <summary>
        /// Channel numbers are 1-based, and both callbacks are required because every Record and
        /// Stop call is forwarded to them.
        /// </summary>
        public RecordChannel(Int32 channelNumber, RecordRequestedCallback recordCallback, StopRequestedCallback stopCallback) {
            if (channelNumber < 1) {
                throw new ArgumentException("channel must be a +ve number");
            }

            if (recordCallback == null || stopCallback == null) {
                throw new ArgumentNullException("the record or stop callback functions into the mono to stereo recorder cannot be null");
            }

            ChannelNumber = channelNumber;

            this.recordNotifyCallback = recordCallback;
            this.stopNotifyCallback = stopCallback;
        }

        public delegate Boolean RecordRequestedCallback(RecordChannel sender, IWritableAudio audioDestination);
        public delegate Boolean StopRequestedCallback(RecordChannel sender);

        private readonly RecordRequestedCallback recordNotifyCallback;
        private readonly StopRequestedCallback stopNotifyCallback;

        public Int32 ChannelNumber { get; private set; }

        /// <summary>
        /// A non-null sink means a recording is in progress; it is the only state flag this class
        /// keeps.
        /// </summary>
        private IWritableAudio writableSink = null;

        public event EventHandler<AudioDeviceErrorEventArgs> Errored;

        public Boolean Record() {
            throw new NotImplementedException("Use the overloaded method that takes a writable audio parameter");
        }

        public Boolean Record(IWritableAudio destination) {
            Debug.Assert(destination != null, "The record function on an IAudioRecorder was called with a null writable destination. Bug?");
            Debug.Assert(this.writableSink == null, "The record channel already has a reference to a writable audio sink; this means that it is in the middle of recording. Two objects are attempting to use the same recorder or calling object lost track of channel state?");

            // When already recording, refuse without consulting the callback, leaving the current
            // sink in place.
            if (writableSink != null) {
                return false;
            }

            Debug.Assert(recordNotifyCallback != null, "The callback for record notification needs to be set in the ctor. This wrapper class simply relays calls that it receives.");
            Boolean result = recordNotifyCallback(this, destination);
            if (result) {
                writableSink = destination;
            }

            return result;
        }

        public Boolean Stop() {
            Debug.Assert(writableSink != null, "[IGNORABLE] The record channel was told to stop recording while it is in the stopped state. Caller lost track of channel state?");
            // Stopping an idle channel counts as success and does not invoke the stop callback.
            if (writableSink == null) {
                return true;
            }

            Debug.Assert(stopNotifyCallback != null, "The callback for stop notification needs to be set in the ctor. This wrapper class simply relays calls that it receivers.");
            Boolean result = stopNotifyCallback(this);
            if (result) {
                writableSink = null;
            }

            return result;
        }

        public void Dispose() {
            
        }

        internal void NotifyErrored(AudioDeviceErrorEventArgs e) {
            // Copying the event to a local means that a handler removed on another thread between
            // the check and the call cannot leave a null delegate to invoke.
            EventHandler<AudioDeviceErrorEventArgs> errored = Errored;
            if (errored != null) {
                errored(this, e);
            }
        }

    }
}
