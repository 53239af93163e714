namespace Ozeki.MediaGateway.Provider.Common.NetworkPackets
{
    /// <summary>
    /// A packet that travels between the client and the LiveNowConnect Server.
    /// </summary>
    public abstract class SLPacket
    {
        /// <summary>
        /// Tells the receiver which kind of packet follows on the wire.
        /// </summary>
        public abstract SLPacketType PacketType { get; }
    }
}
