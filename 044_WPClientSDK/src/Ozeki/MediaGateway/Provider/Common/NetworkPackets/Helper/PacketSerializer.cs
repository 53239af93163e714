using System;
using System.IO;
using System.Xml.Serialization;

namespace Ozeki.MediaGateway.Provider.Common.NetworkPackets.Helper
{
    /// <summary>
    /// Turns packets into XML bytes and back with the XmlSerializer.
    /// </summary>
    internal static class PacketSerializer
    {
        internal static byte[] Serialize<T>(T packet)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new XmlSerializer(typeof(T)).Serialize(ms, packet);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Returns null when the bytes are not a packet of type T.
        /// </summary>
        internal static T Deserialize<T>(byte[] data, int index, int count) where T : class
        {
            try
            {
                using (MemoryStream ms = new MemoryStream(data, index, count))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(ms);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}
