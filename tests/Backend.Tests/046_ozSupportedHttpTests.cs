/*
 * Starts an ozSupportedHttpListener on a free local port, posts a urlencoded form to it with a
 * WebClient and checks the round trip. The callback given to BeginGetContext reads the same
 * request three times in a row: through the logger, through a raw StreamReader, and through the
 * form parser. The raw read and the parsed POSTQUERYSTRING both hold the whole body, so the
 * request stream can be consumed more than once. The reply echoes the action field from the body
 * and q from the query string.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CyneTra;
using ozSupportedHttp;
using Xunit;

namespace Backend.Tests
{
    public class ozSupportedHttpTests
    {
        [Fact]
        public void ListenerServesRequestAndItsBodyCanBeReadTwice()
        {
            int port = ConnectionServer.FreePort();

            ozSupportedHttpListener listener = new ozSupportedHttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string logged = null;
            ozHashtable form = new ozHashtable();
            // The callback runs on another thread. It sets logged and form before it writes the
            // response, so both are set once UploadString has returned.
            listener.BeginGetContext(result =>
            {
                ozSupportedHttpListener l = (ozSupportedHttpListener)result.AsyncState;
                ozSupportedHttpListenerContext context = l.EndGetContext(result);
                OzLogger logger = new OzLogger("Backend", "1.0", "http");
                StringBuilder log = new StringBuilder();
                logger.LogHttpRequest(context, log);
                logged = new StreamReader(context.Request.InputStream).ReadToEnd();
                form.FromHttpRequest(context, Encoding.UTF8, true, false);
                // ACTION finds the body's lower-case action field, and %20 is decoded, so the
                // reply reads "action=Deliver Msg;q=7". The q value comes from the URL's query
                // string.
                CyneTraHttp.ServeHtmlText(context, new StringBuilder("action=" + form.GetString("ACTION") + ";q=" + form.GetString("q")));
                context.Response.Close();
            }, listener);

            string answer;
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                answer = client.UploadString("http://127.0.0.1:" + port + "/in?q=7", "action=Deliver%20Msg&x=1");
            }
            listener.Close();

            Assert.Equal("action=Deliver Msg;q=7", answer);
            Assert.Equal("action=Deliver%20Msg&x=1", logged);
            Assert.Equal("action=Deliver%20Msg&x=1", form.GetString("POSTQUERYSTRING"));
        }
    }
}
