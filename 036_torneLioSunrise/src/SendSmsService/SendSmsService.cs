/*
 * Builds a SendSms SOAP request as text, posts it over HTTP with Basic authentication, and reads
 * the reply into plain result objects. The caller fills ChargingInformation and SmppParam and
 * passes them to sendSms. sendSms returns one SubmitResult per result element of the response,
 * each holding the messageInfo entries under that element. A SOAP fault or transport error
 * surfaces as a WebException, so no partial result is returned.
 */
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;
using torneLioSunrise.SendSmsService;

namespace torneLioSunrise.SendSmsService
{
    /// <summary>
    /// sendSms writes amount only when amountSpecified is true; any string field left null is left
    /// out of the request.
    /// </summary>
    public class ChargingInformation
    {
        public string description;
        public string currency;
        public decimal amount;
        public bool amountSpecified;
        public string code;
    }

    public class SmppParam
    {
        public string key;
        public string @string;
    }

    public class MessageInfo
    {
        public string submitResult;
        public string submitResultDesc;
    }

    public class SubmitResult
    {
        public MessageInfo[] messageInfo;
    }
}

namespace torneLioSunrise
{
    /// <summary>
    /// Sends through the Parlay X 3.1 SendSms service with the operator's extensions (SMPP
    /// parameters in, one SubmitResult per address out), account in HTTP Basic authentication.
    /// The message text arrives XML-escaped from Main, so it goes into the request as it is;
    /// every other value is escaped here.
    /// </summary>
    public static class ImplSmsSend
    {
        /// <summary>
        /// Only the sendSms element is put in this namespace under the loc prefix. Its children
        /// carry no prefix and no default namespace, so they are unqualified.
        /// </summary>
        private const string SendNamespace = "http://www.csapi.org/schema/parlayx/sms/send/v3_1/local";

        /// <summary>
        /// addresses and smppParameters are iterated without null checks and must be arrays,
        /// possibly empty. correlator is written only when receiptRequest is true.
        /// </summary>
        public static SubmitResult[] sendSms(Main main, string userName, string password, string url, string[] addresses, string senderName,
                                             ChargingInformation charging, string message, string correlator, bool receiptRequest, SmppParam[] smppParameters)
        {
            StringBuilder body = new StringBuilder();
            body.Append("<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Body>");
            body.Append("<loc:sendSms xmlns:loc=\"" + SendNamespace + "\">");
            foreach (string address in addresses)
            {
                // Each address becomes its own addresses element with a tel: prefix. An empty
                // array writes none.
                body.Append(Element("addresses", "tel:" + address));
            }
            body.Append(Element("senderName", senderName));
            // With null charging the whole charging element is left out.
            if (charging != null)
            {
                // Invariant culture keeps the decimal point a dot on any machine, so 1.50 is never
                // sent as 1,50.
                body.Append("<charging>" + Element("description", charging.description) + Element("currency", charging.currency)
                            + (charging.amountSpecified ? Element("amount", charging.amount.ToString(System.Globalization.CultureInfo.InvariantCulture)) : "")
                            + Element("code", charging.code) + "</charging>");
            }
            body.Append("<message>" + message + "</message>");
            if (receiptRequest)
            {
                // The receipt request names only the interface and the correlator and sends no
                // endpoint. A null correlator drops that element.
                body.Append("<receiptRequest>" + Element("interfaceName", "notifySmsDeliveryReceipt") + Element("correlator", correlator) + "</receiptRequest>");
            }
            // Each parameter gets its own smppParameters element, in array order.
            foreach (SmppParam parameter in smppParameters)
            {
                body.Append("<smppParameters>" + Element("key", parameter.key) + Element("string", parameter.@string) + "</smppParameters>");
            }
            body.Append("</loc:sendSms></soapenv:Body></soapenv:Envelope>");

            if (main.SmsServer.CanLogComm) main.SmsServer.Logwriter.Log("SendSms request to " + url + ": " + body);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers.Add("SOAPAction", "\"\"");
            // The credentials go only in this header and are not part of the logged body. They are
            // UTF-8 bytes of "user:password" in Base64.
            request.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password)));
            byte[] data = Encoding.UTF8.GetBytes(body.ToString());
            // Writing and closing the request stream before GetResponse sends the body.
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }

            XmlDocument response = new XmlDocument();
            try
            {
                using (WebResponse webResponse = request.GetResponse())
                {
                    response.Load(webResponse.GetResponseStream());
                }
            }
            catch (WebException ex)
            {
                // a SOAP fault comes with status 500: its faultstring is the error
                if (ex.Response == null) throw;
                response.Load(ex.Response.GetResponseStream());
                // Matching on local-name finds faultstring whatever prefix or namespace the fault
                // uses. If there is none, the original exception message is used.
                XmlNode fault = response.SelectSingleNode("//*[local-name()='faultstring']");
                throw new WebException(fault != null ? fault.InnerText : ex.Message);
            }
            if (main.SmsServer.CanLogComm) main.SmsServer.Logwriter.Log("SendSms response: " + response.OuterXml);

            // local-name matching ignores the response namespaces. A response with no result
            // elements gives an empty array, not null.
            XmlNodeList results = response.SelectNodes("//*[local-name()='sendSmsResponse']/*[local-name()='result']");
            SubmitResult[] submitResults = new SubmitResult[results.Count];
            for (int i = 0; i < results.Count; i++)
            {
                XmlNodeList infos = results[i].SelectNodes("*[local-name()='messageInfo']");
                submitResults[i] = new SubmitResult { messageInfo = new MessageInfo[infos.Count] };
                for (int j = 0; j < infos.Count; j++)
                {
                    submitResults[i].messageInfo[j] = new MessageInfo {
                        submitResult = Text(infos[j], "submitResult"),
                        submitResultDesc = Text(infos[j], "submitResultDesc")
                    };
                }
            }
            return submitResults;
        }

        private static string Element(string name, string value)
        {
            // A null value leaves the element out, while an empty string writes an empty element.
            // SecurityElement.Escape turns A&B into A&amp;B.
            return value == null ? "" : "<" + name + ">" + SecurityElement.Escape(value) + "</" + name + ">";
        }

        private static string Text(XmlNode node, string name)
        {
            XmlNode child = node.SelectSingleNode("*[local-name()='" + name + "']");
            // A missing child yields an empty string, not null, so callers can read submitResult
            // without a null check.
            return child == null ? "" : child.InnerText;
        }
    }
}
