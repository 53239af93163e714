/*
 * Declares the request and response shapes of three receive-side SOAP operations: counting waiting
 * incoming messages, fetching them, and asking the status of one sent message. It also declares a
 * client with one method per operation. Each method wraps its arguments in a request whose XmlRoot
 * names the operation, passes it to the SoapClient base's Invoke, and returns the object under the
 * response's return element. Every request carries the session token, and all three payload types
 * derive from responseGeneric.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace OzUtilFenraria.FenrariaReceive
{
    public class responseMOsCount : responseGeneric
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public int MOsCount;
    }

    /// <summary>
    /// An incoming message; datetime as the provider writes it ("yyyy-MM-dd HH:mm:ss").
    /// </summary>
    public class mo
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string sender;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string datetime;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string msg;
    }

    public class responseMOs : responseGeneric
    {
        /// <summary>
        /// XmlElement on an array flattens it into repeated mos elements; the field stays null when
        /// none arrive.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public mo[] mos;
    }

    public class responseStatus : responseGeneric
    {
        /// <summary>
        /// This array is flattened the same way, from repeated status elements holding integers.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public int[] status;
    }

    [XmlRoot("messageReceiveCount", Namespace = SoapClient.Namespace)]
    public class messageReceiveCountRequest
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string token;
    }

    [XmlRoot("messageReceiveCountResponse", Namespace = SoapClient.Namespace)]
    public class messageReceiveCountResponse
    {
        [XmlElement("return", Form = XmlSchemaForm.Unqualified)] public responseMOsCount @return;
    }

    [XmlRoot("messageReceive", Namespace = SoapClient.Namespace)]
    public class messageReceiveRequest
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string token;
        /// <summary>
        /// Goes out as a long, while the count reply is read as an int.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public long quantity;
    }

    [XmlRoot("messageReceiveResponse", Namespace = SoapClient.Namespace)]
    public class messageReceiveResponse
    {
        [XmlElement("return", Form = XmlSchemaForm.Unqualified)] public responseMOs @return;
    }

    [XmlRoot("getMessageStatusById", Namespace = SoapClient.Namespace)]
    public class getMessageStatusByIdRequest
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string token;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string id;
    }

    [XmlRoot("getMessageStatusByIdResponse", Namespace = SoapClient.Namespace)]
    public class getMessageStatusByIdResponse
    {
        [XmlElement("return", Form = XmlSchemaForm.Unqualified)] public responseStatus @return;
    }

    // operations of the contract that nothing calls
    public class getMessageStatusByPeriodRequest {}
    public class getMessageStatusByPeriodResponse {}
    public class getMessageStatusByBatchRequest {}
    public class getMessageStatusByBatchResponse {}
    public class getCreditRequest {}
    public class getCreditResponse {}
    public class messageReceiveByDateRequest {}
    public class messageReceiveByDateResponse {}
    public class messageReceiveCountByDateRequest {}
    public class messageReceiveCountByDateResponse {}

    internal class WSReceiveClient : SoapClient
    {
        public WSReceiveClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) {}

        public responseMOsCount messageReceiveCount(string token)
        {
            return Invoke<messageReceiveCountResponse>(new messageReceiveCountRequest { token = token }).@return;
        }

        /// <summary>
        /// quantity is passed through unchanged; no limit is applied here.
        /// </summary>
        public responseMOs messageReceive(string token, long quantity)
        {
            return Invoke<messageReceiveResponse>(new messageReceiveRequest { token = token, quantity = quantity }).@return;
        }

        public responseStatus getMessageStatusById(string token, string id)
        {
            // The id is sent as the string it was given, and the status codes come back as an int
            // array.
            return Invoke<getMessageStatusByIdResponse>(new getMessageStatusByIdRequest { token = token, id = id }).@return;
        }
    }
}
