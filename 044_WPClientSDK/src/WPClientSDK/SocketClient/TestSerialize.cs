/*
 * Serializes a sample SLStandardDataPacket to XML bytes with XmlSerializer and reads such bytes
 * back, so the two methods form a round trip.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.IO;
using System.Xml.Serialization;
using Ozeki.MediaGateway.Provider.Common.NetworkPackets;
using Ozeki.MediaGateway.Provider.Common.NetworkPackets.Helper;

namespace WPClientSDK.SocketClient
{
    public class TestSerialize
    {

        /// <summary>
        /// Uses fixed sample values, including a mixed list of integers and strings as Parameters;
        /// ToArray returns the whole serialized stream.
        /// </summary>
        public byte[] TestEncodeStandard()
        {
            SLStandardDataPacket tSt = new SLStandardDataPacket
            {
                SeqNumber = 25,
                StreamId = "streamazonosito",
                MethodLocation = MethodLocation.ServerConnection,
                MethodName = "testmethod",

                Parameters = new List<object>() { 15, "ez szöveg", 20, "megint szoveg" }
            };

            MemoryStream ms = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(tSt.GetType());

            serializer.Serialize(ms, tSt);


            return ms.ToArray();
        }

        /// <summary>
        /// Expects bytes in the format TestEncodeStandard produces; input that is not a serialized
        /// SLStandardDataPacket makes Deserialize throw.
        /// </summary>
        public SLStandardDataPacket TestDecodeStandard(byte[] bytes)
        {

            MemoryStream ms = new MemoryStream(bytes);
            XmlSerializer serializer = new XmlSerializer(typeof(SLStandardDataPacket));

            SLStandardDataPacket description2 = (SLStandardDataPacket)serializer.Deserialize(ms);

            return description2;
        }

    }
}
