/*
 * Runs an HttpListener on a background thread to receive SOAP notifications. SetBaseaddress must
 * run before Start; otherwise adding the null prefix throws and Start only reports the error. Stop
 * closes the listener, which makes the waiting GetContext throw and the serving thread end. For
 * each request, the first child of the SOAP Body is deserialised and passed to the notification
 * service. The caller gets an empty envelope with status 200, or a SOAP fault with status 500.
 * Start, Stop and their failures are reported through the OzError passed in.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace evreNo
{
    /// <summary>
    /// Serves the SmsNotification contract at the listen URL: every SOAP POST, whatever its action
    /// (the contract's Action "*"), has the element in its body read as an EmxSendSMSNotification
    /// and handed to SmsNotificationService, and is answered with an empty SOAP body.
    /// </summary>
    public class WebServiceHost
    {
        private readonly OzError _error;
        private readonly SmsNotification _service = new SmsNotificationService();
        private string _prefix;
        private string _url;
        private HttpListener _listener;

        public WebServiceHost(OzError error)
        {
            _error = error;
        }

        public void SetBaseaddress(string url)
        {
            _url = url;
            _prefix = url.TrimEnd('/') + "/";
        }

        public void Start()
        {
            try
            {
                _listener = new HttpListener();
                _listener.Prefixes.Add(_prefix);
                _listener.Start();
                // The listener is passed as the thread's argument, not read from the field, so
                // Stop setting _listener to null cannot leave the loop holding null.
                new Thread(Serve) { IsBackground = true, Name = "EMX notifications" }.Start(_listener);
                _error.Report(OzError.EVRENO_INFO_SERVICEHOSTSTARTED, "MSG", _url);
            }
            catch (Exception ex)
            {
                // A failed start leaves no listener for Stop to close.
                _listener = null;
                _error.Report(OzError.EVRENO_ERROR_ERRORSTARTINGSERVICEHOST, "MSG", ex.Message);
            }
        }

        public void Stop()
        {
            try
            {
                if (_listener != null) _listener.Close();
                _listener = null;
                _error.Report(OzError.EVRENO_INFO_SERVICEHOSTSTOPPED);
            }
            catch (Exception ex)
            {
                _error.Report(OzError.EVRENO_ERROR_ERRORSTOPPINGSERVICEHOST, "MSG", ex.Message);
            }
        }

        private void Serve(object state)
        {
            HttpListener listener = (HttpListener)state;
            // IsListening becomes false once the listener is closed.
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // After Close, GetContext throws; returning here ends the background thread.
                    return;
                }
                try
                {
                    XmlDocument envelope = new XmlDocument();
                    envelope.Load(context.Request.InputStream);
                    // Body is looked up in the root element's own namespace. If there is no Body,
                    // [0] yields null and the next line throws, which produces a fault reply.
                    XmlNode body = envelope.GetElementsByTagName("Body", envelope.DocumentElement.NamespaceURI)[0];
                    XmlElement element = (XmlElement)body.SelectSingleNode("*");
                    // The serializer's root is set to the received element's name and namespace,
                    // so any operation element is accepted as long as its content fits
                    // EmxSendSMSNotification.
                    XmlSerializer serializer = new XmlSerializer(typeof(EmxSendSMSNotification), new XmlRootAttribute(element.LocalName) { Namespace = element.NamespaceURI });
                    _service.ReceiveSMSNotification((EmxSendSMSNotification)serializer.Deserialize(new XmlNodeReader(element)));
                    Reply(context, 200, "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body/></soap:Envelope>");
                }
                catch (Exception ex)
                {
                    _error.Logger.Log("Notification not read: " + ex.Message);
                    // The message is escaped so characters such as < or & keep the fault XML
                    // well-formed.
                    Reply(context, 500, "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault><faultcode>soap:Client</faultcode><faultstring>" + System.Security.SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>");
                }
            }
        }

        private static void Reply(HttpListenerContext context, int status, string soap)
        {
            try
            {
                // The length must be counted in bytes, not characters, because UTF-8 uses several
                // bytes for non-ASCII characters.
                byte[] body = System.Text.Encoding.UTF8.GetBytes(soap);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                // Errors while replying are swallowed, so one failed response cannot end the
                // serving loop.
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
