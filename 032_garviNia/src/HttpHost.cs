/*
 * Receives HTTP requests on one URL prefix. A dedicated thread blocks on the listener and hands
 * each context to the thread pool, where the body is read, optionally logged and passed to
 * ContextReceived subscribers, and the response is then closed. Configure must be called before
 * Start, because it creates the listener and registers the prefix.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;
using System.Xml.Serialization;
using System.IO;
using System.Text;

using ozSMSServer;

namespace garviNia
{
    internal class HttpHost
    {
        public event EventHandler<HttpContext> ContextReceived;
        private string _url;
        private Thread _clientListener;
        private volatile bool _running;
        private Main _provider;
        private HttpListener _httpListener;

        public bool Running
        {
            get { return _running; }
        }

        public void Configure(Main provider, string url)
        {
            _url = url;
            _provider = provider;
            _httpListener = new HttpListener();
            _httpListener.Prefixes.Add(url);
        }

        public void Start()
        {
            _httpListener.Start();
            _clientListener = new Thread(ClientListener);
            _clientListener.Start();
            // _running is set after the thread starts, but the do-while loop makes at least one
            // GetContext call regardless.
            _running = true;
        }

        public void Stop()
        {
            // Stopping the listener makes a blocked GetContext throw. The empty catch swallows
            // that, and the loop ends when it next sees _running false.
            _httpListener.Stop();
            _running = false;
        }

        private void ClientListener()
        {
            do
            {
                try
                {
                    var context = _httpListener.GetContext();
                    // Handing the context off keeps this thread free to accept the next connection
                    // while earlier requests are still being processed.
                    ThreadPool.QueueUserWorkItem(ProcessRequest, context);
                }
                catch
                {
                }

            } while (_running);
        }

        private void ProcessRequest(object listenerContext)
        {
            var context = (HttpListenerContext)listenerContext;
            var memStream = new MemoryStream();

            var body = string.Empty;

            if (context.Request.InputStream != Stream.Null)
            {
                // Reads the whole body in 1024-byte chunks; disposing the reader also closes the
                // request's input stream.
                using (var br = new BinaryReader(context.Request.InputStream))
                {
                    var buf = new byte[1024];
                    int readBytes;
                    while ((readBytes = br.Read(buf, 0, buf.Length)) > 0)
                    {
                        memStream.Write(buf, 0, readBytes);
                    }
                }
                body = Encoding.UTF8.GetString(memStream.ToArray());
            }
			
            if (_provider.SmsServer.CanLogComm)
            {
                // Logged with the "->" marker as an incoming message: request line, then headers,
                // then body.
                var logmessage = context.Request.HttpMethod + " " + context.Request.Url + " HTTP/" + context.Request.ProtocolVersion + "\r\n";
                logmessage += context.Request.Headers.ToString();
                logmessage += body;
                _provider.SmsServer.Logwriter.Log("->", logmessage);
            }

            var httpContext = new HttpContext { HttpBody = body };
            // Subscribers run synchronously on this pool thread, before any response is written.
            OnContextReceived(httpContext);

            // When no response body is produced, nothing is written; the response is closed either
            // way, so the caller gets its answer.
            var resp = GetResponseBody();
            if (!string.IsNullOrEmpty(resp)) WriteResponse(context, resp);
            context.Response.Close();
            
        }

        private void WriteResponse(HttpListenerContext context, string response)
        {
            var buffer = Encoding.UTF8.GetBytes(response);
            context.Response.Headers.Add("Server", _provider.SmsServer.ProductName + " HTTP Server");
            // The length must be set before anything is written to the output stream. Content-Type
            // comes from the provider's OutgoingResponse.
            context.Response.ContentLength64 = buffer.Length;
            context.Response.Headers.Add("Content-Type", _provider.OutgoingResponse);
            context.Response.Headers.Add("Server", _provider.SmsServer.ProductName + "/" + _provider.SmsServer.ProductVersion);
            context.Response.OutputStream.Write(buffer, 0, buffer.Length);
        }

        private void OnContextReceived(HttpContext e)
        {
            var handler = ContextReceived;
            if (handler != null)
                handler(this, e);
        }

        private string GetResponseBody()
        {
            // Both branches return null, so with the shown code no body is written for any
            // template.
            if(_provider.CurrentTemplate == Template.InfoBlast)
            {
                return null;
            }
            
            return null;
        }
    }

    /// <summary>
    /// Carries the UTF-8 decoded request body to ContextReceived subscribers; a request with no
    /// body gives an empty string.
    /// </summary>
    internal class HttpContext : EventArgs
    {
        public string HttpBody { get; set; }
    }
}
