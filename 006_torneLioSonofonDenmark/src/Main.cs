using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using ozConnectionAPI;
using CyneTra;
using ozSupportedHttp;

namespace torneLioSonofonDenmark
{
    /// <summary>
    ///  連接至 Sonofon 服務提供者。
    /// </summary>
    public class Main : OzConnectionEventsImpl
    {
        private string sonfonusername = "TestUser";
        private string sonfonserviceId = "";
        private string sonfonserviceName = "";
        private string sonofonbillingcode = "";
        private string deliverypostUrl = "";
        private string puship = "";
        /// <summary>
        /// Serialises request handling in ListenerCallback, so only one incoming request is
        /// processed at a time and the others wait for the lock.
        /// </summary>
        private readonly object requestLock = new object();
        private TorneLioSonofonDenmarkConfigForm form1;
        /// <summary>
    /// This call returns a windows.form control, which is the configuration form
    /// of the connections. It is added into a panel at run-time by the SMS server.
    /// </summary>
        public override System.Windows.Forms.Form OnGetConfigformControl()
        {
            // Created on first call; every later call returns the same instance.
            if (form1 == null)
                form1 = new TorneLioSonofonDenmarkConfigForm();
            return form1;
        }

        /// <summary>
    /// It returns the name of the class (namespace.type) implementation the ozConnectionAPI.IOzConfigInterface interface. It is used by the SMS server to instantiate the form.
    /// </summary>
        public override string OnGetConfigFormControlName()
        {
            return "torneLioSonofonDenmark.torneLioSonofonDenmark_ConfigForm";
        }
        OzSonofonError myErrorSonofon = null;

        int pushport = 0;

        /// <summary>
        /// Initialization, which also describes the service provider. 
        /// </summary>
        public override void OnInit()
        {
            Description.ServiceProviderConnectionName = "Denmark, Sonofon, CPA HyDra SMS service";
            Description.ServiceProviderConnectionDescription =
                "This connections allows you to connect your PC directly to " +
                "the Short Message Service Center (SMSC) of Sonofon in Denmark " +
                "for sending and receiving SMS messages over the Internet. " +
                "For each outgoing message an HTTP POST request is used, and a " +
                "built in webserver accepts incoming messages and delivery reports.";
            Description.ServiceProviderProtocol = "Sonofon";
            Description.ServiceProviderConnectionIcon80X56 = "pannon.gif";
            Description.Page = "IP SMS connections, service provider specific (SMS)";
            Description.LicenceName = "SOD";
            Description.Order = 80;

            // Error reporting in SendData and GetResponse goes through myErrorSonofon, which is
            // created here only when SmsServer is already set.
            if (this.SmsServer != null)
                this.myErrorSonofon = new OzSonofonError(this.SmsServer.Logwriter);
        }


        /// <summary>
    /// Gets the current language-specific network name.
    /// </summary>
    /// <returns>A maximum 35 alphanumeric character string returned in the language of the current thread.</returns>
        public override string OnGetNiceName()
        {
            return SmsServer.NiceName;
        }

        protected string WsHost;

        protected string WsUrl;

        protected ozSupportedHttpListener Listener;

        /// <summary>
/// After the configuration form is filled, it passes the settings data for the connection. 
/// </summary>
        public override void OnConfigure(ozHashtable settings, System.Text.StringBuilder error)
        {
            // The server's phone number is sent as serviceId in every outgoing message.
            sonfonserviceId = SmsServer.PhoneNum;
            // This value becomes the prefix the built-in listener registers in OnConnect.
            OzValueProperties okfield = OzValueValidator.CheckValue(SmsServer.Logwriter, "ReceiveURL", settings, null,
                            "http://+:40001/", true, true, false,
                new OzValueCheckType(OzValueValidator.ValueCheckGeneral), false, error);
            WsUrl = okfield.GetStringParamValue;

            okfield = OzValueValidator.CheckValue(SmsServer.Logwriter, "SubmitURL", settings, null,
                            "http://203.0.113.10:34629", false, true, false,
                new OzValueCheckType(OzValueValidator.ValueCheckGeneral), false, error);

            // An empty value leaves the postURL element out of text messages.
            okfield = OzValueValidator.CheckValue(SmsServer.Logwriter, "deliveryPostURL", settings, null,
                            "", false, true, false,
                new OzValueCheckType(OzValueValidator.ValueCheckGeneral), false, error);
            deliverypostUrl = okfield.GetStringParamValue;

            okfield = OzValueValidator.CheckValue(SmsServer.Logwriter, "PushUsername", settings, null,
                "DemoUser0001", true, true, false,
                    new OzValueCheckType(OzValueValidator.ValueCheckGeneral), false, error);
            sonfonusername = okfield.GetStringParamValue;

            okfield = OzValueValidator.CheckValue(SmsServer.Logwriter, "PushIP", settings, null,
                "203.0.113.10", true, true, false,
                    new OzValueCheckType(OzValueValidator.ValueCheckGeneral), false, error);
            puship = okfield.GetStringParamValue;

            // 0 and 65535 bound the TCP port range passed to the validator.
            ArrayList ports = new ArrayList();
            ports.Add(0);
            ports.Add(65535);
            okfield = OzValueValidator.CheckValue(SmsServer.Logwriter, "PushPort", settings, ports,
                 34629, true, true, false,
                     new OzValueCheckType(OzValueValidator.ValueCheckBypassInt32MinMax), true, error);
            // puship and pushport together form the endpoint that SendData opens for every
            // message.
            pushport = okfield.GetInt32ParamValue;
        }

        /// <summary>
    /// Queried by the SMS server to tell whether the service is capable of sending segmented messages.
    /// </summary>
    /// <returns>
    /// True, because this service provider supports segmented messages. Returning false would mean that segmentation has to be done in the SMS server.
    /// </returns>
        public override bool SendSegmented()
        {
            return true;
        }

        /// <summary>
/// Queried from the SMS server to tell how the higher level representation of binary text messages are to be sent (over the wire).
/// </summary>
/// <returns>This method returns false, because Sonofon do not support binary text messages being sent as binary binary messages. If this method returned "true", then the test messages would be also supported.</returns>
        public override bool SendTextAsBinary()
        {
            return false;
        }

        /// <summary>
        /// Queried from the SMS server to tell how the higher level representation segmented binary text messages are to be sent (over the wire).
        /// </summary>
        /// <returns>This method returns false, because Sonofon do not support multipart text messages, which are sent as binary text messages over the wire. If this method returned "true", then they would be sent as UCS2 messages.</returns>
        public override bool SendMultipartTextAsBinary()
        {
            return false;
        }

        /// <summary>
/// Queried from the SMS server to tell how the higher level representation of unicode messages are to be sent (over the wire) by this connection.
/// </summary>
/// <returns>This method returns false, because Sonofon do not support unicode messages being sent as binary binary messages. If this method returned "true", then the test messages would be also supported.</returns>
        public override bool SendUnicodeTextAsBinary()
        {
            return false;
        }

        /// <summary>
/// This method creates message content for text messages.
/// Creates message content including XML root element, a message is being sent inside an XML root element. Inside an XML root element the settings for cpaMessage are set.
/// </summary>
/// <param name="seqno">Sequence number of Sonofon recipient.</param>
/// <param name="recipient">The recipient of a message. The SMS server uses the value of SmsConnection.ReceiverPhoneNumber by default.</param>
/// <param name="messagedata">The content of the massage which is being sent. By default the SMS server uses the value of SmsConnection.MessageData</param>
/// <returns>String value of message which will be sent. </returns>
        public string GetPostContentDataText(string seqno,
            string recipient, string messagedata)
        {
            StringBuilder s = new StringBuilder();
            s.Append("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>");
            s.Append("<root>");

            // The postURL element is added only when a delivery post URL is configured.
            string postUrl_XML = (!String.IsNullOrEmpty(deliverypostUrl)) ? string.Format("<postURL>{0}</postURL>", CyneTraXml.XmlEncode(deliverypostUrl)) : "";
            s.Append("<authentication><userName>" + CyneTraXml.XmlEncode(sonfonusername) + "</userName>" + postUrl_XML + "</authentication>");
            s.Append("<authentication><userName>" + CyneTraXml.XmlEncode(sonfonusername) + "</userName></authentication>");

            s.Append("<cpaMessage>");
            s.Append("<seqNo>" + CyneTraXml.XmlEncode(seqno) + "</seqNo>");
            s.Append("<serviceId>" + CyneTraXml.XmlEncode(sonfonserviceId) + "</serviceId>");
            s.Append("<serviceName>" + CyneTraXml.XmlEncode(sonfonserviceName) + "</serviceName>");
            s.Append("<listMsisdn><msisdn no=\"" + CyneTraXml.XmlEncode(recipient) + "\"/></listMsisdn>");
            s.Append("<msg>" + CyneTraXml.XmlEncode(messagedata) + "</msg>");
            // The billing code is sent only when it is non-empty and no delivery report is
            // requested, so the two are never sent together.
            if (!SmsServer.DeliveryReportRequest && sonofonbillingcode != "")
            {
                s.Append("<billingcode>" + CyneTraXml.XmlEncode(sonofonbillingcode) + "</billingcode>");
            }
            // The length is counted in .NET characters: 160 characters gives TEXT, 161 gives
            // SMSCONCTEXT.
            s.Append((messagedata.Length > 160) ? "<type>SMSCONCTEXT</type>" : "<type>TEXT</type>");

            if (SmsServer.DeliveryReportRequest)
            {
                // The empty dc element is the only delivery-report flag sent to the operator.
                s.Append("<dc/>");
            }
            s.Append("</cpaMessage>");
            s.Append("</root>");
            return s.ToString();
        }

        /// <summary>
/// This method creates message content for binary messages.
/// Creates message content including XML root element, a message is being sent inside an XML root element. Inside an XML root element the settings for cpaMessage are set.
/// </summary>
/// <param name="seqno">Sequence number of Sonofon recipient.</param>
/// <param name="recipient">The recipient of a message. The SMS server uses the value of SmsConnection.ReceiverPhoneNumber by default.</param>
/// <param name="dcshex">Data coding scheme used in the data field of a SMS message.</param>
/// <param name="esmHex">Message type (by default 40 if message is multiple)</param>
/// <param name="udhudhex">User data body</param>
/// <returns>String value consisting of XML root element and message body, which will be sent.</returns>
        public string GetPostContentDataBinary(string seqno,
            string recipient, string dcshex, string esmHex,
            string udhudhex)
        {
            StringBuilder s = new StringBuilder();
            s.Append("<?xml version=\"1.0\"  encoding=\"iso-8859-1\"?>");
            s.Append("<root>");
            s.Append("<authentication><userName>" + CyneTraXml.XmlEncode(sonfonusername) + "</userName></authentication>");
            s.Append("<cpaMessage>");
            s.Append("<seqNo>" + CyneTraXml.XmlEncode(seqno) + "</seqNo>");
            s.Append("<serviceId>" + CyneTraXml.XmlEncode(sonfonserviceId) + "</serviceId>");
            s.Append("<serviceName>" + CyneTraXml.XmlEncode(sonfonserviceName) + "</serviceName>");
            s.Append("<listMsisdn><msisdn no=\"" + CyneTraXml.XmlEncode(recipient) + "\"/></listMsisdn>");
            // Both the data coding scheme and the UDH plus user data are sent as hex text, with
            // the dcs as an attribute of raw.
            s.Append("<msg><raw dcs=\"" + CyneTraXml.XmlEncode(dcshex) + "\">" + CyneTraXml.XmlEncode(udhudhex) + "</raw></msg>");
            if (!SmsServer.DeliveryReportRequest && sonofonbillingcode != "")
            {
                s.Append("<billingcode>" + CyneTraXml.XmlEncode(sonofonbillingcode) + "</billingcode>");
            }
            // Binary content is always sent as RAW, whatever its length.
            s.Append("<type>RAW</type>");

            if (SmsServer.DeliveryReportRequest)
            {
                s.Append("<dc/>");
            }
            s.Append("</cpaMessage>");
            s.Append("</root>");
            return s.ToString();
        }

        /// <summary>
        /// This method creates authentication data.
        /// </summary>
        /// <param name="username">Authentication username</param>
        /// <returns>String value which contains authentication username. </returns>
        public string GetAuthContent(string username)
        {
            return "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?><root><authentication><username>" + username + "</username></authentication></root>";
        }

        /// <summary>
        /// This method sends a message to the server, which will be sent to the recipient phone number.
        /// First creates the TcpClient class which provides simple methods for connecting, sending, and receiving stream data over a network in synchronous blocking mode.
        /// After that initializes the NetworkStream class which provides the underlying stream of data for network access.
        /// The data is written to the stream and the response of the operator is read and checked.
        /// </summary>
        /// <param name="dataToPost">An XML document with message data that will be sent.</param>
        /// <param name="errorCode">An errorCode which can be used by the main code in error, warning or information messages.</param>
        /// <param name="errorMessage">A detailed message corresponding to the error code.</param>
        /// <returns>True when the operation were successful, false if there was a problem.</returns>
        public bool SendData(string dataToPost, ref int errorCode, ref string errorMessage)
        {
            try
            {
                // A new TCP connection is opened and closed for every message; nothing is kept
                // between submits.
                System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient(puship, pushport);
                System.Net.Sockets.NetworkStream clientstream = client.GetStream();

                // Encoding.ASCII replaces every character above 0x7F with '?'.
                byte[] dat = Encoding.ASCII.GetBytes(dataToPost);
                clientstream.Write(dat, 0, dat.Length);

                if (this.SmsServer.CanLogComm)
                {
                    // The outgoing request is logged only after it has been written.
                    this.myErrorSonofon.Logger.Log("<-", dataToPost);
                }

                // Only the bytes returned by this single Read are examined as the reply.
                byte[] mybytes = new byte[client.ReceiveBufferSize];
                int thisposition = clientstream.Read(mybytes, 0, client.ReceiveBufferSize);
                string result = Encoding.ASCII.GetString(mybytes);

                // The buffer starts zeroed, so GetString leaves trailing '\0' characters after the
                // received bytes. result[thisposition] is the first of these, and TrimEnd strips
                // them. If the reply fills the whole buffer, the index is past the end, and the
                // exception is reported as a TCP error.
                char[] chars = new char[1];
                chars[0] = result[thisposition];
                result = result.TrimEnd(chars);

                clientstream.Close();
                client.Close();

                if (this.SmsServer.CanLogComm)
                {
                    this.myErrorSonofon.Logger.Log("->", result);
                }

                // IndexOf returns -1 when the tag is absent, so any reply without a false status
                // counts as success. A match at position 0 or 1 also counts as success.
                if (result.IndexOf("<status>false</status>") > 1)
                {
                    string comment = "";
                    // Captures the text after the opening error tag up to the next '<'. Without a
                    // match the operator error carries an empty comment.
                    Match m = Regex.Match(result, "<error[^>]*>([^<]*)");
                    if (m.Success)
                        comment = m.Groups[1].ToString();
                    errorCode = OzSonofonError.ERROR_SONOFON_OPERATORERROR;
                    errorMessage = this.myErrorSonofon.GetMessage(OzSonofonError.ERROR_SONOFON_OPERATORERROR, "MSG", comment);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                errorCode = OzSonofonError.ERROR_SONOFON_TCPERROR;
                errorMessage = this.myErrorSonofon.GetMessage(OzSonofonError.ERROR_SONOFON_TCPERROR, "MSG", e.Message);
                return false;
            }
        }

    #region ozEvents


    /// <summary>
/// This method is called when a message is created and sent by user to the specific recipient/s.
/// The message data, including the recipient phone number and the message content, is built as an XML document
/// (in text or binary form) and sent to the operator by the SendData method.
/// </summary>
/// <param name="env">The SMS message that will be sent by the connection.</param>
/// <param name="errorCode">An error code which describes the error, if any occures.</param>
/// <param name="errorMessage">A detailed message containing the error description.</param>
/// <returns>0 on success, 1 if an error occured.</returns>
public override int OnSubmit(OzConnectionSMS env, ref int errorCode, ref string errorMessage)
{
	// Return value: 0 -> OK, 1 -> Error
	env.Receiver = env.Receiver.Trim();

	string seqno = env.SequenceNumber.ToString();
	string data;
	// Encoded messages go out as hex RAW content; all others go out as XML-escaped text.
	if (env.Encoded == true)
	{
		string dcs = CyneTra.CyneTraStrings.ToHexString(env.Dcs.ToString());
		string esm = (env.Udh.Length > 0) ? "40" : "00";
		string udhud = CyneTra.CyneTraStrings.ToHexString(env.UdhPlusUd);

		data = GetPostContentDataBinary(seqno, env.Receiver, dcs, esm, udhud);                    
	}
	else
	{
		data = GetPostContentDataText(seqno, env.Receiver, env.MessageData);
	}
	
	try
	{
		// Set before sending, so the id exists even when the send fails. Example: receiver
		// 4512345678 with sequence 17 gives "4512345678:17".
		env.CallbackId = env.Receiver + ":" + seqno;
        return SendData(data,
            ref errorCode,
            ref errorMessage) == true ? 0 : 1;
	}
	catch
	{
		return 1;
	}
}

/// <summary>
/// Called by the SMS server when the driver is asked to try to establish a connection.
/// Starts the built in webserver which accepts the incoming messages.
/// </summary>
/// <returns>This method returns 1 if the webserver has been started, 0 if there was an error.</returns>
public override int OnConnect()
{
    try
    {
        // Removes any earlier listener first, so reconnecting does not register the same prefix
        // twice.
        UnregisterWebserver();

        Listener = new ozSupportedHttpListener();
        Listener.Prefixes.Add(WsUrl);
        Listener.Start();

        // Keeps 20 accept calls pending. Each callback queues a new one, so the count stays at 20
        // while the listener runs.
        for (int i = 0; i < 20; ++i)
            Listener.BeginGetContext(new
                AsyncCallback(ListenerCallback), Listener);

        return 1;
    }
    catch (Exception ex)
    {
        // The exception is only logged; the return value of 0 tells the server the connection
        // failed.
        SmsServer.Logwriter.Log(ex.Message);
        return 0;
    }
}

private void UnregisterWebserver()
{
    // Setting Listener to null makes pending callbacks return without handling a request.
    if (Listener != null)
    {
        Listener.Stop();
        Listener.Prefixes.Remove(WsUrl);
        Listener.Close();
        Listener = null;
    }
}


// Called by the SMS server when the driver is asked to tear down an existing connection.
// Stops the built in webserver.
public override void OnDisconnect()
{
    try
    {
        // Errors while stopping are ignored, so disconnect always completes.
        UnregisterWebserver();
    }
    catch (Exception)
    {

    }
}


/// <summary>
/// It handle a incoming HTTP request, and a call to ProcessRequest. 
/// Creating instance of event that will write message data to string buffer.
/// </summary>
/// <param name="result">Aggregates the result of an asynchronous operation.</param>
protected void ListenerCallback(IAsyncResult result)
{
    // Listener is null once the web server has been unregistered.
    if (Listener == null)
        return;
    // Uses the listener that started this accept, because OnConnect may already have replaced the
    // Listener field.
    ozSupportedHttpListener listener = (ozSupportedHttpListener)result.AsyncState;

    if (!listener.IsListening)
        return;

    try
    {
        lock (this.requestLock)
        {
            ozSupportedHttpListenerContext context;
            // The next accept is queued before this one is finished, so the pool of pending
            // accepts stays full while this request is processed.
            Listener.BeginGetContext(new
               AsyncCallback(ListenerCallback), Listener);
            // Throws when the listener has been closed; the outer catch then drops the request.
            context = listener.EndGetContext(result);
            try
            {
                // Exceptions from processing are swallowed so the response below is still closed.
                // If nothing was served, the body is empty.
                this.ProcessRequest(context);
            }
            catch (Exception)
            {
            }
            context.Response.Close();
        }
    }
    catch (Exception)
    {
    }
}


/// <summary>
/// This method is called when the received requests are being handled.
/// First gets the request data and logs it, then sets the response headers,
/// builds the response with GetResponse and serves it.
/// </summary>
protected virtual void ProcessRequest(ozSupportedHttpListenerContext context)
{
    StringBuilder sb = new StringBuilder();
    ozHashtable ht = new ozHashtable();
    // Form fields are decoded as ISO-8859-1.
    Encoding encoding = Encoding.GetEncoding("iso-8859-1");
    ht.FromHttpRequest(context, encoding, true, false);
    // The raw POST query string is used only for logging.
    string querystring = (string)ht["POSTQUERYSTRING"];

    if (SmsServer.CanLogComm)
    {
        SmsServer.Logwriter.LogHttpRequest(context, sb, (String)querystring);
    }

    // Each connection carries a single request and response.
    context.Response.MSBase.KeepAlive = false;
    context.Response.AddHeader("Last-Modified", System.DateTime.Now.ToString("r"));
    context.Response.AddHeader("Cache-Control", "no-cache, must-revalidate");
    context.Response.AddHeader("Pragma", "no-cache");
    context.Response.AddHeader("Server", SmsServer.ProductName + " (http://www.smsgateway.example)");
    context.Response.ContentType = "text/html; charset=utf-8";

    StringBuilder buffer = new StringBuilder("");
    // GetResponse leaves the buffer empty for unexpected requests, so an empty body is served.
    this.GetResponse(ht, buffer, context);
    CyneTra.CyneTraHttp.ServeHtmlText(context, buffer);

    if (SmsServer.CanLogComm)
    {
        String outstr = buffer.ToString();
        SmsServer.Logwriter.LogHttpResponse(context, sb, outstr);
    }
}

/// <summary>
/// This method is called when an incoming message is received. 
/// Connection checks if the message and the user id are present. 
/// After checking them it passes the message to the SMS server and creates a response. 
/// Otherwise an unexpected request error is reported. 
/// </summary>
/// <param name="ht">A hash table contains newly received SMS message data.</param>
/// <param name="resp">Handles the HTTP response.</param>
/// <param name="context">Represents the context of the operation.</param>
protected virtual void GetResponse(ozHashtable ht, StringBuilder resp, ozSupportedHttpListenerContext context)
{
	string msgOut = ht.GetString("sms");
    string msgFrom = ht.GetString("sno");
    string msgTo = ht.GetString("userid");
    // A message needs both sms and userid; sno may be empty.
    if (((msgOut != "")) && ((msgTo != "")))
    {
        // Responsible for holding the new event.
        ozConnectionAPI.OzConnectionSMS smsEvent;

        // Create new event for SMS reception.
        smsEvent = new ozConnectionAPI.OzConnectionSMS();
        // The userid field becomes the sender and sno becomes the receiver.
        smsEvent.Sender = msgTo;
        smsEvent.Receiver = msgFrom;
        smsEvent.MessageData = msgOut;

        // The reply is written only after MessageReceived returns. If that call throws, no reply
        // is served.
        SmsServer.MessageReceived(smsEvent);
        resp.Append("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>");
        resp.Append("<root>");
        resp.Append("<type>DELETE</type>");
        resp.Append("</root>");
        resp.Append(Environment.NewLine);
    }
    else
    {
        // Only reported; the empty buffer produces an empty response.
        this.myErrorSonofon.Report(OzSonofonError.ERROR_SONOFON_UNEXPECTED_REQUEST,
            "URL", context.Request.Url.ToString());
    }
}

    #endregion


    }
}
