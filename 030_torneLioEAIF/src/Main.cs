/*
 * Runs an EAIF MMS connection in both directions. Outgoing messages go through OnSubmit, which
 * encodes the message and POSTs it to the configured terminating URL. Incoming traffic arrives at
 * an HTTP listener that OnConnect opens on the configured listening prefix. Each incoming request
 * is either a delivery report, which is handed to SmsServer, or an MMS, which is stored on disk,
 * decoded and handed on as a received message. OnConfigure must run before OnConnect because the
 * listener prefix comes from WsUrl. Incoming requests are handled one at a time under requestLock,
 * which also protects the shared path field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using CyneTra;
using ozConnectionAPI;
using quareZo;

namespace torneLioEAIF
{
    public class Main : OzConnectionEventsImpl
    {
        /// <summary>
        /// Created on first request by OnGetConfigformControl and reused after that.
        /// </summary>
        private TorneLioEaifConfigForm configForm;
        /// <summary>
        /// Set only in OnInit, and only when SmsServer exists at that point; SendRequest reports
        /// connection failures through it.
        /// </summary>
        private OzError myError;
        /// <summary>
        /// Held while an incoming HTTP request is processed, so at most one request runs
        /// ProcessRequest at a time even though many accepts can be pending.
        /// </summary>
        private readonly object requestLock = new object();
        /// <summary>
        /// Set to null by UnregisterWebserver, which is how callbacks still in flight learn to
        /// stop.
        /// </summary>
        protected ozSupportedHttp.ozSupportedHttpListener Listener;

        protected string WsUrl;
        /// <summary>
        /// The URL that every outgoing MMS is POSTed to.
        /// </summary>
        protected string TerminatingAa;

        protected string HttpUserName;
        protected string HttpPassword;
        /// <summary>
        /// Holds the storage folder of the message currently being received; each incoming MMS
        /// overwrites it.
        /// </summary>
        private string path = "";

        public override System.Windows.Forms.Form OnGetConfigformControl()
        {
            return configForm ?? (configForm = new TorneLioEaifConfigForm());
        }

        public override String OnGetConfigFormControlName()
        {
            return "torneLioEAIF.torneLioEAIF_ConfigForm";
        }

        public override void OnInit()
        {
            Description.ServiceProviderConnectionName = "EAIF Connection";
            Description.ServiceProviderConnectionDescription =
                "The EAIF connection allows you to send MMS messages to cellphones. The messages are submitted over the Internet. The messages are submitted using the EAIF protocol.";
            Description.ServiceProviderProtocol = "EAIFMMS";
            Description.ServiceProviderConnectionIcon80X56 = "eaif.gif";

            Description.Page = "IP MMS connections (MMS)";
            Description.LicenceName = "EAI";
            Description.Order = 29;

            if (SmsServer != null)
            {
                myError = new OzError(SmsServer.Logwriter);
            }
        }

        public override String OnGetNiceName()
        {
            return SmsServer.NiceName;
        }

        /// <summary>
        /// Reads the four settings into fields, and any validation problems are collected in error.
        /// The two URL settings fall back to local port 8189 defaults, and both credentials default
        /// to empty.
        /// </summary>
        public override void OnConfigure(ozHashtable settings, StringBuilder error)
        {

            OzValueProperties ozProp;

            ozProp = OzValueValidator.CheckValue(SmsServer.Logwriter,
                             "tbListeningAddress",
                             settings,
                             null,
                             "http://+:8189/",
                             true, true, false,
                             OzValueValidator.ValueCheckGeneral,
                             false,
                             error);

            WsUrl = ozProp.GetStringParamValue;

            ozProp = OzValueValidator.CheckValue(SmsServer.Logwriter,
                             "TbTerminatingAA",
                             settings,
                             null,
                             "http://127.0.0.1:8189/",
                             true, true, false,
                             OzValueValidator.ValueCheckGeneral,
                             false,
                             error);

            TerminatingAa = ozProp.GetStringParamValue;

            ozProp = OzValueValidator.CheckValueOptDef(
                             SmsServer.Logwriter,
                             "HTTPUserName",
                             settings,
                             "",
                             error);
            HttpUserName = ozProp.GetStringParamValue;

            ozProp = OzValueValidator.CheckValueOptDef(
                             SmsServer.Logwriter,
                             "PasswordHTTP",
                             settings,
                             "",
                             error);
            HttpPassword = ozProp.GetStringParamValue;
        }
        /// <summary>
        /// Returns 0 when the MMSC answers 204 with an empty body, 2 when no response could be read
        /// and SendRequest substituted "-", and 1 in every other case, including a non-204 status,
        /// a non-empty body or a failure before sending.
        /// </summary>
        public override int OnSubmit(OzConnectionSMS env, ref int errorCode, ref string errorMessage)
        {
            // The message's working folder lives under InstanceDir/MMS and is named after the
            // message id.
            String path = SmsServer.InstanceDir + CyneTraStrings.FileSep + "MMS" + CyneTraStrings.FileSep + env.MessageId;
            MMSMessage mms = new MMSMessage(path, env.Sender, env.Receiver, env.MessageData)
                {
                    hMessageId = env.MessageId,
                    hTransactionId = CyneTraStrings.RandomString()
                };
            // The MMSC's delivery reports carry this id back (x-nokia-mmsc-message-id).
            env.CallbackId = mms.hMessageId;

            // Each header string already holds "name: value", the form that
            // WebHeaderCollection.Add(string) parses.
            byte[] data = EaifEncoder.EncodeMessage(mms);
            string[] headers = new string[]
                {
                    "x-nokia-mmsc-message-id: " + mms.hMessageId + "\r\n",
                    "x-nokia-mmsc-version: 1.1\r\n",
                    "x-nokia-mmsc-message-type: MultiMediaMessage\r\n"
                };
            string response;
            if (SendRequest(TerminatingAa, "application/vnd.wap.mms-message", headers, data, out response, ref errorMessage))
            {
                if (response == "")
                {
                    return 0;
                }
                if (response == "-")
                {
                    return 2;
                }
            }
            return 1;
        }

        /// <summary>
        /// Returns true with response "" when the request succeeds with status 204 and an empty
        /// body. When reading the response fails it returns true with response "-". Every other
        /// outcome returns false with response "". Only a failure before or while sending sets
        /// errorMessage.
        /// </summary>
        private bool SendRequest(string urlBase, string contentType, IEnumerable<string> headers, byte[] postData, out string response, ref string errorMessage)
        {
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)System.Net.WebRequest.Create(urlBase);
                // Default credentials apply unless a user name is configured; in that case they
                // are replaced with basic network credentials further down.
                webrequest.Credentials = CredentialCache.DefaultCredentials;

                webrequest.UserAgent = "Ozeki NG SMS Gateway (www.ozekisms.com)";
                webrequest.Method = "POST";
                webrequest.KeepAlive = false;
                webrequest.Accept = "text/html, image/gif, image/jpeg, *; q=.2, */*; q=.2";
                webrequest.ServicePoint.Expect100Continue = false;

                webrequest.ContentType = contentType;
                webrequest.MediaType = contentType;

                if (HttpUserName != "")
                { webrequest.Credentials = new NetworkCredential(HttpUserName, HttpPassword); }

                foreach (string header in headers)
                {
                    webrequest.Headers.Add(header);
                }

                // The whole body is written before GetResponse. KeepAlive is off and
                // Expect100Continue is disabled, so the body goes out at once on a fresh
                // connection.
                using (Stream newStream = webrequest.GetRequestStream())
                {
                    newStream.Write(postData, 0, postData.Length);
                    newStream.Flush();
                }
                HttpWebResponse webresponse;
                try
                {
                    // GetResponse throws for non-success statuses as well as for network errors,
                    // so those cases also end in the inner catch.
                    webresponse = (HttpWebResponse)webrequest.GetResponse();
                    Stream resp = webresponse.GetResponseStream();
                    if (resp != null)
                        using (var writer = new StreamReader(resp))
                        {
                            response = writer.ReadToEnd();
                        }
                    else
                    {
                        response = "";
                    }
                }
                catch (Exception e)
                {
                    myError.Report(OzError.ERROR_HTTP_CANNOTCONNECT, "URL", urlBase, "MSG", e.Message);
                    // The "-" marker is how OnSubmit tells this case apart; it becomes result 2
                    // there.
                    response = "-";
                    return true;
                }

                // Logging happens only once a response was read, and it records the request line,
                // headers and body decoded as ASCII.
                if (SmsServer.CanLogComm)
                {
                    string log = webrequest.Method + " " + webrequest.RequestUri + CyneTraStrings.Eol;
                    log += webrequest.Headers;
                    log += Encoding.ASCII.GetString(postData);
                    SmsServer.Logwriter.Log("<-", log);
                }

                // Accepted
                if (webresponse.StatusCode == HttpStatusCode.NoContent)
                {
                    return true;
                }

                // Any status other than 204 No Content is treated as a rejection.
                response = "";
                return false;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                myError.Report(OzError.ERROR_HTTP_CANNOTCONNECT, "URL", urlBase, "MSG", e.Message);
                response = "";
                return false;
            }
        }

        /// <summary>
        /// Closes any earlier listener before binding WsUrl, so calling connect twice does not
        /// leave two listeners. Returns 1 on success and 0 after logging the exception.
        /// </summary>
        public override int OnConnect()
        {
            try
            {
                UnregisterWebserver();
                Listener = new ozSupportedHttp.ozSupportedHttpListener();
                Listener.Prefixes.Add(WsUrl);
                Listener.Start();
                // Posts 20 pending accepts. Each callback posts a replacement, so the count stays
                // at 20 while the listener runs.
                for (int i = 0; i < 20; i++)
                {
                    Listener.BeginGetContext(ListenerCallback, Listener);
                }
                return 1;
            }
            catch (Exception e)
            {
                SmsServer.Logwriter.Log(e.Message);
                return 0;

            }
        }

        /// <summary>
        /// Posts the next accept before ending this one, so a slow request does not reduce the
        /// pending count. Errors from ProcessRequest are swallowed, and the response is closed
        /// whatever happens. The outer catch absorbs failures from EndGetContext once the listener
        /// has been stopped.
        /// </summary>
        private void ListenerCallback(IAsyncResult result)
        {
            // Both checks let callbacks that finish after UnregisterWebserver exit quietly.
            if (Listener == null) return;
            ozSupportedHttp.ozSupportedHttpListener listener = (ozSupportedHttp.ozSupportedHttpListener)result.AsyncState;
            if (!listener.IsListening) return;
            try
            {
                Monitor.Enter(requestLock);
                try
                {
                    Listener.BeginGetContext(ListenerCallback, Listener);
                    var httpListenerContext = listener.EndGetContext(result);
                    try
                    {
                        ProcessRequest(httpListenerContext);
                    }
                    catch (Exception)
                    {
                    }
                    httpListenerContext.Response.Close();
                }
                finally
                {
                    Monitor.Exit(requestLock);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Decides by the message-type header, compared in lower case with spaces removed, so
        /// "Delivery Report" matches "deliveryreport". Any other value is treated as an incoming
        /// MMS.
        /// </summary>
        protected virtual void ProcessRequest(ozSupportedHttp.ozSupportedHttpListenerContext context)
        {
            if (context.Request.Headers["x-nokia-mmsc-message-type"].ToLowerInvariant().Replace(" ", "") == "deliveryreport")
            {
                // The whole body is buffered in 1024-byte chunks until Read returns 0.
                MemoryStream ms = new MemoryStream();
                //reading!
                BinaryReader reader = new BinaryReader(context.Request.InputStream);
                byte[] chnk = new byte[1024];
                int readlen;
                while ((readlen = reader.Read(chnk, 0, 1024)) != 0)//while not ready
                {
                    ms.Write(chnk, 0, readlen);
                }
                reader.Close();
                ms.Seek(0, SeekOrigin.Begin);
                context.Response.MSBase.KeepAlive = false;
                // The 204 answer echoes the request's message-id header and is closed before
                // decoding, so the MMSC is acknowledged even if processing later fails.
                context.Response.StatusCode = 204;
                context.Response.AddHeader("x-nokia-mmsc-message-id",
                                           context.Request.Headers["x-nokia-mmsc-message-id"]);
                context.Response.AddHeader("x-nokia-mmsc-version",
                                           "1.1");
                context.Response.OutputStream.Close();
                OzConnectionDeliveryReport report = EaifDecoder.DecodeReport(ms.ToArray());
                // Fields the decoder left null are filled from the request headers.
                if (report.ReferenceMessageId == null)
                    report.ReferenceMessageId = context.Request.Headers["x-nokia-mmsc-message-id"];
                if (report.Receiver == null)
                    report.Receiver = context.Request.Headers["x-nokia-mmsc-to"].ToLowerInvariant().Replace("/type=plmn", "");
                if (report.Sender == null)
                    report.Sender = context.Request.Headers["x-nokia-mmsc-from"].ToLowerInvariant().Replace("/type=plmn", "");

                SmsServer.DeliveryReportReceived(report);
                return;
            }
            ozConnectionAPI.OzConnectionSMS message = new ozConnectionAPI.OzConnectionSMS();
            StringBuilder logMessage = new System.Text.StringBuilder();

            // A fresh GUID names both the storage folder under ExeDir/MMS and, later, the message
            // id.
            string filename = System.Guid.NewGuid().ToString();

            path = SmsServer.ExeDir + CyneTraStrings.FileSep + "MMS" + CyneTraStrings.FileSep + filename;
            CyneTraWindows.OzCreateDirIfNe(path);
            MMSMessage mmsmsgrecv = null;

            try
            {
                MemoryStream ms = new MemoryStream();
                //reading!
                BinaryReader reader = new BinaryReader(context.Request.InputStream);

                // The raw body is saved as mms.txt in that folder before decoding, so the original
                // bytes are kept on disk.
                BinaryWriter writer = new BinaryWriter(new FileStream(path + CyneTraStrings.FileSep + "mms.txt", FileMode.Create));

                byte[] chnk = new byte[1024];
                int readlen;
                while ((readlen = reader.Read(chnk, 0, 1024)) != 0)//while not ready
                {
                    ms.Write(chnk, 0, readlen);
                }
                reader.Close();
                ms.Seek(0, SeekOrigin.Begin);
                byte[] receivedBytes = ms.ToArray();
                writer.Write(receivedBytes, 0, receivedBytes.Length);
                writer.Close();
                // The folder path is passed to the decoder along with the bytes.
                mmsmsgrecv = EaifDecoder.DecodeMessage(receivedBytes, path);
                // The decoded id is replaced by the GUID, so MessageId always equals the folder
                // name.
                mmsmsgrecv.hMessageId = filename;
                message.Receiver = mmsmsgrecv.getRecipient();
                // This Replace is case-sensitive and strips only the upper-case "/TYPE=PLMN"
                // suffix; a null sender becomes "".
                message.Sender = mmsmsgrecv.hFrom == null ? "" : mmsmsgrecv.hFrom.Replace("/TYPE=PLMN", "");
                message.MessageId = mmsmsgrecv.hMessageId;

                // The MMSC's own message id is kept as CallbackId and is echoed back in the 204
                // response.
                message.CallbackId = context.Request.Headers["x-nokia-mmsc-message-id"];

                message.MessageType = "MMS:XML";
                message.MessageData = EaifDecoder.Mms2MessageData(mmsmsgrecv);
                SmsServer.MessageReceived(message);
            }
            catch (Exception)
            {
                // When decoding succeeded but a later step threw, an encoded report is written as
                // the response body and no 204 status is set. When decoding itself failed, nothing
                // is written. In both cases the method returns before logging.
                if (mmsmsgrecv != null)
                {
                    byte[] reportType = EaifEncoder.EncodeReport(mmsmsgrecv);
                    context.Response.OutputStream.Write(reportType, 0, reportType.Length);
                    context.Response.OutputStream.Close();
                }
                return;
            }
            if (SmsServer.CanLogComm)
            {
                SmsServer.Logwriter.LogHttpRequest(context, logMessage, "");
            }

            // The success answer is an empty 204 that carries the message-id and version headers.
            context.Response.StatusCode = 204;
            context.Response.AddHeader("x-nokia-mmsc-message-id",
                                        message.CallbackId);
            context.Response.AddHeader("x-nokia-mmsc-version",
                                      "1.1");
            StringBuilder logMessageresp = new StringBuilder("");

            context.Response.OutputStream.Close();

            if (SmsServer.CanLogComm)
            {
                String responsetext = logMessageresp.ToString();
                SmsServer.Logwriter.LogHttpResponse(context, logMessage, responsetext);
            }
        }

        /// <summary>
        /// Stops the listener, removes the prefix and closes it, then clears the field so that
        /// callbacks still in flight exit. Calling it when no listener exists does nothing.
        /// </summary>
        private void UnregisterWebserver()
        {
            if (Listener != null)
            {
                Listener.Stop();
                Listener.Prefixes.Remove(WsUrl);
                Listener.Close();
                Listener = null;
            }
        }

        /// <summary>
        /// Exceptions raised while shutting the listener down are ignored, so disconnect never
        /// throws.
        /// </summary>
        public override void OnDisconnect()
        {
            try
            { UnregisterWebserver(); }
            catch (Exception)
            { }
        }
    }
}
