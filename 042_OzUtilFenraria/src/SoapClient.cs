using System;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace OzUtilFenraria
{
    /// <summary>
    /// Base of the provider's service clients: a call posts the request object as the SOAP body's
    /// element (document/literal, child elements unqualified) to the endpoint and reads the
    /// response element back into the response type; a SOAP fault is thrown as its faultstring.
    /// The address's scheme decides the transport (https for the provider), so the binding is not kept.
    /// </summary>
    public abstract class SoapClient
    {
        public const string Namespace = "http://webservice.fenraria.com.br";
        private readonly Uri address;

        protected SoapClient(Binding binding, EndpointAddress remoteAddress)
        {
            address = remoteAddress.Uri;
        }

        protected TResponse Invoke<TResponse>(object request)
        {
            StringWriter envelope = new StringWriter();
            envelope.Write("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>");
            using (XmlWriter writer = XmlWriter.Create(envelope, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                new XmlSerializer(request.GetType()).Serialize(writer, request);
            }
            envelope.Write("</soap:Body></soap:Envelope>");

            HttpWebRequest http = (HttpWebRequest)WebRequest.Create(address);
            http.Method = "POST";
            http.ContentType = "text/xml; charset=utf-8";
            http.Headers.Add("SOAPAction", "\"\"");
            byte[] data = System.Text.Encoding.UTF8.GetBytes(envelope.ToString());
            using (Stream stream = http.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            XmlDocument response = new XmlDocument();
            try
            {
                using (WebResponse webResponse = http.GetResponse())
                {
                    response.Load(webResponse.GetResponseStream());
                }
            }
            catch (WebException ex)
            {
                if (ex.Response == null) throw;
                response.Load(ex.Response.GetResponseStream());
                XmlNode fault = response.SelectSingleNode("//*[local-name()='faultstring']");
                throw new FaultException(fault != null ? fault.InnerText : ex.Message);
            }
            XmlNode body = response.SelectSingleNode("/*/*[local-name()='Body']/*");
            return (TResponse)new XmlSerializer(typeof(TResponse)).Deserialize(new XmlNodeReader(body));
        }
    }

    /// <summary>
    /// What every operation answers: result (a Results code) and its description.
    /// </summary>
    public class responseGeneric
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public int result;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string resultDesc;
    }

    public static class ResultsUtil
    {
        /// <summary>
        /// The name of a Results code, e.g. "AuthFail" for 92.
        /// </summary>
        public static string GetResult(int result)
        {
            return Enum.IsDefined(typeof(Results), result) ? ((Results)result).ToString() : "Unknown result " + result;
        }
    }
}
