/*
 * Connects the SMS server to an HTTP interface that exchanges XML over client-certificate TLS.
 * Outgoing messages are built in OnSubmit as XML requests signed with HMAC-SHA1 and POSTed to the
 * receiver URL, either one per request or, with aggregation on, queued to the OzAggregated thread,
 * which wraps up to 50 of them in one envelope. A background receiver thread repeatedly GETs the
 * sender URL, turns any XML it returns into incoming messages or delivery reports through
 * ProcessReceivedXml, and then GETs the confirm URL. The session suffix made in OnInit is appended
 * to every URL in OnConfigure, and OnConfigure supplies the certificate path and password that
 * OnConnect loads before it starts both threads. OnDisconnect stops the receiver and the
 * aggregation thread and waits for the receiver loop to finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using ozConnectionAPI;
using CyneTra;
using System.Windows.Forms;
using torneLioO2M2M;
using System.Security.Cryptography.X509Certificates;

namespace torneLioO2M2M
{
    /// <summary>
    /// Holds the state shared by the receiver thread, the aggregation thread and submit calls: the
    /// loaded client certificate, the URLs, the credentials and the history of incoming from-ids.
    /// </summary>
    public class Main : OzConnectionEventsImpl
    {

        /// <summary>
        /// Used both to write outgoing timestamps and to parse incoming ones with ParseExact, so an
        /// incoming time with fractional seconds or a zone offset does not parse and the current
        /// time is kept instead.
        /// </summary>
        internal const string TimeFormat = "yyyy-MM-dd'T'HH:mm:ss";
        private string urlSender = "http://127.0.0.1/sender";
        public string UrlReceiver = "http://127.0.0.1/receiver";

        /// <summary>
        /// Built once in OnInit as a "&amp;session=" query parameter and appended to all three
        /// URLs, so each configured URL needs a query string already for it to join it (the
        /// defaults carry "?client=").
        /// </summary>
        private string sessionId;

        private string urlConfirm = "http://127.0.0.1/confirm";
        /// <summary>
        /// Volatile because the aggregation thread reads the name and the password when it signs a
        /// batch, while OnConfigure writes them on another thread.
        /// </summary>
        public volatile string PartnerName = "90270";
        public volatile string PartnerPass = "h90270";
        private string authMethod = "Hash";

        private string clientCertPass = "";
        private string clientCert = "";
        /// <summary>
        /// Counts HTTP requests since connect; SendRequest turns keep-alive off and resets it to 0
        /// once it goes above 90.
        /// </summary>
        private int requestCounter;
        /// <summary>
        /// Maps each accepted incoming from-id to the time it was first seen, so a repeated from-id
        /// can be refused; entries older than 8 days are swept out in ProcessReceivedXml.
        /// </summary>
        private readonly Dictionary<string,DateTime> incomingFromids = new Dictionary<string, DateTime>();
        /// <summary>
        /// One of "final", "failures" or "none", as validated in OnConfigure, and written unchanged
        /// into the sms:reports element of every outgoing message.
        /// </summary>
        private string reportlevel = "final";

        private X509Certificate cert;
        /// <summary>
        /// Static because ValidateServerCertificate is a static callback, so the last OnConfigure
        /// call on any instance sets these for every instance.
        /// </summary>
        public static bool HttpAcceptInvalidCertCn = true;
        public static bool HttpAcceptInvalidCertCa = true;
        public static bool HttpAcceptInvalidCertDate = true;
        /// <summary>
        /// Kept in a field only so that Disconnected can abort the long-running GET the receiver
        /// thread is blocked on.
        /// </summary>
        private HttpWebRequest downloadRequest;

        /// <summary>
        /// Creates the config form on first request and returns that same instance afterwards.
        /// </summary>
        public override Form OnGetConfigformControl() { 

            return form1 ?? (form1 = new TorneLioO2M2MConfigForm()); 
        }

        public override string OnGetConfigFormControlName() { return "torneLioO2M2M.torneLioO2M2M_ConfigForm"; }

        public override void OnInit() {

            Description.ServiceProviderConnectionName = "Czech Republic, O2 M2M Connection";
            Description.ServiceProviderConnectionDescription = "The O2 M2M connection allows you to send SMS messages through " +
                                                               "the proprietary SMS interface of the service provider O2 in the Checz Republic. The connection uses HTTP " +
                                                               "as the transport protocol and gives you the ability to send and receive text and binary SMS messages.";
            Description.ServiceProviderProtocol = "O2M2M";
            Description.ServiceProviderConnectionIcon80X56 = "o2.gif";
            Description.Page = "IP SMS connections, service provider specific (SMS)";
            Description.Order = 40;
            Description.LicenceName = "O2M";

            // Starts with the from-id duplicate check turned on; OnConfigure overwrites this
            // value.
            dontdoUniquefromidchecking = false;

            // The error reporter is only created when a server is attached, and the other methods
            // call myError without a null check.
            if(SmsServer!=null)  myError = new OzError(SmsServer.Logwriter);

            // The random suffix is made here, before OnConfigure appends it to the URLs.
            sessionId = "&session=" + CyneTraStrings.RandomString();
        }

        /// <summary>
        /// Counts messages that went through the duplicate check; once its old value is above 5000,
        /// every later message also runs the sweep of old from-ids.
        /// </summary>
        private int fromidcount;
        private bool dontdoUniquefromidchecking;
        private bool useAggregation;
        private OzAggregated sender;


        /// <summary>
        /// Loads the client certificate first and returns 0 if that fails, before any thread is
        /// started; otherwise it starts the aggregation thread and then the receiver thread before
        /// calling the base.
        /// </summary>
        public override int OnConnect() {
            try
            {
                requestCounter = 0;

                // The certificate file is loaded with its password as a PKCS#12 file; the
                // resulting object is attached to every request in SendRequest.
                cert = new X509Certificate2(clientCert, clientCertPass);

            }
            catch(Exception e)
            {
                myError.Report(OzError.ERROR_CLIENT_CERTIFICATE,"FILENAME",clientCert,"PASSWORD","*****","MSG", e.Message);
                return 0;
            }

            // The aggregation thread is started even when aggregation is off, so Disconnected can
            // always stop it.
            sender = new OzAggregated("Aggregated sender thread");
            sender.Owner = this;
            sender.StartAndWait();

            stopthread = false;
            // Reset to non-signalled on each connect; the receiver loop sets it as it exits, and
            // Disconnected waits on it.
            processingStopped = new ManualResetEvent(false);
            receiver = new Thread(ExecuteReceiver);
            receiver.Start();


            SmsServer.SubmitTimeout = 30;
            SmsServer.WindowSize = 150;

            return base.OnConnect();
        }
        bool stopthread = false;

        /// <summary>
        /// The order matters: raise the stop flag, abort the pending GET so the blocked receiver
        /// returns, stop the aggregation thread, and only then wait for the receiver loop to signal
        /// its exit.
        /// </summary>
        private void Disconnected()
        {
            stopthread = true;
            // Aborting makes the receiver's GetResponse throw, which SendRequest catches, so the
            // loop sees the stop flag without waiting for the server to answer.
            if (downloadRequest!=null)
            try {downloadRequest.Abort();}catch(Exception  ){}
            if (sender!=null) sender.StopAndWait();
            // Blocks until ExecuteReceiver has left its loop and set the event; without the abort
            // above this wait could last as long as an open long poll.
            if (processingStopped != null) processingStopped.WaitOne();            
        }

        public override void OnDisconnect() { 

            Disconnected();
            base.OnDisconnect();
        }

        public enum RequestMethod
        {
            Get,
            Post
        }


        ManualResetEvent processingStopped;

        Thread receiver;
        /// <summary>
        /// Receiver loop: while connected, it GETs the sender URL; a non-empty body is parsed and
        /// then confirmed with a GET to the confirm URL, and an empty body or a missing connection
        /// leads to a one-second pause. A failed GET stops the loop for good, and SendRequest has
        /// already asked the server to reconnect at that point.
        /// </summary>
        public void ExecuteReceiver()
        {
            while (!stopthread)
            {
                string errFromWeb = "";
                int errCode = 0;
                if (SmsServer.ConnectionStateConnnected())
                {
                    // Each pass counts one request toward the keep-alive limit in SendRequest.
                    requestCounter++;
                    if (SmsServer.CanLogComm)
                    {
                        SmsServer.Logwriter.Log("Sender request #" + requestCounter);
                    }

                    // A new request object is needed for every poll, since an HttpWebRequest
                    // cannot be sent twice; it is stored in the field so Disconnected can abort
                    // it.
                    downloadRequest = (HttpWebRequest) WebRequest.Create(urlSender);



                    string responseFromServer;
                    // Passes the stored request object so the shared set-up in SendRequest
                    // (certificate, validation callback, keep-alive) is applied to the object that
                    // Disconnected can abort.
                    if (SendRequest(RequestMethod.Get, urlSender, "", out responseFromServer, ref errCode, ref errFromWeb, downloadRequest))
                    {
                        if (responseFromServer != "")
                        {
                            // Counts the confirm request that follows.
                            requestCounter++;
                            ProcessReceivedXml(responseFromServer, out errFromWeb);
                            // The confirm GET is sent even if parsing reported an error; its
                            // result is not checked.
                            SendRequest(RequestMethod.Get, urlConfirm, "", out responseFromServer, ref errCode, ref errFromWeb);
                        }
                        else
                        {
                            // An empty answer means nothing is waiting, so the loop pauses for a
                            // second before polling again, unless a stop was requested meanwhile.
                            if (!stopthread) Thread.Sleep(1000);
                        }
                    }
                    else
                    {
                        // Any failed poll ends the receiver thread; SendRequest has already called
                        // ConnectionBrokenRequestReconnect on exceptions.
                        stopthread = true;
                    }
                }
                else
                {
                    if (!stopthread) Thread.Sleep(1000);
                }
            }

            // Lets Disconnected return; this is reached only after the loop ends.
            processingStopped.Set();

        }
        public override string OnGetNiceName() { return SmsServer.NiceName + " of " + PartnerName; }

        /// <summary>
        /// Reads every setting through the validator, falling back to the defaults shown, and
        /// writes problems into the error builder passed in.
        /// </summary>
        public override void OnConfigure(ozHashtable settings, StringBuilder error)
        {

            OzValueProperties opVal;
            opVal = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "URLSender", settings, "https://127.0.0.1:8444/premiumsms/32/sender?client=90123", error);
            // Appends the session suffix made in OnInit to each of the three URLs.
            urlSender = opVal.GetStringParamValue + sessionId;
            opVal = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "URLReceiver", settings, "https://127.0.0.1:8444/premiumsms/32/receiver?client=90123", error);
            UrlReceiver = opVal.GetStringParamValue + sessionId;
            opVal = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "URLConfirm", settings, "https://127.0.0.1:8444/premiumsms/32/confirm?client=90123", error);
            urlConfirm = opVal.GetStringParamValue + sessionId;

            opVal = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "CertPath", settings, "C:\\cert\\PRSMS_01.p12", error);
            clientCert = opVal.GetStringParamValue;

            opVal = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "PasswordCert", settings, "90123", error);
            clientCertPass = opVal.GetStringParamValue;

            opVal = OzValueValidator.CheckValue(SmsServer.Logwriter, "Username", settings, null,
                                                                       "", true, true, false,
                                                                       OzValueValidator.ValueCheckGeneral, false, error);
            PartnerName = opVal.GetStringParamValue;

            opVal = OzValueValidator.CheckValue(SmsServer.Logwriter, "PasswordUser", settings, null,
                                                                       "", true, true, false,
                                                                       OzValueValidator.ValueCheckGeneral, false, error);
            PartnerPass = opVal.GetStringParamValue;

            // Only "Hash" is listed as a valid method, and both OnSubmit and the incoming check
            // always use the hash scheme.
            var authenticationMethods = new ArrayList {"Hash"};opVal = OzValueValidator.CheckValue(SmsServer.Logwriter, "Authmethod", settings, authenticationMethods,
                                                                       "Hash", true, false, false,
                                                                       OzValueValidator.ValueCheckGeneral, false, error);
            authMethod = opVal.GetStringParamValue;

            // These three switches set the static flags read by ValidateServerCertificate.
            opVal = OzValueValidator.CheckValueOnOffOff(SmsServer.Logwriter, "AcceptInvalidCertCN", settings, error);
            HttpAcceptInvalidCertCn = opVal.GetBoolParamValue;

            opVal = OzValueValidator.CheckValueOnOffOff(SmsServer.Logwriter, "AcceptInvalidCertCA", settings, error);
            HttpAcceptInvalidCertCa = opVal.GetBoolParamValue;

            opVal = OzValueValidator.CheckValueOnOffOff(SmsServer.Logwriter, "AcceptInvalidCertDate", settings, error);
            HttpAcceptInvalidCertDate = opVal.GetBoolParamValue;

            opVal = OzValueValidator.CheckValueOnOffOff(SmsServer.Logwriter, "CheckUniqueFromID", settings, error);
            dontdoUniquefromidchecking = opVal.GetBoolParamValue;

            opVal = OzValueValidator.CheckValueOnOffOff(SmsServer.Logwriter, "UseAggregation", settings, error);
            useAggregation = opVal.GetBoolParamValue;

            // The chosen value goes verbatim into each outgoing message's reports element.
            var reportModes = new ArrayList { "final", "failures", "none"};
            opVal = OzValueValidator.CheckValue(SmsServer.Logwriter, "ReportLevel", settings, reportModes, "final", true, false, false, OzValueValidator.ValueCheckGeneral, false, error);
            reportlevel = opVal.GetStringParamValue;
        }

        /// <summary>
        /// Convenience overload that creates a fresh request object for one-off calls such as
        /// submits and confirms.
        /// </summary>
        public bool SendRequest(RequestMethod method, string urlBase, string postData, out string response,
                                ref int errorCode, ref string errorMessage)
        {
           var request = (HttpWebRequest) WebRequest.Create(urlBase);
            return SendRequest(method, urlBase, postData, out response, ref errorCode, ref errorMessage, request);
        }

        /// <summary>
        /// Sends one GET or POST with text/xml, the client certificate and the custom certificate
        /// check, and reads the whole body into response. It returns true only for status 200; for
        /// any other status it empties response and returns false. Any exception sets errorCode and
        /// errorMessage, reports the error, empties response, asks the server to reconnect, and
        /// returns false.
        /// </summary>
        public bool SendRequest(RequestMethod method, string urlBase, string postData, out string response,
                                ref int errorCode, ref string errorMessage, HttpWebRequest requestObject)
        {
            HttpWebRequest request;
            try
            {
                request = requestObject;

                request.Method = method == RequestMethod.Post ? "POST" : "GET";
                request.ContentType = "text/xml";
                request.UserAgent = "Ozeki NG SMS Gateway (www.smsgateway.example)";

                // Every 91st request, counted from the last reset, asks for the connection to be
                // closed afterwards, so keep-alive connections are renewed from time to time.
                if (requestCounter > 90)
                {
                    requestCounter = 0;
                    request.KeepAlive = false;
                }
                else
                {
                    request.KeepAlive = true;
                }

                // Stops .NET from sending "Expect: 100-continue" and waiting for the server's
                // interim reply before it sends a POST body.
                request.ServicePoint.Expect100Continue = false;

                request.ServicePoint.ConnectionLimit = 50;

                // Attaches the certificate loaded in OnConnect; OnConnect returns before any
                // thread starts if that load fails.
                request.ClientCertificates.Add(cert);
                request.ServerCertificateValidationCallback = ValidateServerCertificate;

             
                // Stays empty for GET so the log below shows no body.
                var bytes = new byte[0];
                if (method == RequestMethod.Post)
                {
                    // The body is sent as UTF-8, matching the encoding declared in the XML prolog
                    // that OnSubmit and SendNow write.
                    bytes = System.Text.Encoding.UTF8.GetBytes(postData);
                    request.ContentLength = bytes.Length;
                    using (var postStream = request.GetRequestStream())
                    {
                        postStream.Write(bytes, 0, bytes.Length);
                    }
                }


                // The request is logged after the body is written, so the headers include
                // Content-Length; the body is logged through ASCII, which shows non-ASCII
                // characters as '?'.
                if (SmsServer.CanLogComm)
                {
                    String requestDetails = request.Method + " " + request.RequestUri + " HTTP/" +
                                            request.ProtocolVersion + CyneTraStrings.Eol;
                    requestDetails += request.Headers.ToString();
                    requestDetails += Encoding.ASCII.GetString(bytes);
                    SmsServer.Logwriter.Log("<-", requestDetails);
                }


                // Blocks until the server answers; for the receiver poll this is the call that
                // Disconnected's Abort ends with an exception.
                var httpWebResponse = (HttpWebResponse) request.GetResponse();

                var streamReader = new StreamReader((Stream) httpWebResponse.GetResponseStream());
                response = streamReader.ReadToEnd();
                streamReader.Close();

                if (SmsServer.CanLogComm)
                {
                    String responseDetails = "HTTP " + ((int) httpWebResponse.StatusCode) + " " +
                                             httpWebResponse.StatusDescription + CyneTraStrings.Eol;
                    responseDetails += httpWebResponse.Headers.ToString();
                    responseDetails += response;
                    SmsServer.Logwriter.Log("->", responseDetails);
                }

                // The body is read and logged before this check, so a non-200 body still shows up
                // in the log.
                if (httpWebResponse.StatusCode != HttpStatusCode.OK)
                {
                    response = "";
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                // Every exception is reported as a connection failure, including timeouts and the
                // abort done by Disconnected.
                errorCode = OzError.ERROR_HTTP_CANNOTCONNECT;
                errorMessage = e.Message;
                myError.Report(OzError.ERROR_CLIENT_REQUEST, "URL", urlBase,  "MSG", e.Message);
                response = "";
                SmsServer.ConnectionBrokenRequestReconnect();
                return false;
            }


        }

        /// <summary>
        /// Accepts the server certificate when there are no policy errors, and always refuses it
        /// when none was presented. A name mismatch passes only if the CN flag is on. For chain
        /// errors, each failing status is checked: time-validity problems need the date flag, and
        /// any other status needs the CA flag. Example: a chain with NotTimeValid while the date
        /// flag is off returns false, even if the CA flag is on.
        /// </summary>
        private static bool ValidateServerCertificate(object senderObject, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None) return true;
            if ((errors & SslPolicyErrors.RemoteCertificateNotAvailable) != 0) return false;
            if ((errors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0 && !HttpAcceptInvalidCertCn) return false;
            if ((errors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
            {
                // With chain errors reported but no chain object, there is nothing to inspect, so
                // the certificate is refused.
                if (chain == null) return false;
                foreach (X509ChainStatus chainStatus in chain.ChainStatus)
                {
                    if (chainStatus.Status == X509ChainStatusFlags.NoError) continue;
                    // Both expiry and bad validity nesting count as date problems.
                    if (chainStatus.Status == X509ChainStatusFlags.NotTimeValid ||
                        chainStatus.Status == X509ChainStatusFlags.NotTimeNested)
                    {
                        if (!HttpAcceptInvalidCertDate) return false;
                    }
                    else if (!HttpAcceptInvalidCertCa)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// HMAC-SHA1 keyed with the ASCII bytes of the password over the ASCII bytes of the text,
        /// returned as Base64: a 20-byte digest gives 28 characters. Characters outside ASCII
        /// become '?' before hashing, so both sides must keep to ASCII for the signatures to match.
        /// </summary>
        public string MakePasswordHash(string signpassword, string stringtosign)
        {
            var hmacsha1 = new HMACSHA1(Encoding.ASCII.GetBytes(signpassword));
            var security = hmacsha1.ComputeHash(Encoding.ASCII.GetBytes(stringtosign));
            return Convert.ToBase64String(security);
        }

        /// <summary>
        /// Builds one XML request for the message and signs "name:from-id" with the password. With
        /// aggregation off it POSTs the request at once and returns 0 on success or 1 on failure,
        /// with errorCode and errorMessage filled. With aggregation on it hands the fragment and
        /// the message to the aggregation thread and returns 2, and the accept or reject result is
        /// reported later by SendNow.
        /// </summary>
        public override int OnSubmit(OzConnectionSMS env, ref int errorCode, ref string errorMessage)
        {
            var theMessage = new StringBuilder();
            // The callback id, message id plus the hex UDH, is also used as the from-id, so each
            // segment of a multipart message gets its own from-id.
            env.CallbackId = env.MessageId + "_" + CyneTraStrings.ToHexString(env.Udh);
            string timestr = env.CallbackId;

            // Example: partner "abc" and from-id "m1_05" give the signed text "abc:m1_05".
            string stringtoSign = PartnerName + ':' + timestr;
            string hashcredential = MakePasswordHash(PartnerPass, stringtoSign);
            // In aggregated mode the XML prolog and the m2m namespace declaration are left out,
            // because SendNow's envelope declares them and the fragment is pasted inside it.
            if (!useAggregation)
            {
                theMessage.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n");
            }
            theMessage.Append("<m2m:request ");
            if (!useAggregation)
            {
                theMessage.Append("xmlns:m2m=\"http://www2.eurotel.cz/public/m2m-framework-3.2/\" ");
            }
            theMessage.Append("from-client=\"");
            theMessage.Append(PartnerName);
            theMessage.Append("\" from-id=\"");
            theMessage.Append(timestr);
            theMessage.Append("\" timestamp=\"");
            theMessage.Append(DateTime.Now.ToString(TimeFormat));
            theMessage.Append("\">\r\n<m2m:auth type=\"hash\">");
            theMessage.Append(hashcredential);
            theMessage.Append("</m2m:auth>\r\n<sms:action xmlns:sms=\"http://www2.eurotel.cz/public/sms-3.0/\">\r\n");
            theMessage.Append("   <sms:message>\r\n      <sms:originator>");
            // The sender decides the originator element: "1234" starts with a digit and becomes an
            // application-number, "+420123" becomes a phone-number, and "Shop" becomes
            // alphanumeric. Because the pattern only anchors the start, "12ab" also counts as an
            // application-number.
            if (Regex.Match(env.Sender, "^[0-9][0-9]*").Success)
            {
                theMessage.Append("\r\n        <sms:application-number>" + env.Sender + "</sms:application-number>");
            }else if (Regex.Match(env.Sender, "^[+][0-9]*").Success)
            {
                theMessage.Append("\r\n        <sms:phone-number>" + env.Sender + "</sms:phone-number>");
            }else
            {
                theMessage.Append("\r\n        <sms:alphanumeric>" + env.Sender + "</sms:alphanumeric>");
            }
            theMessage.Append("\r\n      </sms:originator>\r\n      <sms:recipient>\r\n        <sms:phone-number>");
            theMessage.Append(env.Receiver);
            theMessage.Append(
                "</sms:phone-number>\r\n      </sms:recipient>\r\n      <sms:sms-content>");
            // Plain text is XML-escaped into sms:text; encoded messages send DCS as a decimal
            // number and UDH and UD as hex strings.
            if (!env.Encoded)
            {
                theMessage.Append("<sms:text>");
                theMessage.Append(CyneTraXml.XmlEncode(env.MessageData));
                theMessage.Append("</sms:text>");
            }
            else
            {
                theMessage.Append("<sms:dcs>" + ((int) env.Dcs) + "</sms:dcs>");
                theMessage.Append("<sms:udh>" + CyneTraStrings.ToHexString(env.Udh) + "</sms:udh>");
                theMessage.Append("<sms:binary>");
                theMessage.Append(CyneTraStrings.ToHexString(env.Ud));
                theMessage.Append("</sms:binary>");
            }
            theMessage.Append("</sms:sms-content>" +
                              "\r\n      <sms:reports>"+reportlevel+"</sms:reports>");
            // An expiration is written only for an absolute validity period; other validity
            // formats add nothing.
            if (env.Validityperiodformat == OzConnectionSMS.ValidityPeriodFormat.AbsolteTime)
                theMessage.Append("\r\n      <sms:expiration>" + env.Validityperiodabs.ToString(TimeFormat) +
                                  "</sms:expiration>");
            theMessage.Append("        \r\n    " +
                              "</sms:message>\r\n  </sms:action>\r\n</m2m:request>\r\n");


            string request = theMessage.ToString();
            // Synchronous path: the return value tells the caller the outcome at once.
            if (!useAggregation)
            {
                string result;
                if (SendRequest(RequestMethod.Post, UrlReceiver, request, out result, ref errorCode, ref errorMessage))
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                // Hands both the XML fragment and the message object to the aggregation thread;
                // SendNow needs the object later to report accept or reject.
                sender.PostMessage(this, OzAggregated.WM_SEND_AGGREGATED, request, env);
                return 2;
            }
        }

        public override bool SendTextAsBinary() { return false; }
        public override bool SendMultipartTextAsBinary() { return true; }
        public override bool SendUnicodeTextAsBinary() { return true; }
        public override bool SendSegmented() { return true; }


        /// <summary>
        /// Kind of the message being parsed, set by the elements seen inside the current request;
        /// Unknown means nothing is delivered when the request ends.
        /// </summary>
        enum MessageType
        {
            Unknown,
            DeliveryReport,
            TextMessage,
            BinaryMessage
        }

        /// <summary>
        /// Records whether the last originator or recipient element opened, so the following
        /// phone-number or application-number goes to the right side.
        /// </summary>
        enum NumberMode
        {
            Recipient,
            Originator

        }

        /// <summary>
        /// Streams the XML and collects fields for the current request element; when that request
        /// ends with a known type, it checks the hash and the duplicate from-id, then delivers a
        /// message or delivery report and resets all fields for the next request. Auth, DCS and PID
        /// failures return early and skip any later requests in the same body; any exception is
        /// reported as a parse warning. errorMessage stays empty on success.
        /// </summary>
        private void ProcessReceivedXml(string xmlText, out string errorMessage)
        {
            errorMessage = "";
            try
            {


                string qReqname = null;
                string qReqpref = null;
                ozHashtable qReqattrs = null;

                string reqTransId = "";
                string reqFromid = "";
                string reqFromClient = "";
                // Starts as "*_", which can never equal a Base64 hash or the empty received value,
                // so a request with no request or auth element is refused at its end.
                string reqHashed = "*_";
                string reqHashedRcv = "";


                string resId = "";
                MessageType mType = MessageType.Unknown;
                NumberMode nMode = NumberMode.Recipient;

                string origin = "";
                string recp = "";
                string txt = "";

                int dcs = 0;
                int pid = 0;
                string udh = "";
                string ud = "";

                string status = "";

              

                // Fallback time used when no timestamp or creation-time is present or parseable.
                var messageTime = DateTime.Now;

                var sr = new StringReader(xmlText);
                var reader = new XmlTextReader(sr);
                // No resolver and DTDs ignored, so no external entities or DTDs are loaded while
                // parsing.
                reader.XmlResolver = null;
                reader.DtdProcessing = DtdProcessing.Ignore;
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Fills the prefix, local name and attributes of the current element;
                            // the switch goes by the local name, so prefixes are ignored except
                            // for "action".
                            CyneTraXml.ParseNodeElement(reader, ref qReqpref, ref qReqname, ref qReqattrs);
                            switch (qReqname)
                            {
                                case "request":
                                    // to-ref is only read when present; for delivery reports it
                                    // becomes ReferenceMessageId.
                                    if (qReqattrs.ContainsKey("to-ref"))
                                    {
                                        resId = qReqattrs.GetStringVal("to-ref");
                                    }
                                    reqFromid = qReqattrs.GetStringVal("from-id");
                                    reqFromClient = qReqattrs.GetStringVal("from-client");
                                    // The expected hash is computed from the request's own
                                    // from-client and from-id, and the auth element's text is then
                                    // compared with it.
                                    reqHashed = MakePasswordHash(PartnerPass, reqFromClient + ":" + reqFromid);
                                    break;
                                case "auth":
                                    // Only the hash auth type is accepted; any other type stops
                                    // processing of the whole body.
                                    if (qReqattrs.GetStringVal("type") != "hash")
                                    {
                                        errorMessage = myError.Report(OzError.WARN_AUTHTYPE_NOTSUPPORTED, "[TYPE]", qReqattrs.GetStringVal("type"));
                                        return;
                                    }
                                    reqHashedRcv = CyneTraXml.ReadTextValue(reader);
                                    // A mismatch stops processing at once; the same check is
                                    // repeated at the request's end in case the auth element was
                                    // missing.
                                    if (reqHashed != reqHashedRcv)
                                    {
                                        errorMessage = myError.Report(
                                            OzError.WARN_INVALIDPASSWORD, "CLIENT", reqFromClient, "ID", reqFromid, "BUILT",
                                            reqHashed, "RECEIVED", reqHashedRcv);
                                        return;
                                    }
                                    break;
                                case "result":
                                    mType = MessageType.DeliveryReport;
                                    break;
                                case "status":
                                    status = CyneTraXml.ReadTextValue(reader);
                                    break;
                                case "action":
                                    // An action with a prefix containing "agg" is an aggregation
                                    // wrapper and must not mark the request as a text message.
                                    if (qReqpref.Contains("agg")) break;
                                    mType = MessageType.TextMessage;
                                    break;
                                case "recipient":
                                    nMode = NumberMode.Recipient;
                                    break;
                                case "originator":
                                    nMode = NumberMode.Originator;
                                    break;
                                // Phone and application numbers are stored the same way;
                                // NumberMode decides whether they go to the originator or the
                                // recipient.
                                case "phone-number":
                                    if (nMode == NumberMode.Recipient)
                                    {
                                        recp = CyneTraXml.ReadTextValue(reader);
                                    }
                                    else
                                    {
                                        origin = CyneTraXml.ReadTextValue(reader);
                                    }
                                    break;
                                case "application-number":
                                    if (nMode == NumberMode.Recipient)
                                    {
                                        recp = CyneTraXml.ReadTextValue(reader);
                                    }
                                    else
                                    {
                                        origin = CyneTraXml.ReadTextValue(reader);
                                    }
                                    break;
                                case "text":
                                    mType = MessageType.TextMessage;
                                    txt = CyneTraXml.ReadTextValue(reader);
                                    break;
                                case "dcs":
                                    string dcsStr = CyneTraXml.ReadTextValue(reader);

                                    try
                                    {
                                        // A non-numeric DCS aborts the whole body, and the same
                                        // holds for PID below.
                                        dcs = Int32.Parse(dcsStr);
                                    }
                                    catch
                                    {
                                        errorMessage = myError.Report(OzError.WARN_INVALID_DCS, "DCS", dcsStr);
                                        return;

                                    }
                                    break;
                                case "pid":
                                    string pidStr = CyneTraXml.ReadTextValue(reader);

                                    try
                                    {
                                        pid = Int32.Parse(pidStr);
                                    }
                                    catch
                                    {
                                        errorMessage = myError.Report(OzError.WARN_INVALID_PID, "PID", pidStr);
                                        return;
                                    }
                                    break;
                                case "udh":
                                    // Any of udh, ud or binary marks the request as binary; binary
                                    // and ud fill the same field.
                                    mType = MessageType.BinaryMessage;
                                    udh = CyneTraXml.ReadTextValue(reader);
                                    break;
                                case "ud":
                                    mType = MessageType.BinaryMessage;
                                    ud = CyneTraXml.ReadTextValue(reader);
                                    break;
                                case "binary":
                                    mType = MessageType.BinaryMessage;
                                    ud = CyneTraXml.ReadTextValue(reader);
                                    break;
                                case "timestamp":
                                    string timestr = CyneTraXml.ReadTextValue(reader);
                                    try
                                    {
                                        // On a parse failure only a warning is logged and the
                                        // earlier messageTime is kept.
                                        messageTime = DateTime.ParseExact(timestr, TimeFormat, null,
                                                                          System.Globalization.DateTimeStyles.None);
                                    }
                                    catch //when parse fails
                                    {
                                        myError.Report(OzError.WARN_INVALID_DATEFORMAT, "TIMESTR", timestr, "FORMAT", TimeFormat);
                                    }
                                    break;
                                case "creation-time"://  <creation-time>2010-02-22T15:46:39</creation-time> 

                                    timestr = CyneTraXml.ReadTextValue(reader);
                                    try
                                    {
                                        messageTime = DateTime.ParseExact(timestr, TimeFormat, null,
                                                                          System.Globalization.DateTimeStyles.None);
                                    }
                                    catch //when parse fails
                                    {
                                        myError.Report(OzError.WARN_INVALID_DATEFORMAT, "TIMESTR", timestr, "FORMAT", TimeFormat);
                                    }
                                    break;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            CyneTraXml.ParseNodeElement(reader, ref qReqpref, ref qReqname, ref qReqattrs);
                            // The request's end triggers delivery, but only if some element set a
                            // known type; otherwise its fields are not reset here.
                            if (qReqname == "request" && mType != MessageType.Unknown)
                            {
                                // Also catches requests that had no auth element at all, thanks to
                                // the "*_" starting value.
                                if (reqHashed != reqHashedRcv)
                                {
                                    errorMessage = myError.Report(
                                        OzError.WARN_INVALIDPASSWORD, "CLIENT", reqFromClient, "ID", reqFromid, "BUILT",
                                        reqHashed, "RECEIVED", reqHashedRcv);
                                    return;
                                }
                                // Check message was processed....
                                if (!dontdoUniquefromidchecking)
                                {
                                    // A from-id seen before is refused, and the first-seen time is
                                    // reported; this check also applies to delivery reports,
                                    // though only messages record their from-id.
                                    if (incomingFromids.ContainsKey(reqFromid))
                                    {
                                        errorMessage = myError.Report(OzError.WARN_REUSEDFROMID, "FIRSTUSE", incomingFromids[reqFromid].ToString(),  "FROMID", reqFromid);
                                        return;
                                    }

                                    // Post-increment, so the sweep first runs when the old value
                                    // is 5001 and then runs on every later message; it drops
                                    // entries first seen more than 8 days ago, iterating over a
                                    // copy of the keys so removal is allowed.
                                    if (fromidcount++>5000)
                                    {
                                        var currentTime = DateTime.Now;
                                        foreach (var key in new List<string>(incomingFromids.Keys))
                                        {
                                            if (incomingFromids[key].AddDays(8) < currentTime)
                                                incomingFromids.Remove(key);
                                        }

                                    }
                                }

                                var opp = new OzConnectionSMS();
                                switch (mType)
                                {
                                    case MessageType.Unknown:
                                        errorMessage = myError.Report(OzError.ERROR_UNKNOWN_MT);
                                        return;
                                    case MessageType.TextMessage:
                                        // Recording the from-id before delivery means a later
                                        // request with the same from-id is refused when the check
                                        // is on.
                                        incomingFromids.Add(reqFromid, DateTime.Now);
                                        opp.Sender = origin;
                                        opp.Receiver = recp;
                                        opp.MessageData = txt;
                                        opp.Dcs = (char) dcs;
                                        opp.Pid = (char) pid;
                                        var op = opp;
                                        // A text message that carried a UDH is marked as encoded
                                        // and keeps its text as MessageData.
                                        if (udh.Length > 0)
                                        {
                                            op.Udh = CyneTraStrings.FromHexString(udh);
                                            op.Encoded = true;
                                        }
                                        else
                                        {
                                            op.Encoded = false;
                                        }
                                        op.SentTime = messageTime;
                                        op.TagOptional = reqFromid;
                                        SmsServer.MessageReceived(op);
                                        break;
                                    case MessageType.BinaryMessage:

                                        incomingFromids.Add(reqFromid, DateTime.Now);
                                        opp.Sender = origin;
                                        opp.Receiver = recp;
                                        // UDH and UD come from hex strings; an empty UDH is passed
                                        // to FromHexString as it is.
                                        opp.Ud = CyneTraStrings.FromHexString(ud);
                                        opp.Udh = CyneTraStrings.FromHexString(udh);
                                        opp.Dcs = (char) dcs;
                                        opp.Pid = (char) pid;
                                        opp.Encoded = true;
                                        opp.SentTime = messageTime;
                                        op = opp;
                                        SmsServer.MessageReceived(op);
                                        break;
                                    case MessageType.DeliveryReport:
                                        var del = new OzConnectionDeliveryReport();
                                        del.Receiver = recp;
                                        del.Sender = origin;
                                        del.ReferenceMessageId = resId;
                                        // Only the exact status "delivered" counts as delivered;
                                        // any other value, including a missing one, is a final
                                        // failure.
                                        del.StatusCode = status == "delivered"
                                                             ? DeliveryStatus.Delivered
                                                             : DeliveryStatus.FailedAndNoMoreRetried;
                                        del.StatusMessage = "Message delivered to destination. Timestamp: " +
                                                            messageTime;
                                        del.ReceivedTime = DateTime.Now;
                                        del.SentTime = messageTime;
                                        OzConnectionDeliveryReport dop = del;
                                        SmsServer.DeliveryReportReceived(dop);
                                        break;
                                }
                                // Resets every per-request field so the next request in the same
                                // body starts clean; messageTime is not reset.
                                mType = MessageType.Unknown;
                                resId = "";
                                reqFromid = "";
                                reqFromClient = "";
                                reqHashed = "*_";
                                reqHashedRcv = "";
                                nMode = NumberMode.Recipient;
                                origin = "";
                                recp = "";
                                status = "";
                                txt = "";
                                dcs = 0;
                                pid = 0;
                                udh = "";
                                ud = "";
                            }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception during parsing, including malformed XML, ends up as this warning;
                // messages already delivered from earlier requests in the body stay delivered.
                errorMessage = this.myError.Report(OzError.WARN_CANNOTPARSE_XML,"MSG", e.Message);
            }
        }




        private TorneLioO2M2MConfigForm form1;

        OzError myError;
    }

    /// <summary>
    /// Runs on its own message-loop thread and collects submit fragments from Main, sending them as
    /// one signed envelope either when 50 are queued or when a queued send-now message comes up.
    /// </summary>
    public class OzAggregated : OzThreadModule
    {
        /// <summary>
        /// Evaluates to 2 since WM_SEND_NOW is 1; the two ids let OnMessage tell a new fragment
        /// from a flush request.
        /// </summary>
        public const int WM_SEND_AGGREGATED = WM_SEND_NOW + 1;
        private const int WM_SEND_NOW = 1;
        public  Main Owner;

        public OzAggregated(string name) : base(name)
        {
        }

        /// <summary>
        /// Both lists are kept in the same order and cleared together, so the SMS at each index
        /// belongs to the fragment at that index.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        private readonly List<OzConnectionSMS> messageobjects = new List<OzConnectionSMS>();

        /// <summary>
        /// Does nothing when the queue is empty. Otherwise it wraps all queued fragments in one
        /// signed aggregation envelope, POSTs it, reports every queued SMS as accepted or rejected
        /// with the same error, clears both lists, and queues another flush.
        /// </summary>
        private void SendNow()
        {
            if (messages.Count <= 0) return;

            // The batch from-id combines the tick count, a random string and the first message's
            // id, so each batch signs under its own id.
            string fromid = Environment.TickCount + "_aggregation_" + CyneTraStrings.RandomString() + "_" + messageobjects[0].MessageId;
            
            string stringtoSign = Owner.PartnerName + ':' + fromid;
            string hashcredential = Owner.MakePasswordHash(Owner.PartnerPass, stringtoSign);



            var theMessage = new StringBuilder();
            theMessage.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "\r\n<m2m:request " +
                "xmlns:m2m=\"http://www2.eurotel.cz/public/m2m-framework-3.2/\"" +
                " from-client=\"");
            theMessage.Append(Owner.PartnerName);
            theMessage.Append("\" from-id=\"");
            theMessage.Append(fromid);
            theMessage.Append("\" timestamp=\"");
            theMessage.Append(DateTime.Now.ToString(Main.TimeFormat));

            theMessage.Append("\">" +
                "\r\n<m2m:auth type=\"hash\">");
            theMessage.Append(hashcredential);
            theMessage.Append("</m2m:auth>\r\n" +
                              "<agg:action xmlns:agg=\"http://www2.eurotel.cz/public/m2m-aggregation-1.5/\">" +
                              "\r\n");
            // Each fragment already carries its own request and auth elements from OnSubmit; only
            // the outer prolog and namespace come from here.
            foreach (string msg in messages)
            {
                theMessage.Append(msg);
            }
            theMessage.Append("</agg:action>\r\n</m2m:request>" +
                "\r\n");

            
            string result;
            int errorCode = 0;
            string errorMessage = "";
            // The batch succeeds or fails as a whole; there is no per-message result.
            if (Owner.SendRequest(Main.RequestMethod.Post, Owner.UrlReceiver, theMessage.ToString(), out result, ref errorCode, ref errorMessage))
            {
                foreach(OzConnectionSMS sms in messageobjects)
                Owner.SmsServer.OnSubmitAccepted(sms);
            }
            else
            {
                foreach (OzConnectionSMS sms in messageobjects)
                {
                    sms.ErrorCode = errorCode;
                    sms.ErrorMessage = errorMessage;
                    Owner.SmsServer.OnSubmitRejected(sms);
                }
                
            }
            // Clearing after reporting keeps the queue empty for the next batch, whatever the send
            // outcome.
            messages.Clear();
            messageobjects.Clear();
            // The flush queued here finds an empty list, unless new fragments arrive first, in
            // which case they are sent then.
            PostMessage(this, WM_SEND_NOW, null, null);
            
        }

        /// <summary>
        /// Queues one fragment. The first fragment in an empty queue posts a flush, so fragments
        /// that arrive before that flush is handled go out together; reaching 50 sends at once
        /// without waiting.
        /// </summary>
        private void SendAggregated(string data,OzConnectionSMS sms)
        {
            messages.Add(data);
            messageobjects.Add(sms);
            // Posting instead of sending lets other submit messages already waiting in the
            // thread's queue join this batch.
            if (messages.Count==1) PostMessage(this, OzAggregated.WM_SEND_NOW, null, null);
            if (messages.Count == 50) SendNow();

        }
        /// <summary>
        /// Sends each known message id to its handler and then passes every message to the base
        /// class as well.
        /// </summary>
        protected override void OnMessage(OzThreadMessage threadMessage)
        {
            switch (threadMessage.MessageId)
            {
                case OzAggregated.WM_SEND_AGGREGATED:
                    SendAggregated((string)threadMessage.MessageParam1,
                        (OzConnectionSMS)threadMessage.MessageParam2);
                    break;
                case WM_SEND_NOW:
                    SendNow();
                    break;
            }
            base.OnMessage(threadMessage);
        }
    }
}
