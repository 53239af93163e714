/*
 * Connects an SMS server to an HTTP service provider. OnInit fills in the descriptive metadata
 * and, when an SMS server is present, creates the error reporter, the HTTP listener and the
 * synchronous sender. OnConfigure reads every setting into fields, re-encrypts the stored
 * passwords, and configures the listener and sender. OnConnect and OnDisconnect start and stop the
 * listener. OnSubmit may log in for a session id, builds a template-specific body, sends it and
 * turns the reply into an OK or failed result. Incoming HTTP bodies arrive through the
 * ContextReceived event, so OnInit must run before any of the other hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Text;
using System.Windows.Forms;
using ozConnectionAPI;
using CyneTra;
using garviNia;
using garviNia.TemplateDir;
using quareZo;
using System.Security.Cryptography;

namespace garviNia
{
    /// <summary>
    /// Overrides the connection hooks of OzConnectionEventsImpl. The fields filled in by
    /// OnConfigure are read by OnSubmit and its helpers, and _sessionId persists from one
    /// submission to the next.
    /// </summary>
    public class Main : OzConnectionEventsImpl
    {
        #region Variables

        // Parameters
        private string _authenticationType;
        /// <summary>
        /// Filled from tAdditionalHeaders split on ';', or an empty list when that setting is
        /// empty, and passed unchanged to every SendRequest call.
        /// </summary>
        private List<string> _customHeaders;
        /// <summary>
        /// Chosen in OnConfigure. Template.None blocks every submission, and only
        /// Template.InfoBlast has body building and response parsing here.
        /// </summary>
        public Template CurrentTemplate;
        public OzError Error;
        private string _listenUrl;
        /// <summary>
        /// Holds the configured request content type, not a request. It becomes the Content-Type of
        /// plain bodies and of the first multipart part.
        /// </summary>
        public string OutgoingRequest;
        /// <summary>
        /// Holds the configured response content type from tResponseContentType.
        /// </summary>
        public string OutgoingResponse;
        private string _sendUrl;
        private string _userName;
        private string _password;
        private string _proxy;
        private string _proxyUsername;
        private string _proxyPassword;
        private string _certFile;
        private string _certPass;
        private string _loginUrl;
        /// <summary>
        /// Set by GetSessionId, which yields null when login fails. It is passed to SendRequest on
        /// every submit.
        /// </summary>
        private string _sessionId;
        /// <summary>
        /// Stored in milliseconds: the setting in seconds times 1000, so the default 10 becomes
        /// 10000.
        /// </summary>
        private int _timeout;

        private int _proxyPort;
        private bool _sha1Password;
        private bool _useCert;
        private bool _encodeOutgoing;
        private bool _encodeIncoming;
        private bool _issueLogin;
        private bool _issuePeriodic;

        // Connection
        private garviNia_ConfigForm _form;
        private HttpHost _httpHost;
        private HttpSyncSender _httpSender;

        #endregion

        #region Functions of SPConnectionDLL

        // Service Provider Form
        public override Form OnGetConfigformControl()
        {
            // Creates the form on first request and returns that same instance afterwards.
            return _form ?? (_form = new garviNia_ConfigForm());
        }

        public override string OnGetConfigFormControlName()
        {
            return "garviNia_ConfigForm";
        }

        public override void OnInit()
        {
            Description.ServiceProviderConnectionName = "HTTP Service Provider";
            Description.ServiceProviderConnectionDescription = "The HTTP Service Provider is a template-based provider which lets you send and receive HTTP Requests and delivery reports based on the schema you provide. For more information please contact Ozeki Support.";
            Description.ServiceProviderProtocol = "HTTPSP";
            Description.Page = "IP SMS connections (SMS)";
            Description.LicenceName = "HTSP";
            Description.Order = 20;

            // Error, _httpHost and _httpSender are created only when an SMS server exists.
            // OnConfigure, OnConnect and OnSubmit dereference them, so those hooks rely on this
            // branch having run.
            if (SmsServer != null)
            {
                Error = new OzError(SmsServer.Logwriter);
                _httpHost = new HttpHost();
                _httpSender = new HttpSyncSender();

                // Routes each HTTP context the host receives to ContextReceived.
                _httpHost.ContextReceived += ContextReceived;
            }
        }

        public override void OnConfigure(ozHashtable settings, StringBuilder error)
        {
            OzValueProperties param;

            param = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tSendUrl", settings, "http://0.0.0.0:4000/Send", error);
            _sendUrl = param.GetStringParamValue;
            param = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tListenUrl", settings, "http://192.168.115.72:4001/Receive/", error);
            _listenUrl = param.GetStringParamValue;

            ArrayList templates = new ArrayList(Template.GetValues());
            // The value must be one of Template.GetValues(), with "None" as the default, and
            // Template.Parse turns that string into the Template instance compared against below.
            param = OzValueValidator.CheckValue(SmsServer.Logwriter, "tSelectedTemplate", settings, templates, "None", true, false, false, OzValueValidator.ValueCheckGeneral, false, error);
            CurrentTemplate = Template.Parse(param.GetStringParamValue);
            
            ArrayList authenticationTypes = new ArrayList(AuthenticationType.GetValues());
            param = OzValueValidator.CheckValue(SmsServer.Logwriter, "tAuthMethod", settings, authenticationTypes, "None", true, false, false, OzValueValidator.ValueCheckGeneral, false, error);
            _authenticationType = param.GetStringParamValue;

            param = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tHttpUsername", settings, "", error);
            _userName = param.GetStringParamValue;
            param = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tHttpPassword", settings, "", error);
            _password = param.GetStringParamValue;
            // The password kept in _password comes from the PasswordHTTP key. A leading "_ENC_"
            // marks an encrypted value, which is decrypted after cutting off those five
            // characters.
            param = OzValueValidator.CheckValue(SmsServer.Logwriter, "PasswordHTTP", settings, (ArrayList)null, "", false, false, false, OzValueValidator.ValueCheckGeneral, false, error);
            _password = param.GetStringParamValue;
            if (_password.StartsWith("_ENC_"))
            {
                _password = OzCypher.Decrypt(_password.Substring(5), true);
            }

            // When the key exists and the password is non-empty, the settings entry and the
            // parameter are rewritten in encrypted, prefixed form, so the stored setting never
            // keeps the plain text. An empty password is left as it is.
            if (settings.ContainsKey("PASSWORDHTTP") && _password.Length > 0)
            {
                settings["PASSWORDHTTP"] = "_ENC_" + OzCypher.Encrypt(_password, true);
                param.ParamValue = settings["PASSWORDHTTP"];
            }

            param = OzValueValidator.CheckValueOnOffOff(SmsServer.Logwriter, "tSha1Password", settings, error);
            _sha1Password = param.GetBoolParamValue;

            param = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tProxy", settings, "", error);
            _proxy = param.GetStringParamValue;
            param = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tProxyPort", settings, "", error);
            // Parsed as an integer. The proxy check further down treats 0 as a missing port.
            _proxyPort = param.GetInt32ParamValue;
            param = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tLoginUrl", settings, "", error);
            _loginUrl = param.GetStringParamValue;
            param = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tProxyUsername", settings, "", error);
            _proxyUsername = param.GetStringParamValue;

            // Same decrypt and re-encrypt handling as the HTTP password, keyed on PasswordProxy.
            param = OzValueValidator.CheckValue(SmsServer.Logwriter, "PasswordProxy", settings, (ArrayList)null, "", false, false, false, OzValueValidator.ValueCheckGeneral, false, error);
            _proxyPassword = param.GetStringParamValue;
            if (_proxyPassword.StartsWith("_ENC_"))
            {
                _proxyPassword = OzCypher.Decrypt(_proxyPassword.Substring(5), true);
            }

            if (settings.ContainsKey("PASSWORDPROXY") && _proxyPassword.Length > 0)
            {
                settings["PASSWORDPROXY"] = "_ENC_" + OzCypher.Encrypt(_proxyPassword, true);
                param.ParamValue = settings["PASSWORDPROXY"];
            }
            
            param = OzValueValidator.CheckValueOnOffOff(SmsServer.Logwriter, "tUseCert", settings, error);
            _useCert = param.GetBoolParamValue;
            param = OzValueValidator.CheckValueOnOffOff(SmsServer.Logwriter, "tIssueLoginRequest", settings, error);
            _issueLogin = param.GetBoolParamValue;
            param = OzValueValidator.CheckValueOnOffOff(SmsServer.Logwriter, "tIssuePeriodicLoginRequest", settings, error);
            _issuePeriodic = param.GetBoolParamValue;

            // Both encoding flags default to on. The outgoing flag goes to the serializer, and the
            // incoming flag makes ContextReceived HTML-decode bodies.
            param = OzValueValidator.CheckValueOnOffOn(SmsServer.Logwriter, "tEncodeOutgoing", settings, error);
            _encodeOutgoing = param.GetBoolParamValue;
            param = OzValueValidator.CheckValueOnOffOn(SmsServer.Logwriter, "tEncodeIncoming", settings, error);
            _encodeIncoming = param.GetBoolParamValue;

            param = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tCertFile", settings, "", error);
            _certFile = param.GetStringParamValue;
            // Same decrypt and re-encrypt handling as the other passwords, keyed on PasswordCert.
            param = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "PasswordCert", settings, "", error);
            _certPass = param.GetStringParamValue;
            if (_certPass.StartsWith("_ENC_"))
            {
                _certPass = OzCypher.Decrypt(_certPass.Substring(5), true);
            }

            if (settings.ContainsKey("PASSWORDCERT") && _certPass.Length > 0)
            {
                settings["PASSWORDCERT"] = "_ENC_" + OzCypher.Encrypt(_certPass, true);
                param.ParamValue = settings["PASSWORDCERT"];
            }

            ArrayList contentTypes = new ArrayList(ContentType.GetValues());
            param = OzValueValidator.CheckValue(SmsServer.Logwriter, "tRequestContentType", settings, contentTypes, "text/xml", true, false, false, OzValueValidator.ValueCheckGeneral, false, error);
            OutgoingRequest = param.GetStringParamValue;
            param = OzValueValidator.CheckValue(SmsServer.Logwriter, "tResponseContentType", settings, contentTypes, "text/xml", true, false, false, OzValueValidator.ValueCheckGeneral, false, error);
            OutgoingResponse = param.GetStringParamValue;
            
            param = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tTimeout", settings, "10", error);
            _timeout = param.GetInt32ParamValue * 1000;

            param = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tAdditionalHeaders", settings, "", error);
            // For example, "X-A: 1;X-B: 2" yields two header strings. A trailing ';' would add an
            // empty entry.
            _customHeaders = string.IsNullOrEmpty(param.GetStringParamValue) ? new List<string>() : new List<string>(param.GetStringParamValue.Split(';'));

            // These checks only report warnings, and configuration carries on regardless.
            if (CurrentTemplate == Template.None)
            {
                Error.Report(OzError.GARVINIASP_WARN_NONESCHEMASELECTED);
            }

            if (_authenticationType == AuthenticationType.Basic.Value)
            {
                if (string.IsNullOrEmpty(_userName) || string.IsNullOrEmpty(_password))
                {
                    Error.Report(OzError.GARVINIASP_WARN_BASICAUTHNOCREDENTIAL);
                }
            }

            if (!string.IsNullOrEmpty(_proxy))
            {
                // With a proxy host set, any missing proxy credential or a port of 0 triggers the
                // warning.
                if (string.IsNullOrEmpty(_proxyUsername) || string.IsNullOrEmpty(_proxyPassword) || _proxyPort == 0)
                {
                    Error.Report(OzError.GARVINIASP_WARN_PROXYNOCREDENTIAL);
                }
            }

            // A listener configuration failure is reported rather than thrown, so the sender is
            // still configured and the base configuration still runs.
            try
            {
                _httpHost.Configure(this, _listenUrl);
            }
            catch (Exception ex)
            {
                Error.Report(OzError.GARVINIASP_ERROR_HTTPHOSTCONFIG, "MSG", ex.Message);
            }

            _httpSender.Configure(this, _timeout);

            // Called last, after every field and both HTTP components are set up.
            base.OnConfigure(settings, error);
        }

        public override string OnGetNiceName()
        {
            return SmsServer.NiceName;
        }

        public override int OnConnect()
        {
            try
            {
                // A start failure is only reported. base.OnConnect is still returned, so sending
                // can work without a listener.
                _httpHost.Start();
                Error.Report(OzError.GARVINIASP_INFO_LISTENERSTARTED, "MSG", _listenUrl);
            }
            catch (Exception ex)
            {
                Error.Report(OzError.GARVINIASP_ERROR_COULDNOTSTARTLISTENER, "MSG", ex.Message);
            }
            return base.OnConnect();
        }

        public override void OnDisconnect()
        {
            try
            {
                // A stop failure is likewise only reported before the base disconnect runs.
                _httpHost.Stop();
                Error.Report(OzError.GARVINIASP_INFO_LISTENERSTOPPED);
            }
            catch (Exception ex)
            {
                Error.Report(OzError.GARVINIASP_ERROR_COULDNOTSTOPLISTENER, "MSG", ex.Message);
            }
            base.OnDisconnect();
        }

        public override int OnSubmit(OzConnectionSMS sms, ref int errorCode, ref string errorMessage)
        {
            // Without a template no body can be built, so the message fails before any login or
            // network call.
            if (CurrentTemplate == Template.None)
            {
                errorMessage = Error.Report(OzError.GARVINIASP_ERROR_NONESCHEMASELECTED);
                errorCode = OzError.GARVINIASP_ERROR_NONESCHEMASELECTED;
                return (int)ResultEnum.SMS_RESULT_FAILED;
            }

            // Login rules: with no URL, an error is reported and sending goes on without a
            // session; with no session yet, a login is made. An existing session is renewed on
            // every submit only when periodic login is on, otherwise it is reused. A failed login
            // stores null, so the next submit tries again.
            if (_issueLogin)
            {
                if (string.IsNullOrEmpty(_loginUrl))
                {
                    Error.Report(OzError.GARVINIASP_ERROR_NOLOGINURL);
                }
                else if (string.IsNullOrEmpty(_sessionId))
                {
                    _sessionId = GetSessionId();
                }
                else if (_issuePeriodic)
                {
                    _sessionId = GetSessionId();
                }
            }

            string contentType;
            // A null or empty body, including one for an unsupported template or message type,
            // ends in the body-parsing failure below.
            string requestBody = CreateRequestBody(sms, out contentType);

            if (string.IsNullOrEmpty(requestBody))
            {
                errorMessage = Error.Report(OzError.GARVINIASP_ERROR_BODYPARSINGFAILED);
                errorCode = OzError.GARVINIASP_ERROR_BODYPARSINGFAILED;
                return (int)ResultEnum.SMS_RESULT_FAILED;
            }

            string sendError;
            // Every connection setting is passed per call. A non-empty sendError signals a
            // transport failure, and then the response body is not examined.
            string responseBody = _httpSender.SendRequest(_sendUrl, GetHttpMethod(), contentType, _authenticationType, _userName, _password, _proxy, _proxyUsername, _proxyPassword, _proxyPort, _certFile, _certPass, _customHeaders, requestBody, _sessionId, out sendError);

            if (!string.IsNullOrEmpty(sendError))
            {
                errorMessage = Error.Report(OzError.GARVINIASP_ERROR_ERRORWHILESENDING, "MSG", sendError);
                errorCode = OzError.GARVINIASP_ERROR_ERRORWHILESENDING;
                return (int)ResultEnum.SMS_RESULT_FAILED;
            }

            string msgResponse;
            // Even after a successful HTTP exchange, the template's reply text decides the result.
            bool success = ParseResponseSuccess(responseBody, out msgResponse);
            if (success)
            {
                Error.Report(OzError.GARVINIASP_INFO_SENDINGSUCCESSFULL, "MSG", msgResponse);
                return (int)ResultEnum.SMS_RESULT_OK;
            }

            errorMessage = Error.Report(OzError.GARVINIASP_ERROR_PARSEORFAILERROR, "MSG", msgResponse);
            errorCode = OzError.GARVINIASP_ERROR_PARSEORFAILERROR;
            return (int)ResultEnum.SMS_RESULT_FAILED;
        }

        private void ContextReceived(object sender, HttpContext httpContext)
        {
            string messageReceived;
            // When incoming encoding is on, HTML entities are decoded before parsing.
            string requestBody = _encodeIncoming ? HttpUtility.HtmlDecode(httpContext.HttpBody) : httpContext.HttpBody;
            // A parse failure is only logged, and nothing here writes a reply to the HTTP client.
            bool success = ParseIncomingRequest(requestBody, out messageReceived);
            if (!success)
            {
                Error.Report(OzError.GARVINIASP_ERROR_INCOMINGPARSINGFAILED, "MSG", messageReceived);
            }
        }
        
        /// <summary>
        /// Hashes the text's bytes in the given encoding and returns the 20-byte digest as 40
        /// lowercase hex characters: BitConverter yields "AB-CD-…", and the dashes are removed and
        /// the letters lowered.
        /// </summary>
        private string CalculateSHA1(string text, Encoding enc)
        {   
            byte[] buffer = enc.GetBytes(text);
            using (SHA1CryptoServiceProvider cryptoTransformSHA1 = new SHA1CryptoServiceProvider())
            {
                return BitConverter.ToString(cryptoTransformSHA1.ComputeHash(buffer)).Replace("-", "").ToLower();
            }
        }

        /// <summary>
        /// Builds the body for the current template and returns its content type through the out
        /// parameter. Null is the failure signal that OnSubmit checks.
        /// </summary>
        private string CreateRequestBody(OzConnectionSMS sms, out string contentType)
        {
            if (CurrentTemplate == Template.InfoBlast)
            {
                // For text messages the password field is the SHA-1 of the password. The hashkey
                // uses the receiver with its '+', while "to" drops it: receiver "+3612" gives to
                // "3612", but the hash covers user + password + "+3612".
                if (sms.MessageType.Equals("SMS:TEXT"))
                {
                    Infoblast_SendRequest requestTemplate = new Infoblast_SendRequest()
                    {
                        username = _userName,
                        password = CalculateSHA1(_password, Encoding.ASCII),
                        msgtype = "text",
                        message = sms.MessageData,
                        to = sms.Receiver.Replace("+", ""),
                        hashkey = CalculateSHA1(_userName + _password + sms.Receiver, Encoding.ASCII),
                        filename = "",
                        transcid = sms.MessageId
                    };

                    // Fields are serialized as ampersand-joined pairs, encoded only when outgoing
                    // encoding is on.
                    HttpTemplateSerializer<Infoblast_SendRequest> serializer = new HttpTemplateSerializer<Infoblast_SendRequest>(SerializeType.AMPERSAND, _encodeOutgoing);
                    contentType = OutgoingRequest;
                    return serializer.Serialize(requestTemplate);
                }
                else if (sms.MessageType.Equals("MMS:XML"))
                {
                    // Attachments are looked up in an MMS folder under the executable directory,
                    // named by the message id.
                    string mmsPath = SmsServer.ExeDir + CyneTraStrings.FileSep + "MMS" + CyneTraStrings.FileSep + sms.MessageId;
                    MMSMessage mmsMessage = new MMSMessage(mmsPath, sms.Sender, sms.Receiver, sms.MessageData);

                    StringBuilder stringBuilder = new StringBuilder();
                    string boundsep = "boundsep";
                    // The multipart body opens with the boundary line, and the same boundary name
                    // must appear in the content type returned below.
                    stringBuilder.Append(string.Format("--{0}\r\n", boundsep));

                    MMSMessageAttachment wavAttachment = null;
                    // Takes the first attachment whose file name contains neither "msgdata" nor
                    // "msgtext". Any further such attachments are ignored.
                    foreach (MMSMessageAttachment attachment in mmsMessage.attachments)
                    {
                        if (!attachment.getFileName().Contains("msgdata") && !attachment.getFileName().Contains("msgtext"))
                        {
                            wavAttachment = attachment;
                            break;
                        }
                    }
                    // Without a suitable attachment, the null body makes OnSubmit fail with the
                    // body-parsing error.
                    if (wavAttachment == null)
                    {
                        Error.Report(OzError.GARVINIASP_ERROR_NOMMSATTACHMENT);
                        contentType = null;
                        return null;
                    }

                    // Voice requests carry the MMS text with its surrounding CR/LF trimmed, plus
                    // the attachment's trimmed file name.
                    Infoblast_SendRequest requestTemplate = new Infoblast_SendRequest()
                    {
                        username = _userName,
                        password = CalculateSHA1(_password, Encoding.ASCII),
                        msgtype = "voice",
                        message = mmsMessage.getMessageText().Trim('\r', '\n'),
                        to = sms.Receiver.Replace("+", ""),
                        hashkey = CalculateSHA1(_userName + _password + sms.Receiver, Encoding.ASCII),
                        filename = wavAttachment.getFileName().Trim('\r', '\n'),
                        transcid = sms.MessageId
                    };

                    HttpTemplateSerializer<Infoblast_SendRequest> serializer = new HttpTemplateSerializer<Infoblast_SendRequest>(SerializeType.AMPERSAND, _encodeOutgoing);
                    string body = serializer.Serialize(requestTemplate);

                    // The first part holds the serialized fields, labelled with the configured
                    // request content type and utf-8.
                    stringBuilder.Append(string.Format("Content-Type: {0}; charset=\"utf-8\"\r\n\r\n", OutgoingRequest));
                    stringBuilder.Append(body).Append("\r\n").Append(string.Format("--{0}\r\n", boundsep));
                    // The second part carries the attachment in base64, under the attachment's own
                    // content type.
                    stringBuilder.Append(string.Format("Content-Type: {0}\r\n", wavAttachment.contentType));
                    stringBuilder.Append("Content-Transfer-Encoding: base64\r\n\r\n");
                    stringBuilder.Append(wavAttachment.makeBody(MMSMessageAttachment.BodyFormat.Base64)).Append("\r\n");
                    stringBuilder.Append(string.Format("--{0}\r\n", boundsep));

                    // The boundary parameter repeats "boundsep" so the receiver can split the
                    // parts built above.
                    contentType = ContentType.MultipartFormData.Value + ";boundary=boundsep";
                    return stringBuilder.ToString();
                }
            }

            // Any other template or message type gets no body, and OnSubmit then fails.
            contentType = OutgoingRequest;
            return null;
        }

        /// <summary>
        /// Decides success from the reply text and returns a readable message through the out
        /// parameter.
        /// </summary>
        private bool ParseResponseSuccess(string response, out string message)
        {
            if (CurrentTemplate == Template.InfoBlast)
            {
                bool success;
                try
                {
                    // A reply containing "ok" is read as the XML success type. Anything else is
                    // read as the XML error type, whose description becomes the message.
                    if (response.Contains("ok"))
                    {
                        HttpTemplateSerializer<Rsp> serializer = new HttpTemplateSerializer<Rsp>(SerializeType.XML, true);
                        Rsp rsp = serializer.Deserialize(response);
                        message = rsp.response.Trim('\n');
                        success = true;
                    }
                    else
                    {
                        HttpTemplateSerializer<Rsp_Error> serializerError = new HttpTemplateSerializer<Rsp_Error>(SerializeType.XML, true);
                        Rsp_Error rspError = serializerError.Deserialize(response);
                        message = rspError.err.desc;
                        success = false;
                    }

                    int errorCode;
                    // A numeric message gets its code description appended: "5" becomes "5: "
                    // followed by the text GetResponseCode gives for 5.
                    if (int.TryParse(message, out errorCode))
                    {
                        message = message + ": " + Infoblast_SendResponse.GetResponseCode(errorCode);
                    }

                    return success;
                }
                catch
                {
                    // When XML reading throws, a purely numeric reply is used instead: its code
                    // description becomes the message, and only values above zero count as
                    // success, so "0" fails and "12" succeeds.
                    int errorCode;
                    if (int.TryParse(response, out errorCode))
                    {
                        message = Infoblast_SendResponse.GetResponseCode(errorCode);
                        return errorCode > 0;
                    }
                }

                // Reached when the reply is neither readable XML nor an integer.
                message = "Could not parse HTTP Response due to unknown response text: " + response;
                return false;
            }

            // Only Template.InfoBlast replies are understood, so any other template reports
            // failure.
            message = "Unknown template";
            return false;
        }

        private string GetHttpMethod()
        {
            // Both branches give POST, which login and sending both use.
            if (CurrentTemplate == Template.InfoBlast)
            {
                return "POST";
            }

            return "POST";
        }

        private bool ParseIncomingRequest(string body, out string message)
        {
            // Every template returns false here, so each incoming request leads ContextReceived to
            // log a parsing failure with this message.
            if (CurrentTemplate == Template.InfoBlast)
            {
                message = "Incoming requests are not supported by this template.";
                return false;
            }

            message = "Incoming requests are not supported by this template.";
            return false;
        }

        /// <summary>
        /// Logs in at _loginUrl and returns the session id, or null when the template is not
        /// handled, the reply lacks "ok", or anything throws.
        /// </summary>
        private string GetSessionId()
        {
            try
            {
                Error.Report(OzError.GARVINIASP_INFO_ISSUEINGLOGIN, "MSG", _loginUrl);
                if (CurrentTemplate == Template.InfoBlast)
                {
                    Login login = new Login()
                    {
                        username = _userName,
                        password = CalculateSHA1(_password, Encoding.ASCII)
                    };

                    // The login body is always ampersand-encoded and sent as text/html, with no
                    // session id of its own.
                    HttpTemplateSerializer<Login> loginSerializer = new HttpTemplateSerializer<Login>(SerializeType.AMPERSAND, true);
                    string requestBody = loginSerializer.Serialize(login);
                    string sendError;
                    string responseBody = _httpSender.SendRequest(_loginUrl, GetHttpMethod(), "text/html", _authenticationType, _userName, _password, _proxy, _proxyUsername, _proxyPassword, _proxyPort, _certFile, _certPass, _customHeaders, requestBody, null, out sendError);

                    // Only a non-empty reply containing "ok" is read as XML for the session id.
                    if (!string.IsNullOrEmpty(responseBody) && responseBody.Contains("ok"))
                    {
                        HttpTemplateSerializer<SessionId> sessionIdSerializer = new HttpTemplateSerializer<SessionId>(SerializeType.XML, true);
                        SessionId sessionId = sessionIdSerializer.Deserialize(responseBody);
                        return sessionId.sessionid;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged together with the login URL and end in a null return,
                // never a throw.
                Error.Report(OzError.GARVINIASP_ERROR_ERRORWHILELOGIN, "MSGID", _loginUrl, "MSG", ex.Message);
            }

            return null;
        }
        #endregion
    }
}
