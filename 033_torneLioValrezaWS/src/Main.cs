/*
 * Sends SMS through a SOAP web service, using a login session. OnConfigure reads the target URL,
 * user name and password. OnConnect builds the service proxy, logs in and keeps the returned
 * session key. OnSubmit sends each message with that proxy and key, and OnDisconnect logs off and
 * drops the key. OnSubmit therefore needs a successful OnConnect, and OnConnect needs OnConfigure
 * to have run first.
 */
#region

using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CyneTra;
using ozConnectionAPI;
using torneLioValrezaWS.ValrezaWSIf;

#endregion

namespace torneLioValrezaWS
{
    /// <summary>
    /// The SMS web service connection: logs in on connect and sends each message with
    /// SendSMSToPhones under the session key the login gave.
    /// </summary>
    public class Main : OzConnectionEventsImpl
    {
        private TorneLioValrezaWs_ConfigForm _form;
        private ISSMSServiceservice _service;
        private OzError _error;

        // Connection Vars
        private string _targetUrl;
        private string _userName;
        private string _password;
        private string _sessionKey;

        #region OnInit

        public override void OnInit()
        {
            Description.ServiceProviderConnectionName = "Valreza SMS Web Service Connection";
            Description.ServiceProviderConnectionDescription =
                "The Valreza web service connection allows you to send SMS messages through the provider's SOAP web service. To use this service you need an account (username and password) provided by the service provider.";
            Description.ServiceProviderProtocol = "MADARWS";
            Description.Page = "IP SMS connections, service provider specific (SMS)";
            Description.LicenceName = "MWS";
            Description.Order = 20;

            // _error exists only when a server is present. OnConnect and OnSubmit call
            // _error.Report without checking it, so they rely on OnInit having run with a server.
            if (SmsServer != null)
            {
                _error = new OzError(SmsServer.Logwriter);
            }
        }

        #endregion

        public override Form OnGetConfigformControl()
        {
            // The form is created on the first request and the same instance is returned on every
            // later call.
            return _form ?? (_form = new TorneLioValrezaWs_ConfigForm());
        }

        public override string OnGetConfigFormControlName()
        {
            return "torneLioValrezaWS.torneLioValrezaWS_ConfigForm";
        }

        public override string OnGetNiceName()
        {
            return SmsServer.NiceName;
        }

        #region OnConfigure

        public override void OnConfigure(ozHashtable settings, StringBuilder error)
        {
            // These are optional settings, so a missing one is taken silently. A missing TargetURL
            // falls back to the service URL from the application settings, and a missing user name
            // or password becomes "".
            _targetUrl = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "TargetURL", settings,
                                                           Properties.Settings.Default.torneLioValrezaWS_EvvalixWSIf_ISSMSServiceservice, error).GetStringParamValue;
            _userName = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "Username", settings, "", error).GetStringParamValue;
            _password = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "Password", settings, "", error).GetStringParamValue;
            base.OnConfigure(settings, error);
        }

        #endregion

        #region OnConnect

        /// <summary>
        /// Logs in; the connection stands only when the service accepts the account.
        /// </summary>
        public override int OnConnect()
        {
            try
            {
                // Each connect builds a new proxy aimed at the configured URL, replacing any
                // earlier one.
                _service = new ISSMSServiceservice { Url = _targetUrl };
                string sessionKey = "";
                string fullName = "";
                int userId = 0;
                // Login fills the session key, full name and user id through its ref arguments.
                // When it returns false or throws, the method returns 0 and the base OnConnect is
                // never run.
                if (!_service.Login(_userName, _password, ref sessionKey, ref fullName, ref userId))
                {
                    _error.Report(OzError.ERROR_WS_CONNECT, "MSG", "Login refused for " + _userName);
                    return 0;
                }
                // The key is kept for every later SendSMSToPhones call and for Logoff.
                _sessionKey = sessionKey;
                _error.Report(OzError.INFO_WS_CONNECT, "SK", sessionKey, "FN", fullName, "UID", userId.ToString());
            }
            catch (Exception ex)
            {
                _error.Report(OzError.ERROR_WS_CONNECT, "MSG", ex.Message);
                return 0;
            }
            return base.OnConnect();
        }

        #endregion

        #region OnDisconnect

        public override void OnDisconnect()
        {
            try
            {
                // Logoff runs only when a proxy and a key are held. The key is cleared below, so a
                // second disconnect does not log off again.
                if (_service != null && _sessionKey != null) _service.Logoff(_sessionKey);
            }
            catch (Exception ex)
            {
                // A failing logoff is only logged; the key is still cleared and the base
                // disconnect still runs.
                SmsServer.Logwriter.Log("Logoff: " + ex.Message);
            }
            _sessionKey = null;
            base.OnDisconnect();
        }

        #endregion

        #region OnSubmit

        /// <summary>
        /// Sends the text to the receiver under the sender's name; a text with characters beyond
        /// ASCII goes as Arabic (EngAr 1), any other as English (EngAr 0).
        /// </summary>
        public override int OnSubmit(OzConnectionSMS sms, ref int errorCode, ref string errorMessage)
        {
            try
            {
                // Any character code above 127 selects 1. For example, "Hello" sends 0, while a
                // text holding 'é' (233) sends 1.
                int engAr = sms.MessageData.Any(c => c > 127) ? 1 : 0;
                if (_service.SendSMSToPhones(sms.Receiver, sms.MessageData, sms.Sender, "", "", engAr, _sessionKey))
                {
                    return 0;
                }
                // The text returned by Report becomes the error message handed back to the caller.
                errorMessage = _error.Report(OzError.ERROR_WS_CANNOTSEND, "MSG", "The service refused the message to " + sms.Receiver);
            }
            catch (Exception ex)
            {
                errorMessage = _error.Report(OzError.ERROR_WS_CANNOTSEND, "MSG", ex.Message);
            }
            // A refusal and an exception both end here, with the same error code and a return of
            // 1.
            errorCode = OzError.ERROR_WS_CANNOTSEND;
            return 1;
        }

        #endregion
    }
}
