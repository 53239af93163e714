/*
 * Runs a minimal SOAP endpoint on HttpListener for one notification operation. Start opens the
 * listener at the address given to SetBaseaddress and hands it to a background thread that loops
 * in Serve, and Stop closes it, which ends that loop. Serve reads the first element inside the
 * envelope's Body as the subclass's RequestType and passes it to Handle. It then serializes
 * whatever object Handle returns into a new envelope. The two subclasses differ only in their
 * request type and in which object of the Service call they return.
 */
using System;
using System.Net;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace torneLioSunrise
{
    /// <summary>
    /// Serves one operation of the SmsNotification interface at its URL: each SOAP POST has its
    /// body element read as the operation's request and is answered with the operation's
    /// response, or with a SOAP fault when it cannot be read.
    /// </summary>
    public abstract class OzWebServiceHost
    {
        /// <summary>
        /// Must be assigned before Start, since Start and Serve log through it.
        /// </summary>
        public OzError MyError;
        protected readonly SmsNotification Service = new SmsNotificationService();
        private string url;
        private HttpListener listener;

        public void SetBaseaddress(string url)
        {
            this.url = url;
        }

        protected abstract Type RequestType { get; }

        /// <summary>
        /// The operation's answer to the request: the element the reply's body holds.
        /// </summary>
        protected abstract object Handle(object request);

        public void Start()
        {
            try
            {
                listener = new HttpListener();
                listener.Prefixes.Add(url.TrimEnd('/') + "/");
                listener.Start();
                // The listener goes in as thread state, so the loop keeps its own reference after
                // Stop clears the field; a background thread does not keep the process alive.
                new Thread(Serve) { IsBackground = true, Name = GetType().Name }.Start(listener);
                MyError.Logger.Log("Listening on " + url);
            }
            catch (Exception ex)
            {
                // Left null so a later Stop does nothing.
                listener = null;
                MyError.Logger.Log("Cannot listen on " + url + ": " + ex.Message);
            }
        }

        public void Stop()
        {
            if (listener != null)
            {
                // Closing makes the blocked GetContext throw, which returns from Serve.
                listener.Close();
                listener = null;
            }
        }

        private void Serve(object state)
        {
            HttpListener httpListener = (HttpListener)state;
            while (httpListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = httpListener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string reply;
                try
                {
                    XmlDocument envelope = new XmlDocument();
                    envelope.Load(context.Request.InputStream);
                    // Picks the first child element of the root's Body by local name, so any SOAP
                    // namespace prefix is accepted.
                    XmlNode request = envelope.SelectSingleNode("/*/*[local-name()='Body']/*");
                    object response = Handle(new XmlSerializer(RequestType).Deserialize(new XmlNodeReader(request)));
                    XmlDocument body = new XmlDocument();
                    using (XmlWriter writer = body.CreateNavigator().AppendChild())
                    {
                        new XmlSerializer(response.GetType()).Serialize(writer, response);
                    }
                    // Only the element's markup, without an XML declaration, so it can be placed
                    // inside the Body below.
                    reply = body.DocumentElement.OuterXml;
                    context.Response.StatusCode = 200;
                }
                catch (Exception ex)
                {
                    MyError.Logger.Log(GetType().Name + ": " + ex.Message);
                    // Escaping keeps characters such as < or & in the exception text from breaking
                    // the reply's XML.
                    reply = "<soapenv:Fault><faultcode>soapenv:Client</faultcode><faultstring>" + System.Security.SecurityElement.Escape(ex.Message) + "</faultstring></soapenv:Fault>";
                    context.Response.StatusCode = 500;
                }
                // Both branches are wrapped in the same envelope and sent as UTF-8.
                byte[] data = System.Text.Encoding.UTF8.GetBytes("<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Body>" + reply + "</soapenv:Body></soapenv:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        }
    }

    public class OzWebServiceHost_notifySmsReception : OzWebServiceHost
    {
        protected override Type RequestType { get { return typeof(notifySmsReceptionRequest); } }

        protected override object Handle(object request)
        {
            return Service.notifySmsReception((notifySmsReceptionRequest)request);
        }
    }

    public class OzWebServiceHost_notifySmsDeliveryReceipt : OzWebServiceHost
    {
        protected override Type RequestType { get { return typeof(notifySmsDeliveryReceiptRequest); } }

        protected override object Handle(object request)
        {
            // Returns the inner response element rather than the wrapper the call returns.
            return Service.notifySmsDeliveryReceipt((notifySmsDeliveryReceiptRequest)request).notifySmsDeliveryReceiptResponseElement;
        }
    }
}
