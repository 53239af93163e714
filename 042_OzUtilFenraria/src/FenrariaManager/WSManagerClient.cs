/*
 * Declares the XML shapes of the authentication SOAP call and a client that sends it.
 * getAuthentication fills a request, lets the SoapClient base serialize and send it, and returns
 * the wsToken read from the response's return element. The empty classes below have no fields and
 * no XmlRoot, and the client does not use them.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace OzUtilFenraria.FenrariaManager
{
    /// <summary>
    /// The session token getAuthentication gives and the time the provider last renewed it.
    /// </summary>
    public class wsToken : responseGeneric
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string token;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public DateTime lastUpdate;
    }

    /// <summary>
    /// The root name and namespace identify the operation; child elements are unqualified.
    /// </summary>
    [XmlRoot("getAuthentication", Namespace = SoapClient.Namespace)]
    public class getAuthenticationRequest
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string login;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string password;
    }

    [XmlRoot("getAuthenticationResponse", Namespace = SoapClient.Namespace)]
    public class getAuthenticationResponse
    {
        [XmlElement("return", Form = XmlSchemaForm.Unqualified)] public wsToken @return;
    }

    // operations of the contract that nothing calls
    public class cancelScheduleMessageByBatchRequest {}
    public class cancelScheduleMessageByBatchResponse {}
    public class cancelScheduleMessageByPeriodRequest {}
    public class cancelScheduleMessageByPeriodResponse {}
    public class cancelScheduleMessageByIdsRequest {}
    public class cancelScheduleMessageByIdsResponse {}

    internal class WSManagerClient : SoapClient
    {
        public WSManagerClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) {}

        public wsToken getAuthentication(string login, string password)
        {
            // Gives null when the response carries no return element.
            return Invoke<getAuthenticationResponse>(new getAuthenticationRequest { login = login, password = password }).@return;
        }
    }
}
