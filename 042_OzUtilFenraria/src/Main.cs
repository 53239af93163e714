/*
 * Plugs the provider's web service into the host's connection framework. OnConfigure reads the
 * service URL, credentials and poll interval from the settings. OnConnect then builds a Webservice
 * for that URL, forwards its incoming-message and delivery-report events straight to the server,
 * and signs in. OnSubmit and OnDisconnect use that same instance, so OnSubmit needs OnConnect to
 * have run first.
 */
#region

using System;
using System.Text;
using System.Windows.Forms;
using CyneTra;
using ozConnectionAPI;

#endregion

namespace OzUtilFenraria
{
    /// <summary>
    /// The Fenraria web service connection: Webservice signs in and polls the provider for incoming
    /// messages and the status of sent ones; both are handed on to the server.
    /// </summary>
    public class Main : OzConnectionEventsImpl
    {
        /// <summary>
        /// Created on the first request for the form and reused afterwards.
        /// </summary>
        private Fenraria_ConfigForm _form;
        private Webservice _webservice;

        // Connection Vars
        private string _serviceUrl;
        private string _login;
        private string _password;
        private int _pollInterval;

        #region OnInit

        public override void OnInit()
        {
            Description.ServiceProviderConnectionName = "Brazil, Fenraria Connection";
            Description.ServiceProviderConnectionDescription =
                "The Fenraria connection allows you to send SMS messages through the Fenraria web services and to receive incoming messages and delivery reports from them. To use this service you need an account (login and password) provided by Fenraria.";
            Description.ServiceProviderProtocol = "Fenraria";
            Description.Page = "IP SMS connections, service provider specific (SMS)";
            Description.LicenceName = "FEN";
            Description.Order = 20;
        }

        #endregion

        public override Form OnGetConfigformControl()
        {
            return _form ?? (_form = new Fenraria_ConfigForm());
        }

        public override string OnGetConfigFormControlName()
        {
            // Must equal the namespace-qualified type name of Fenraria_ConfigForm.
            return "OzUtilFenraria.Fenraria_ConfigForm";
        }

        public override string OnGetNiceName()
        {
            return SmsServer.NiceName;
        }

        #region OnConfigure

        public override void OnConfigure(ozHashtable settings, StringBuilder error)
        {
            // Each key read here matches the Name of a text box on the config form, which is how
            // the form's values reach these fields.
            _serviceUrl = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "ServiceURL", settings,
                                                            "https://webservice.fenraria.com.br/WSFenraria/", error).GetStringParamValue;
            _login = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "Login", settings, "", error).GetStringParamValue;
            _password = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "Password", settings, "", error).GetStringParamValue;
            // minutes
            _pollInterval = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "PollInterval", settings, "1", error).GetInt32ParamValue;
            base.OnConfigure(settings, error);
        }

        #endregion

        #region OnConnect

        /// <summary>
        /// Signs in and polls once; connected when the provider gave a session token.
        /// </summary>
        public override int OnConnect()
        {
            // Each connect builds a fresh Webservice, and the handlers pass messages and reports
            // on without changing them.
            _webservice = new Webservice(_serviceUrl);
            _webservice.MessageReceived += (sender, sms) => SmsServer.MessageReceived(sms);
            _webservice.DeliveryReportReceived += (sender, report) => SmsServer.DeliveryReportReceived(report);
            // Any exception from sign-in is logged by its message, the service is disconnected,
            // and 0 is returned as failure.
            try
            {
                _webservice.Connect(_login, _password, _pollInterval, SmsServer);
            }
            catch (Exception ex)
            {
                SmsServer.Logwriter.Log("Cannot connect: " + ex.Message);
                _webservice.Disconnect();
                return 0;
            }
            // Even without an exception, 0 is returned unless Connected is true; only then does
            // the base OnConnect supply the result.
            return _webservice.Connected ? base.OnConnect() : 0;
        }

        #endregion

        #region OnDisconnect

        public override void OnDisconnect()
        {
            // _webservice is null until the first OnConnect, so the disconnect is skipped in that
            // case.
            if (_webservice != null) _webservice.Disconnect();
            base.OnDisconnect();
        }

        #endregion

        #region OnSubmit

        /// <summary>
        /// The message goes with its MessageId, the id its status is asked by later (CallbackId).
        /// </summary>
        public override int OnSubmit(OzConnectionSMS sms, ref int errorCode, ref string errorMessage)
        {
            // Returns 1 on failure, leaving errorCode and errorMessage as Submit set them; this
            // call needs _webservice, which OnConnect creates.
            if (!_webservice.Submit(sms, ref errorCode, ref errorMessage))
            {
                return 1;
            }
            // Set only after a successful submit; on failure CallbackId is left untouched.
            sms.CallbackId = sms.MessageId;
            return 0;
        }

        #endregion
    }
}
