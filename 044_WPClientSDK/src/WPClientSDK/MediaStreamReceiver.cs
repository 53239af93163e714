using System;

namespace WPClientSDK
{
    /// <summary>
    /// A media stream played from the LiveNowConnect Server: carries each received video frame
    /// (JPEG bytes) and the end of the stream to the VideoPlayerControl.
    /// </summary>
    public class MediaStreamReceiver
    {
        internal event EventHandler<GenericEventArgs<byte[]>> InternalVideoMediaDataReceived;
        internal event EventHandler InternalMediaDataReceivedClosed;
    }
}
