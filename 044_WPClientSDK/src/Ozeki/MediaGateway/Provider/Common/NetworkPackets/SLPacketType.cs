namespace Ozeki.MediaGateway.Provider.Common.NetworkPackets
{
    /// <summary>
    /// Causes the two various SL Packet type.
    /// </summary>
    public enum SLPacketType
    {
        /// <summary>
        /// Causes a standard one way Packet.
        /// </summary>
        Standard,
        /// <summary>
        /// Causes the media Packet.
        /// </summary>
        SLMedia
    }
}
