/*
 * Sends EMX requests over SOAP through the framework's SoapHttpClientProtocol. Each request object
 * is written bare as the SOAP body element, posted with the SOAPAction named on its method, and
 * the one returned element is cast to the response type. The constructor takes the endpoint URL
 * from application settings. ImplSmsSend swaps in a URL given by the caller for a single call.
 */
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace evreNo.EmxServiceReference
{
    /// <summary>
    /// Client of the EMX web service (.asmx): document/literal, each call's request and response
    /// are the schema types of createclasses.cs, bare in the SOAP body.
    /// </summary>
    [WebServiceBinding(Name = "EmxServiceSoap", Namespace = "http://api.managedtext.com/EmxServices")]
    public class EmxService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Both the parameter and the return element are qualified with this schema namespace, not
        /// the binding's namespace.
        /// </summary>
        private const string EmxNamespace = "http://www.infracast.com/schemas/emx/v10_2";

        public EmxService()
        {
            Url = Properties.Settings.Default.evreNo_EmxServiceReference_EmxService;
        }

        [SoapDocumentMethod("http://api.managedtext.com/EmxServices/Ping", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("pingResponse", Namespace = EmxNamespace)]
        public EmxPingResponse Ping([XmlElement(Namespace = EmxNamespace)] EmxPingRequest pingRequest)
        {
            // Invoke returns the response's out values as an array; with bare parameters, item 0
            // is the whole response element.
            return (EmxPingResponse)Invoke("Ping", new object[] { pingRequest })[0];
        }

        [SoapDocumentMethod("http://api.managedtext.com/EmxServices/SendSMS", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("sendSmsResponse", Namespace = EmxNamespace)]
        public EmxSendSmsResponse SendSMS([XmlElement(Namespace = EmxNamespace)] EmxSendSmsRequest sendSmsRequest)
        {
            return (EmxSendSmsResponse)Invoke("SendSMS", new object[] { sendSmsRequest })[0];
        }
    }

    /// <summary>
    /// Sends through the EMX service at the given URL.
    /// </summary>
    public static class ImplSmsSend
    {
        public static EmxSendSmsResponse SendSmsText(EmxSendSmsRequest request, string url)
        {
            // The initializer runs after the constructor, so the given URL replaces the one from
            // settings; the using block disposes the client after its one call.
            using (EmxService service = new EmxService { Url = url })
            {
                return service.SendSMS(request);
            }
        }
    }
}
