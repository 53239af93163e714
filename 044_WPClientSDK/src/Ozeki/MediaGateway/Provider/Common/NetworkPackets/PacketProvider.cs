using System;
using System.Collections.Generic;
using System.Threading;
using Ozeki.MediaGateway.Provider.Common.NetworkPackets.Helper;

namespace Ozeki.MediaGateway.Provider.Common.NetworkPackets
{
    /// <summary>
    /// Builds and reads the packets of the socket protocol. An encoded packet is a 4-byte
    /// little-endian length that counts itself, one SLPacketType byte, then the packet as XML.
    /// </summary>
    public static class PacketProvider
    {
        private const int HeaderLength = 5;
        private static int seqNumber;

        /// <summary>
        /// Encodes a standard packet calling methodName, numbered after the packets sent before it.
        /// </summary>
        public static byte[] CreateEncodedStandardData(string methodName, MethodLocation methodLocation, string streamId, object[] parameters)
        {
            SLStandardDataPacket packet = new SLStandardDataPacket
            {
                SeqNumber = Interlocked.Increment(ref seqNumber),
                StreamId = streamId,
                MethodLocation = methodLocation,
                MethodName = methodName,
                Parameters = parameters == null ? new List<object>() : new List<object>(parameters)
            };

            byte[] body = PacketSerializer.Serialize(packet);
            byte[] encoded = new byte[HeaderLength + body.Length];
            BitConverter.GetBytes(encoded.Length).CopyTo(encoded, 0);
            encoded[4] = (byte)packet.PacketType;
            body.CopyTo(encoded, HeaderLength);
            return encoded;
        }

        /// <summary>
        /// Reads one whole encoded packet; returns null for a packet this client cannot read.
        /// </summary>
        public static SLPacket Decode(byte[] data)
        {
            if (data == null || data.Length < HeaderLength)
            {
                return null;
            }
            int length = Math.Min(BitConverter.ToInt32(data, 0), data.Length);
            if ((SLPacketType)data[4] != SLPacketType.Standard || length < HeaderLength)
            {
                return null;
            }
            return PacketSerializer.Deserialize<SLStandardDataPacket>(data, HeaderLength, length - HeaderLength);
        }
    }
}
