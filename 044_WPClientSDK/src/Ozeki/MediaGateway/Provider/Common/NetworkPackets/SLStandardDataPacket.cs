using System.Collections.Generic;

namespace Ozeki.MediaGateway.Provider.Common.NetworkPackets
{
    /// <summary>
    /// A one way method call: the method's name, the protocol part it belongs to, the stream it
    /// concerns and its parameters.
    /// </summary>
    public class SLStandardDataPacket : SLPacket
    {
        public int SeqNumber { get; set; }
        public string StreamId { get; set; }
        public MethodLocation MethodLocation { get; set; }
        public string MethodName { get; set; }
        public List<object> Parameters { get; set; }

        public override SLPacketType PacketType
        {
            get { return SLPacketType.Standard; }
        }
    }
}
