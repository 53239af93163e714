using System.Runtime.Serialization;

namespace Ozeki.MediaGateway
{
    /// <summary>
    /// Describes the current state of the streaming process.
    /// </summary>
    [DataContract]
    public enum StreamState
    {
        /// <summary>
        /// Playing was successfully started.
        /// </summary>
        [EnumMember]
        PlayingStarted,
        /// <summary>
        /// Playing failed.
        /// </summary>
        [EnumMember]
        PlayingFailed,
        /// <summary>
        /// Playing was denied by the LiveNowConnect Server.
        /// </summary>
        [EnumMember]
        PlayingDenied,
        /// <summary>
        /// Playing was successfully stopped.
        /// </summary>
        [EnumMember]
        PlayingStopped,
        /// <summary>
        /// Publishing was successful.
        /// </summary>
        [EnumMember]
        PublishingSuccess,
        /// <summary>
        /// Publishing was failed.
        /// </summary>
        [EnumMember]
        PublishingFailed,
        /// <summary>
        /// Publishing was denied by the LiveNowConnect Server.
        /// </summary>
        [EnumMember]
        PublishingDenied,
        /// <summary>
        /// The server closed this media stream.
        /// </summary>
        [EnumMember]
        StreamClosed
    }
}
