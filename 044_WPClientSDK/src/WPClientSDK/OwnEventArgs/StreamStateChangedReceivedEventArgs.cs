/*
 * Immutable event payload pairing a stream name with a StreamState value from the media gateway
 * library, both set when constructed.
 */
using System;
using Ozeki.MediaGateway;

namespace WPClientSDK.OwnEventArgs
{
    public class StreamStateChangedReceivedEventArgs : EventArgs
    {
        public string StreamName { get; private set; }
        public StreamState StreamState{get;private set;}

        public StreamStateChangedReceivedEventArgs(string StreamName,StreamState streamState)
        {
            this.StreamName = StreamName;
            this.StreamState = streamState;
        }
    }
}
