/*
 * Declares the request shape of the send operation and a client that submits one message per call.
 * The client copies every argument unchanged into a sendMessageRequest and returns the generic
 * response found under return. A second namespace holds a client for the test service that
 * inherits all of this and differs only in the binding and address its caller supplies.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace OzUtilFenraria.FenrariaSend
{
    /// <summary>
    /// schedule and expire as "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    [XmlRoot("sendMessage", Namespace = SoapClient.Namespace)]
    public class sendMessageRequest
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string token;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string from;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string to;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string id;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string schedule;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public int type;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public int validity;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string expire;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string msg;
    }

    [XmlRoot("sendMessageResponse", Namespace = SoapClient.Namespace)]
    public class sendMessageResponse
    {
        [XmlElement("return", Form = XmlSchemaForm.Unqualified)] public responseGeneric @return;
    }

    internal class WSSendClient : SoapClient
    {
        public WSSendClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) {}

        /// <summary>
        /// Nothing is checked here; a null string is left out of the XML, and the result is null if
        /// the response has no return element.
        /// </summary>
        public responseGeneric sendMessage(string token, string from, string to, string id, string schedule, int type, int validity, string expire, string msg)
        {
            return Invoke<sendMessageResponse>(new sendMessageRequest {
                token = token, from = from, to = to, id = id, schedule = schedule, type = type, validity = validity, expire = expire, msg = msg
            }).@return;
        }
    }
}

namespace OzUtilFenraria.FenrariaSendTest
{
    /// <summary>
    /// The provider's test service: the same sendMessage as WSSend.
    /// </summary>
    internal class WSSendTestClient : FenrariaSend.WSSendClient
    {
        /// <summary>
        /// Adds no members, so the test service gets its own client type with identical calls.
        /// </summary>
        public WSSendTestClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) {}
    }
}
