/*
 * Connects a host SMS server to a remote SOAP-based SMS provider through three web service
 * clients: one sends messages, one manages notification subscriptions and one polls for received
 * messages. Incoming messages and delivery reports arrive in two ways: through callbacks from a
 * locally hosted service endpoint, and through a timer that polls the receive service. The host is
 * expected to call OnInit, OnConfigure, OnStart, OnConnect and later OnDisconnect, in that order;
 * OnConnect builds the clients, resets and renews the subscription, reloads saved state and starts
 * the timers, and OnDisconnect undoes those steps. The correlators of sent messages that still
 * await a delivery report are kept in a dictionary with their send times. Submission, delivery
 * callbacks, the daily cleaner and file saving all lock that dictionary, and it is saved to and
 * reloaded from a per-instance file.
 */
namespace elroDex
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.Text;
    using System.Windows.Forms;

    using CyneTra;
    using ozConnectionAPI;
    using elroDex.CPS;
    using elroDex.Conversion;

    /// <summary>
    ///  TDC driver using TDC's webservice
    /// </summary>
    /// <remarks>
    ///  <para> The traffic manager sends/receives messages and call OnMessageReceived() method of
    ///  TDC driver, that collects the messages from TDC server. The TDC server notify the driver via 
    ///  a webservice for incoming messages. The process with defined steps:</para>
    ///  <list>
    ///  <item>System Starting</item>
    ///  <item>Started HTTP app as webservice for incoming message notification</item>
    ///  <item>Subscribed to TDC server for sms notification.</item>
    ///  <item>Started polling for incoming messages in the configured period.</item>
    ///  <item>Sending Sms</item>
    ///  <item>Sent Sms to TDC webservice</item>
    ///  <item>Received notification for delivery report</item>
    ///  <item>Unsubscribed from TDC server for sms notification.</item>
    ///  <item>Aborted webservice response to incoming messages.</item>
    ///  <item>System stopping</item>
    ///  </list>
    ///  <image url="$(ProjectDir)/Documentation/Images/Activity_tdc.JPG"/>
    /// </remarks>
    public class Main : OzConnectionEventsImpl, IDisposable
    {
        /// <summary>
        /// Gets or sets static Ozeki Sms Server object.
        /// </summary>
        public static IConnection StaticSmsServer;

        /// <summary>
        ///  Driver's configuration form.
        /// </summary>
        private elroDex_ConfigForm configurationForm;

        /// <summary>
        ///  Driver's configuration.
        /// </summary>
        private readonly TDCCPSConnectionSettings configuration;

        /// <summary>
        ///  Driver specific logger.
        /// </summary>
        private ozError TDCError;

        /// <summary>
        ///  Flag of subscription status on TDC server.
        /// </summary>
        private bool Notificated;

        /// <summary>
        ///  Webservice based notifier for status and sms reception report from TDC.
        /// </summary>
        private TDCServiceHost WebServiceForTDCNotifier;

        /// <summary>
        ///  Client for sending sms to TDC.
        /// </summary>
        private CPS.SendSmsService.SendSmsSSLService SendSmsToTDCClient;

        /// <summary>
        ///  Client for managing sms notification/subscription on TDC.
        /// </summary>
        private CPS.SmsNotificationManagerService.SmsNotificationManagerSSLService SmsNotificationManagerToTDCClient;

        /// <summary>
        /// Client for Polling Sms Request to TDC
        /// </summary>
        private elroDex.CPS.ReveiceSmsService.ReceiveSmsSSLService PollSmsRequestToTDCClient;

        /// <summary>
        ///  Collection of sms correlators correlated the sent sms from this driver.
        /// </summary>
        private Dictionary<string, DateTime> DependingDateTimedMessageCorrelators;

        /// <summary>
        /// Manager for TDCServiceHosts. 
        /// Holds Host for endpoints with Services. EndPoint string is the key .
        /// </summary>
        private TDCServiceHostManager TDCServiceHostManager;

        /// <summary>
        /// Polling timer for message polling.
        /// </summary>
        private System.Timers.Timer PollTimer;

        /// <summary>
        /// Timer for cleaning the old pending message correlators.
        /// </summary>
        private System.Timers.Timer CleanMessageIDsTimer;

        /// <summary>
        /// Driver's configured correlator in TDC.
        /// </summary>
        public string CorrelatorInTDC
        {
            get
            {
                // The configuration field is readonly and assigned in the constructor, so this
                // branch only guards against a null that the constructor never produces.
                if (this.configuration == null)
                {
                    throw new Exception("Impossible situation");
                }

                // The value returned is whatever DefaultCorrelator holds at the moment of the
                // call, so it reflects the last OnConfigure rather than the constructor's seed.
                return (string)this.configuration.DefaultCorrelator.Clone();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Main"/> class.
        /// </summary>
        public Main()
        {
            // Seeds a usable default correlator before any configuration is read, so the getter
            // and the file name never start out null.
            this.configuration = new TDCCPSConnectionSettings();
            this.configuration.ActiveNotificationCorrelators = new LinkedList<string>();
            this.configuration.DefaultCorrelator = "OzekiNG";

            // Only the seed value enters the active list here; OnConfigure later changes
            // DefaultCorrelator but leaves this list untouched.
            this.configuration.ActiveNotificationCorrelators.AddFirst(this.configuration.DefaultCorrelator);

            // The dictionary maps a sent message id, used as its delivery-report correlator, to
            // its send time. OnSubmit adds entries, the delivery callback removes them, and the
            // cleaner drops those older than seven days.
            this.DependingDateTimedMessageCorrelators = new Dictionary<string, DateTime>();
        }

        /// <summary>
        /// Reinitialize.
        /// </summary>
        public void Reinit()
        {
        }

        /// <summary>
        /// The initializer method for driver initialization
        /// </summary>
        public override void OnInit()
        {
            // Descriptive metadata that the host reads to list and order this connection type; it
            // has no effect on message traffic.
            this.Description.ServiceProviderConnectionName = "TDC CPS Connection";
            this.Description.ServiceProviderConnectionDescription = "TDC's new Aepona based connection";
            this.Description.ServiceProviderProtocol = "TDC";
            this.Description.ServiceProviderConnectionIcon80X56 = "tdccps.gif";
            this.Description.Page = "IP SMS connections, service provider specific (SMS)";
            this.Description.LicenceName = "TDC";
            this.Description.Order = 28;
            // Without a server there is no log writer, so TDCError stays null, and later methods
            // that report without a null check depend on the server being present.
            if (this.SmsServer != null)
            {
                // Only the first instance to initialise fills the shared static; later instances
                // leave it pointing at that first server.
                if (StaticSmsServer == null)
                {
                    StaticSmsServer = this.SmsServer;
                }
                // TDCError must exist before OnConfigure, which reports empty user ids through it
                // without checking for null.
                this.TDCError = new ozError(this.SmsServer.Logwriter);
                this.TDCError.Report((int)ReportType.OZ_COM, "TDC provider initialized.");
            }
        }

        /// <summary>
        /// The method that configures the driver.
        /// </summary>
        /// <param name="settings">The driver settings</param>
        /// <param name="error">The error message to print</param>
        public override void OnConfigure(ozHashtable settings, StringBuilder error)
        {
            OzValueProperties property;
            // Each CheckValueOptDef call takes the setting's key, the settings table, a fallback
            // and the shared error buffer, and the fallback applies when the key is missing.
            property = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "Username", settings, "Username", error);
            this.configuration.Username = property.GetStringParamValue;

            property = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "Password", settings, "Password", error);
            this.configuration.Password = property.GetStringParamValue;

            property = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "LocalEndPoint", settings, "http://localhost:8080", error);
            // The Uri constructor throws on a malformed value, and the exception leaves
            // OnConfigure, so later settings in this method are not read.
            this.configuration.LocalEndPoint = new Uri(property.GetStringParamValue);

            property = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "ServiceName", settings, "SmsNotificationClient", error);
            this.configuration.ServiceName = property.GetStringParamValue;

            property = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "Phonenumber", settings, string.Empty, error);
            this.configuration.SmsServiceActivationNumber = property.GetStringParamValue;

            property = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "PollingPeriod", settings, "1", error);
            // The period is counted in minutes and is later multiplied by 60000 to give the timer
            // interval in milliseconds.
            this.configuration.PollingPeriod = property.GetInt32ParamValue;
            // Values outside 1 to 60 are replaced with 60. For example, 0 or -5 becomes 60, 61
            // becomes 60, and 15 stays 15; the fallback "1" gives a one-minute poll.
            if (this.configuration.PollingPeriod <= 0 || this.configuration.PollingPeriod >= 61)
            {
                this.configuration.PollingPeriod = 60;
            }
            
            property = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "Operator", settings, string.Empty, error);
            // This Operator value holds only until the SmsServer check below, which replaces it
            // whenever a server is present.
            this.configuration.DefaultCorrelator = property.GetStringParamValue;

            property = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "SmsNotificationUserID", settings, string.Empty, error);
            // The user ids are trimmed because each one is appended directly to its base URL in
            // OnConnect; an empty id is only logged, and configuration still continues.
            this.configuration.SmsNotificationUserIDHash = property.GetStringParamValue.Trim();
            if (this.configuration.SmsNotificationUserIDHash.Length == 0)
            {
                this.TDCError.Report((int)ReportType.OZ_CONFIGURATION, "Sms Notification UserID was empty.");
            }

            property = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "SendSmsUserID", settings, string.Empty, error);
            this.configuration.SendSmsUserIDHash = property.GetStringParamValue.Trim();
            if (this.configuration.SendSmsUserIDHash.Length == 0)
            {
                this.TDCError.Report((int)ReportType.OZ_CONFIGURATION, "Send Sms UserID was empty.");
            }

            property = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "ReceiveSmsUserID", settings, string.Empty, error);
            this.configuration.ReceiveSmsUserIDHash = property.GetStringParamValue.Trim();
            if (this.configuration.ReceiveSmsUserIDHash.Length == 0)
            {
                this.TDCError.Report((int)ReportType.OZ_CONFIGURATION, "Receive Sms UserID was empty.");
            }

            // TDC's three services, each at its base address followed by its user id.
            property = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "SmsNotificationURL", settings, "https://cpsapi.tdc.dk/SmsNotificationManagerService/", error);
            // Each base URL must end with a slash, since the user id is concatenated onto it with
            // no separator.
            this.configuration.SmsNotificationURL = property.GetStringParamValue;
            property = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "SendSmsURL", settings, "https://cpsapi.tdc.dk/SendSmsService/", error);
            this.configuration.SendSmsURL = property.GetStringParamValue;
            property = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "ReceiveSmsURL", settings, "https://cpsapi.tdc.dk/ReceiveSmsService/", error);
            this.configuration.ReceiveSmsURL = property.GetStringParamValue;

            if (this.SmsServer != null)
            {
                // The server's instance id becomes the correlator that names the subscription, the
                // poll queue and the saved correlator file, so each instance keeps its own file.
                this.configuration.DefaultCorrelator = this.SmsServer.InstanceId;
            }

            if (this.TDCError != null)
            {
                // The logged period is the value after clamping, not the raw setting.
                this.TDCError.Report((int)ReportType.OZ_CONFIGURATION, "Polling period set to " + this.configuration.PollingPeriod + " minute(s).");
                this.TDCError.Report((int)ReportType.OZ_CONFIGURATION, "TDC provider is configured.");
            }
        }

        /// <summary>
        /// Gets the configuration form.
        /// </summary>
        /// <returns>
        /// The <see cref="Form"/>.
        /// </returns>
        public override Form OnGetConfigformControl()
        {
            // The form is created once and then cached, so the host always gets the same instance
            // back.
            if (this.configurationForm != null)
            {
                return this.configurationForm;
            }

            return this.configurationForm = new elroDex_ConfigForm();
        }

        /// <summary>
        /// Gets the configuration form control name.
        /// </summary>
        public override string OnGetConfigFormControlName()
        {
            // The returned name has to match the namespace-qualified type name of the
            // configuration form class.
            return "elroDex.elroDex_ConfigForm";
        }

        /// <summary>
        /// The method that will be called when starting the driver, before connection.
        /// </summary>
        public override void OnStart()
        {
            // Without a server, no host manager is created, and InitWebServiceForTDCNotifier later
            // returns false.
            if (this.SmsServer == null)
            {
                return;
            }

            // The manager is keyed by endpoint and hands out the service host that receives the
            // provider's callbacks.
            this.TDCServiceHostManager = TDCServiceHostManager.CreateInstance(this.SmsServer.ExeDir, this.TDCError);
        }

        /// <summary>
        /// Connects to TDC information exchange.
        /// </summary>
        public override int OnConnect()
        {
            // Returns 1 only when every step in the try block completes; 0 means not connected.
            if (this.SmsServer == null)
            {
                return 0;
            }

            int connectionStatus = 0;
            try
            {
                if (this.TDCError != null)
                {
                    this.TDCError.Report((int)ReportType.OZ_TODO, "TDC service provider trying to connect...");
                }

                // Each client is built from its user id, and its URL is the base URL followed by
                // that id. For example, base ".../SendSmsService/" with id "abc" gives
                // ".../SendSmsService/abc".
                this.SmsNotificationManagerToTDCClient = new CPS.SmsNotificationManagerService.SmsNotificationManagerSSLService(this.configuration.SmsNotificationUserIDHash);
                this.SmsNotificationManagerToTDCClient.Url = this.configuration.SmsNotificationURL + this.configuration.SmsNotificationUserIDHash;
                this.SmsNotificationManagerToTDCClient.Credentials = new System.Net.NetworkCredential(this.configuration.Username, this.configuration.Password);
                // PreAuthenticate sends the network credentials with the first request instead of
                // waiting for an authentication challenge.
                this.SmsNotificationManagerToTDCClient.PreAuthenticate = true;  

                this.SendSmsToTDCClient = new CPS.SendSmsService.SendSmsSSLService(this.configuration.SendSmsUserIDHash);
                this.SendSmsToTDCClient.Url = this.configuration.SendSmsURL + this.configuration.SendSmsUserIDHash;
                this.SendSmsToTDCClient.Credentials = new System.Net.NetworkCredential(this.configuration.Username, this.configuration.Password);
                this.SendSmsToTDCClient.PreAuthenticate = true;

                this.PollSmsRequestToTDCClient = new CPS.ReveiceSmsService.ReceiveSmsSSLService(this.configuration.ReceiveSmsUserIDHash);
                this.PollSmsRequestToTDCClient.Url = this.configuration.ReceiveSmsURL + this.configuration.ReceiveSmsUserIDHash;
                this.PollSmsRequestToTDCClient.Credentials = new System.Net.NetworkCredential(this.configuration.Username, this.configuration.Password);
                this.PollSmsRequestToTDCClient.PreAuthenticate = true;     

                // Clears any subscription left under the same correlator by an earlier run before
                // a new one is made; its result is ignored, and a failure is only logged.
                this.StopSMSAndDeliveryNotification(this.configuration.DefaultCorrelator);
                // Subscription and reloading of saved correlators both happen only when the local
                // endpoint was hosted. Otherwise Notificated keeps its previous value, and polling
                // is the only inbound path.
                if (this.InitWebServiceForTDCNotifier())
                {
                    this.Notificated = this.StartSMSAndDeliveryNotification(this.configuration.DefaultCorrelator);
                    // This replaces the in-memory dictionary with the saved one, and a missing
                    // file on a first run is just logged.
                    this.DeserializeDependingSmsIDs();
                }

                this.PollTimer = new System.Timers.Timer();
                // Converts minutes to milliseconds: a period of 5 gives 300000 ms. The timer
                // raises Elapsed on a thread-pool thread, so polls can overlap with submissions
                // and callbacks.
                this.PollTimer.Interval = this.configuration.PollingPeriod * 60000;
                this.PollTimer.Enabled = true;
                this.PollTimer.AutoReset = true;
                this.PollTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.PollTimer_Elapsed);
                this.PollTimer.Start();

                this.CleanMessageIDsTimer = new System.Timers.Timer();
                // Runs once every 24 hours (86,400,000 ms) to drop pending correlators older than
                // seven days.
                this.CleanMessageIDsTimer.Interval = 24 * 3600 * 1000;
                this.CleanMessageIDsTimer.AutoReset = true;
                this.CleanMessageIDsTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.CleanMessageIDsTimer_Elapsed);
                this.CleanMessageIDsTimer.Start();
                this.TDCError.Report((int)ReportType.OZ_TODO, "Polling started.");

                if (this.TDCError != null)
                {
                    this.TDCError.Report((int)ReportType.OZ_TODO, "TDC service provider is connected.");
                }

                connectionStatus = 1;
            }
            catch (Exception e)
            {
                this.TDCError.Report((int)ReportType.OZ_EXCEPTION, "creating connection: " + e.GetType().ToString() + " with message " + e.Message);
                // Any failure while connecting lands here. The poll timer is stopped at once, and
                // OnDisconnect then disposes both timers, unsubscribes if subscribed, saves
                // correlators and removes the service host.
                if (this.PollTimer != null)
                {
                    this.PollTimer.Stop();
                }
                this.OnDisconnect();
                connectionStatus = 0;
            }

            return connectionStatus;
        }

        /// <summary>
        /// Message id cleaning. Cleans messages order by notification date.
        /// </summary>
        /// <param name="sender">Timer object</param>
        /// <param name="e">Timer detail parameters</param>
        private void CleanMessageIDsTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Pending correlators whose delivery report has not arrived within seven days are
            // discarded.
            this.CleanDependingDateTimedMessageCorrelators(TimeSpan.FromDays(7));
        }

        /// <summary>
        /// Fired automatically after each 60 second at default. Polling for new messages.
        /// </summary>
        /// <param name="sender">Timer object</param>
        /// <param name="e">Timer detail parameters</param>
        private void PollTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.TDCError.Report((int)ReportType.OZ_POLLING, "Sms polling from TDC activated.");

            // Runs on the timer's thread, not on the host's thread.
            this.MessagePolling();
        }

        /// <summary>
        /// Sends an sms message to TDC webservice.
        /// </summary>
        /// <param name="ozSms">Standard Ozeki Sms message object</param>
        /// <param name="errorCode">Driver specific error code</param>
        /// <param name="errorMessage">Driver specific error message</param>
        /// <returns>ReturnType.OK on success, ReturnType.FAILED otherwise</returns>
        public override int OnSubmit(OzConnectionSMS ozSms, ref int errorCode, ref string errorMessage)
        {
            // A null message is refused with error code 0 before any conversion or network call.
            if (ozSms == null)
            {
                errorCode = 0;
                errorMessage = "Null sms object is received from core.";
                return (int)ReturnType.FAILED;
            }

            // A nonzero value from the converter's check is handed back to the core as the error
            // code.
            int error = (int)SmsConverter.IsSendableOnTDC(ozSms);

            if (error != 0)
            {
                errorCode = error;
                errorMessage = "Can't send on TDC CPS";
                return (int)ReturnType.FAILED;
            }

            // The receiver is prefixed with the tel: scheme; for example, receiver "12345" becomes
            // "tel:12345".
            string[] destinationAddress = new string[] { "tel:" + ozSms.Receiver };
            // The configured username doubles as the sender address.
            string senderAddress = this.configuration.Username;
            
            CPS.SendSmsService.ChargingInformation chargingInfo = null;
            CPS.SendSmsService.SimpleReference deliveryNotificationCorrelator = null;

            // A correlator is built only when a report is requested, and it reuses the message id.
            // Its endpoint is the local endpoint's AbsoluteUri, which for a bare host and port
            // ends in "/", followed directly by the service name.
            if (ozSms.Deliveryreportrequest)
            {

                deliveryNotificationCorrelator = new CPS.SendSmsService.SimpleReference();
                deliveryNotificationCorrelator.correlator = ozSms.MessageId;
                deliveryNotificationCorrelator.endpoint = this.configuration.LocalEndPoint.AbsoluteUri + this.configuration.ServiceName;
                deliveryNotificationCorrelator.interfaceName = "notifySmsDeliveryReceipt";
            }

            error = (int)ReturnType.OK;

            try
            {
                string messageID;
                // Locking the shared client makes sends through it happen one at a time, including
                // when several threads submit at once.
                lock (this.SendSmsToTDCClient)
                {
                    // Encoded messages go through the binary call with UDH and UD as given.
                    // Encoding, message class and port are passed as 0 with their Specified flags
                    // false, so those optional fields are left out of the request.
                    if (ozSms.Encoded)
                    {
                        string binaryHeader = ozSms.Udh;
                        string binaryCodedMessage = ozSms.Ud;
                        int encType = 0;
                        bool encTypeSpecified = false;
                        int msgClass = 0;
                        bool msgClassSpecified = false;
                        int portOverridden = 0;
                        bool portOverriddenSpecified = false;
                        messageID = this.SendSmsToTDCClient.sendSmsBinary(destinationAddress, senderAddress, chargingInfo, binaryHeader, binaryCodedMessage, encType, encTypeSpecified, msgClass, msgClassSpecified, portOverridden, portOverriddenSpecified, deliveryNotificationCorrelator);
                    }
                    else
                    {
                        // Plain messages send MessageData as text through the simple call.
                        messageID = this.SendSmsToTDCClient.sendSms(destinationAddress, senderAddress, chargingInfo, ozSms.MessageData, deliveryNotificationCorrelator);
                    }
                }

                // The correlator is recorded only after the remote call returns, so a failed send
                // leaves nothing pending. A message id that is already pending makes Add throw
                // ArgumentException, and the handler below then reports FAILED even though the
                // send already went out.
                lock (this.DependingDateTimedMessageCorrelators)
                {
                    if (ozSms.Deliveryreportrequest)
                    {
                        this.DependingDateTimedMessageCorrelators.Add(deliveryNotificationCorrelator.correlator, DateTime.Now);                        
                    }
                }

                // The provider's returned message id is stored on the message as its callback id.
                ozSms.CallbackId = messageID;
                error = (int)ReturnType.OK;

            }
            catch (ArgumentException e)
            {
                this.TDCError.Report((int)ReportType.OZ_ARGUMENTEXCEPTION, "Send sms " + e.Message);
                error = (int)ReturnType.FAILED;
            }
            catch (System.Web.Services.Protocols.SoapException e)
            {
                // A SOAP fault that carries a Detail element is logged with the detail text;
                // otherwise the exception message is logged.
                if (e.Detail != null)//TDC Exception Occurred
                {
                    this.TDCError.Report((int)ReportType.OZ_SERVICEEXCEPTION, "Send sms " + e.Detail.InnerText);
                }
                else//SOAP Exception
                {
                    this.TDCError.Report((int)ReportType.OZ_SERVICEEXCEPTION, "Send sms " + e.Message);
                }
                error = (int)ReturnType.FAILED;
            }
            catch (System.Net.WebException e)
            {
                // The WebException status is added to the log line to tell timeouts, name failures
                // and similar transport errors apart.
                this.TDCError.Report((int)ReportType.OZ_WEBEXCEPTION, "Send sms " + e.Message + " " + e.Status);
                error = (int)ReturnType.FAILED;
            }
            catch (System.Exception e)
            {
                this.TDCError.Report((int)ReportType.OZ_EXCEPTION, "Send sms " + e.Message);
                error = (int)ReturnType.FAILED;
            }

            // Every exception path sets FAILED, and errorCode and errorMessage are left unchanged
            // in those cases.
            return error;
        }

        /// <summary>
        /// The method that will be called when core disconnects the driver.
        /// </summary>
        public override void OnDisconnect()
        {
            // Mirrors OnStart and OnConnect, which do nothing without a server.
            if (this.SmsServer == null)
            {
                return;
            }

            // Timers are stopped first so that no poll or clean starts during teardown. Nulling
            // them lets a second OnDisconnect, such as the one from OnConnect's catch, pass
            // through harmlessly.
            if (this.PollTimer != null)
            {
                this.PollTimer.Enabled = false;
                this.PollTimer.Stop();
                this.PollTimer.Dispose();
                this.PollTimer = null;
            }

            if (this.CleanMessageIDsTimer != null)
            {
                this.CleanMessageIDsTimer.Enabled = false;
                this.CleanMessageIDsTimer.Stop();
                this.CleanMessageIDsTimer.Dispose();
                this.CleanMessageIDsTimer = null;
            }

            // Unsubscription happens only if the subscription in OnConnect succeeded.
            if (this.Notificated)
            {
                this.StopSMSAndDeliveryNotification(this.configuration.DefaultCorrelator);
                this.TDCError.Report((int)ReportType.OZ_DISCONNECT, "Delivery notification is stopped on the server of TDC.");
            }

            // The file name is relative, so it resolves against the process's current directory;
            // the same name is read back in OnConnect.
            if (this.SerializeDependingSmsIDs())
            {
                this.TDCError.Report((int)ReportType.OZ_DISCONNECT, "Depending sms ids are written to file : " + this.configuration.DefaultCorrelator + "Correlators.bin");
            }

            if (this.TDCServiceHostManager != null)
            {
                // Releases this driver's endpoint from the shared manager before the host
                // reference itself is dropped.
                this.TDCServiceHostManager.RemoveServiceHost(this, this.configuration.LocalEndPoint, this.configuration.ServiceName);
                this.TDCError.Report((int)ReportType.OZ_DISCONNECT, "Service host stoped for " + this.configuration.DefaultCorrelator + ".");
            }
                      
            if (this.WebServiceForTDCNotifier != null)
            {
                // Close is called only on an opened host; in any other state the reference is
                // simply dropped.
                if (this.WebServiceForTDCNotifier.State == CommunicationState.Opened)
                {
                    this.WebServiceForTDCNotifier.Close();
                }
                this.WebServiceForTDCNotifier = null;
            }
        }

        /// <summary>
        /// The method that will be called every second in an idle state.
        /// If you introduced our own timers in the driver,
        /// it is recommended that you overload this method with an empty one that
        /// does not call its base class method.
        /// </summary>
        public override void OnPoll()
        {
            // The driver's work runs on its own timers, and this method only defers to the base
            // behaviour.
            base.OnPoll();
        }

        /// <summary>
        /// Polling for new messages
        /// </summary>
        private void MessagePolling()
        {
            if (configuration == null) return;

            int polled = 0;
            try
            {
                CPS.ReveiceSmsService.SmsMessage[] smsMessages = null;

                // Keeps requesting until a call returns null or an empty array, so a backlog
                // larger than one batch is drained in a single tick. For example, batches of 3, 2
                // and 0 mean three calls and a total of 5.
                do
                {
                    smsMessages = null;

                    // The default correlator is the same value that was used for the subscription
                    // in OnConnect.
                    smsMessages = PollSmsRequestToTDCClient.getReceivedSms(configuration.DefaultCorrelator);

                    if (smsMessages != null)
                    {
                        polled += smsMessages.Length;
                        TDCError.Report((int)ReportType.OZ_POLLING, "Polled " + smsMessages.Length + "sms from TDC server.");

                        // Messages are handed to the core one by one as they are converted. A
                        // message that fails is logged, and the rest of the batch is still
                        // delivered.
                        foreach (CPS.ReveiceSmsService.SmsMessage smsMessage in smsMessages)
                        {
                            try
                            {
                                OzConnectionSMS ozSms = Conversion.SmsConverter.ToOzConnectionSMS(smsMessage);
                                SmsServer.MessageReceived(ozSms);
                            }
                            catch (System.Exception e)
                            {
                                TDCError.Report((int)ReportType.OZ_EXCEPTION, "Poll sms " + e.Message);
                            }
                        }
                    }

                } while ((smsMessages != null) && (smsMessages.Count() != 0));

                smsMessages = null;
            }
            catch (System.Web.Services.Protocols.SoapException e)
            {
                if (e.Detail != null)//TDC Exception Occurred
                {
                    TDCError.Report((int)ReportType.OZ_SERVICEEXCEPTION, "Poll sms " + e.Detail.InnerText);
                }
                else//SOAP Exception
                {
                    TDCError.Report((int)ReportType.OZ_SERVICEEXCEPTION, "Poll sms " + e.Message);
                }
            }
            catch (System.Net.WebException e)
            {
                TDCError.Report((int)ReportType.OZ_WEBEXCEPTION, "Poll sms " + e.Message + " " + e.Status);
            }
            catch(System.Exception e)
            {
                TDCError.Report((int)ReportType.OZ_EXCEPTION, "Poll sms " + e.Message);
            }
            finally
            {
                // Runs on every path, so the total covers what was delivered before any failure.
                TDCError.Report((int)ReportType.OZ_POLLRESULT, "Totally polled " + polled.ToString() + " sms.");
            }
        }

        /// <summary>
        /// Called when the driver shuts down.
        /// </summary>
        public override void OnShutdown()
        {
            if (this.TDCError != null)
            {
                // Reported only if OnInit created the logger.
                this.TDCError.Report((int)ReportType.OZ_SHUTDOWN);
            }

            base.OnShutdown();
        }

        /// <summary>
        /// received callback function for command from webservice.
        /// </summary>
        /// <param name="request"></param>
/// <remarks> 
/// The incoming message which sends to TDC webservice 
/// <code>
///  service notifySmsReceptionFromTDC(elroDex.CPS.notifySmsReception request)
///  {
///    
///  }
/// </code> 
/// </remarks> 
        public void notifySmsReceptionFromTDC(CPS.notifySmsReception request)
        {
            // Callback from the hosted service for an incoming message. It is converted and
            // forwarded directly, with no correlator tracking for inbound traffic.
            OzConnectionSMS ozSms = Conversion.SmsConverter.ToOzConnectionSMS(request);

            SmsServer.MessageReceived(ozSms);
        }

        /// <summary>
        /// received callback function for delivery report from webservice.
        /// </summary>
        /// <param name="request"></param>
        public void notifySmsDeliveryReceiptFromTDC(CPS.notifySmsDeliveryReceipt request)
        {
            // Conversion happens before the lock and before the null check below, which returns
            // before anything is forwarded.
            OzConnectionDeliveryReport deliveryReport = Conversion.DeliveryReportConverter.ToOzConnectionDeliveryReport(request);

            lock (this.DependingDateTimedMessageCorrelators)
            {
                if (request == null)
                {
                    this.TDCError.Report((int)ReportType.OZ_EXCEPTION, "request object is null");
                    return;
                }

                // A known correlator is removed so it is no longer pending; an unknown one, for
                // example a report that arrives after a restart without the saved file, is only
                // logged.
                if (this.DependingDateTimedMessageCorrelators.ContainsKey(request.correlator))
                {
                    this.DependingDateTimedMessageCorrelators.Remove(request.correlator);
                }
                else
                {
                    this.TDCError.Report((int)ReportType.OZ_ARGUMENTEXCEPTION, "(" + request.correlator + ") not found in correlators correlated to sent messages.");
                }
            }

            // The report is forwarded outside the lock, whether or not its correlator was found.
            this.SmsServer.DeliveryReportReceived(deliveryReport);
        }

        /// <summary>
        /// receiver for UnknownMessageReceived event of TDCServiceHost.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebServiceForTDCNotifier_UnknownMessageReceived(object sender, UnknownMessageReceivedEventArgs e)
        {
            // Messages that the service host cannot match to an operation are only logged.
            this.TDCError.Report((int)ReportType.OZ_UNKNOWNEXCEPTION, e.Message.ToString());
        }

        /// <summary>
        ///  Initing the webservice for TDC.
        /// </summary>
        private bool InitWebServiceForTDCNotifier()
        {
            // Without a manager, which happens when OnStart had no server, hosting is skipped, and
            // OnConnect does not subscribe.
            if (this.TDCServiceHostManager == null) return false;
            try
            {
                // Registers this driver as the target for callbacks at local endpoint plus service
                // name; the handler is attached only after hosting succeeds.
                this.WebServiceForTDCNotifier = this.TDCServiceHostManager.AddServiceHost(this, this.configuration.LocalEndPoint, this.configuration.ServiceName);
                this.WebServiceForTDCNotifier.UnknownMessageReceived += new EventHandler<UnknownMessageReceivedEventArgs>(WebServiceForTDCNotifier_UnknownMessageReceived);

                this.TDCError.Report((int)ReportType.OZ_WEBSERVICE);
                return true;
            }
            catch (ArgumentException e)
            {
                // Each hosting failure is logged and turned into false, so OnConnect continues
                // with polling only.
                this.TDCError.Report((int)ReportType.OZ_CONFIGURATIONEXCEPTION, "Initialize webservice. " + e.Message);
                return false;
            }
            catch (ObjectDisposedException e)
            {
                this.TDCError.Report((int)ReportType.OZ_DISPOSEDEXCEPTION, "Initialize webservice. " + e.Message);
                return false;
            }
            catch (System.InvalidOperationException e)
            {
                this.TDCError.Report((int)ReportType.OZ_DISPOSEDEXCEPTION, "Initialize webservice. " + e.Message);
                return false;
            }
            catch (System.TimeoutException e)
            {
                this.TDCError.Report((int)ReportType.OZ_DISPOSEDEXCEPTION, "Initialize webservice. " + e.Message);
                return false;
            }
            catch (CommunicationObjectFaultedException e)
            {
                this.TDCError.Report((int)ReportType.OZ_DISPOSEDEXCEPTION, "Initialize webservice " + e.Message);
                return false;
            }
            catch (Exception e)
            {
                this.TDCError.Report((int)ReportType.OZ_EXCEPTION, "Initialize webservice " + e.Message);
                return false;
            }
        }

        /// <summary>
        ///  Tries to subscripe TDC notifier webservice for notification.
        /// </summary>
        private bool StartSMSAndDeliveryNotification(string correlator)
        {
            // An empty correlator is refused because the subscription would have no name; a null
            // one throws here, outside this try, and is caught by the caller.
            if (correlator.Length == 0)
            {
                this.TDCError.Report((int)ReportType.OZ_ARGUMENTEXCEPTION, correlator + " in web service notification.");
                return false;
            }

            if (this.configuration == null)
            {
                this.TDCError.Report((int)ReportType.OZ_NULLPOINTEREXCEPTION, "Web service notification, no configuration was instantiated.");
                return false;
            }

            try
            {
                CPS.SmsNotificationManagerService.SimpleReference startSimpleRef = new CPS.SmsNotificationManagerService.SimpleReference();
                startSimpleRef.correlator = correlator;
                // The endpoint is built the same way as for delivery reports in OnSubmit, so both
                // kinds of callback reach the same hosted service.
                startSimpleRef.endpoint = this.configuration.LocalEndPoint.AbsoluteUri + this.configuration.ServiceName;
                startSimpleRef.interfaceName = "notifySmsReception";
                // An empty activation number gives just "tel:".
                string destinationAddress = "tel:" + this.configuration.SmsServiceActivationNumber;
                string senderAddress = null;

                // Sender is passed as null.
                this.SmsNotificationManagerToTDCClient.startSmsNotification(startSimpleRef, destinationAddress, senderAddress);
                this.TDCError.Report((int)ReportType.OZ_SUBSCRIPTION, "Web service subscribed succesfully to TDC notification with " + startSimpleRef.endpoint  + " and correlator " + startSimpleRef.correlator);
                return true;

            }
            catch (System.Web.Services.Protocols.SoapException e)
            {
                if (e.Detail != null)//TDC Exception Occurred
                {
                    this.TDCError.Report((int)ReportType.OZ_SERVICEEXCEPTION, "Web service notification " + e.Detail.InnerText);
                }
                else//SOAP Exception
                {
                    this.TDCError.Report((int)ReportType.OZ_SERVICEEXCEPTION, "Web service notification " + e.Message);
                }

                return false;
            }
            catch (System.Net.WebException e)
            {
                this.TDCError.Report((int)ReportType.OZ_WEBEXCEPTION, "Web service notification " + e.Message + " " + e.Status);
                return false;
            }
            catch (System.Exception e)
            {
                this.TDCError.Report((int)ReportType.OZ_EXCEPTION, "Web service notification " + e.Message);
                return false;
            }
        }

        /// <summary>
        ///  Tries to unsubscripe TDC notifier webservice from the TDC to notification.
        /// </summary>
        private bool StopSMSAndDeliveryNotification(string correlator)
        {
            // Uses the same checks as subscription, so an empty correlator is never sent to the
            // remote service.
            if (correlator.Length == 0)
            {
                this.TDCError.Report((int)ReportType.OZ_ARGUMENTEXCEPTION, correlator + " in web service unsubscription");
                return false;
            }

            if (this.configuration == null)
            {
                this.TDCError.Report((int)ReportType.OZ_NULLPOINTEREXCEPTION, "Web service unsubscription");
                return false;
            }

            try
            {
                // Removes the subscription registered under this correlator in
                // StartSMSAndDeliveryNotification.
                this.SmsNotificationManagerToTDCClient.stopSmsNotification(correlator);
                this.TDCError.Report((int)ReportType.OZ_UNSUBSCRIPTION, "Web service unsubscribed succesfully from TDC notification.");
                return true;
            }
            catch (System.Web.Services.Protocols.SoapException e)
            {
                if (e.Detail != null)//TDC Exception Occurred
                {
                    this.TDCError.Report((int)ReportType.OZ_SERVICEEXCEPTION, "Web service unsubscription " + e.Detail.InnerText);
                }
                else//SOAP Exception
                {
                    this.TDCError.Report((int)ReportType.OZ_SERVICEEXCEPTION, "Web service unsubscription " + e.Message);
                }

                return false;
            }
            catch (System.Net.WebException e)
            {
                this.TDCError.Report((int)ReportType.OZ_WEBEXCEPTION, "Web service unsubscription " + e.Message + " " + e.Status);
                return false;
            }
            catch (System.Exception e)
            {
                this.TDCError.Report((int)ReportType.OZ_EXCEPTION, "Web service unsubscription " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Saves the list of correlators of until now sent messages.
        /// </summary>
        /// <returns>True if save is successfull, false on exceptions.</returns>
        private bool SerializeDependingSmsIDs()
        {
            System.Runtime.Serialization.XmlObjectSerializer formatter;
            System.IO.Stream stream = null;

            try
            {
                string binFileName = this.configuration.DefaultCorrelator + "Correlators.bin";

                // DataContractSerializer writes XML, and the .bin suffix is only part of the file
                // name.
                formatter = new System.Runtime.Serialization.DataContractSerializer(typeof(Dictionary<string, DateTime>));
                // FileMode.Create truncates an existing file, and FileShare.None keeps other
                // handles out while writing.
                stream = new System.IO.FileStream(binFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
                // The lock is held only while writing, so the file captures one consistent
                // snapshot of the dictionary.
                lock (this.DependingDateTimedMessageCorrelators)
                {
                    formatter.WriteObject(stream, this.DependingDateTimedMessageCorrelators);
                }

                this.TDCError.Report((int)ReportType.OZ_NOTIFICATION, "Pending DLR ids witten to "  + binFileName + " .");

                return true;
            }
            catch (ArgumentException e)
            {
                this.TDCError.Report((int)ReportType.OZ_INPUTOUTPUTEXCEPTION, "create " + this.configuration.DefaultCorrelator + "Correlators.bin. " + "The exception message is '" + e.Message + "'");
                return false;
            }
            catch (System.IO.IOException e)
            {
                this.TDCError.Report((int)ReportType.OZ_INPUTOUTPUTEXCEPTION, "create " + this.configuration.DefaultCorrelator + "Correlators.bin unknown with exception message '" + e.Message + "'");
                return false;
            }
            catch (System.Security.SecurityException e)
            {
                this.TDCError.Report((int)ReportType.OZ_INPUTOUTPUTEXCEPTION, "create " + this.configuration.DefaultCorrelator + "Correlators.bin, the service provider does not have permission. Exception message '" + e.Message + "'");
                return false;
            }
            finally
            {
                // The stream is closed on every path, including after exceptions.
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Reads the saved list of correlators of until now sent messages.
        /// </summary>
        /// <returns>True if read succesfull, false on exceptions.</returns>
        private bool DeserializeDependingSmsIDs()
        {
            System.Runtime.Serialization.XmlObjectSerializer formatter;
            System.IO.Stream stream = null;

            try
            {
                string binFileName = this.configuration.DefaultCorrelator + "Correlators.bin";

                formatter = new System.Runtime.Serialization.DataContractSerializer(typeof(Dictionary<string, DateTime>));
                // FileMode.Open requires the file to exist; on a first run it does not, and the
                // FileNotFoundException branch below logs that.
                stream = new System.IO.FileStream(binFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                lock (this.DependingDateTimedMessageCorrelators)
                {
                    // The whole dictionary is replaced by the file contents, so entries that were
                    // in memory before this call are dropped.
                    this.DependingDateTimedMessageCorrelators = (Dictionary<string, DateTime>)formatter.ReadObject(stream);
                }
                this.TDCError.Report((int)ReportType.OZ_NOTIFICATION, "Pending DLR ids are loaded form " + configuration.DefaultCorrelator + "Correlators.bin.");

                return true;
            }
            catch (ArgumentException e)
            {
                this.TDCError.Report((int)ReportType.OZ_INPUTOUTPUTEXCEPTION, "read " + this.configuration.DefaultCorrelator + "Correlators.bin. " + "The exception message is '" + e.Message + "'");
                return false;
            }
            catch (System.IO.FileNotFoundException e)
            {
                this.TDCError.Report((int)ReportType.OZ_INPUTOUTPUTEXCEPTION, "read " + this.configuration.DefaultCorrelator + "Correlators.bin. " + "The exception message is '" + e.Message + "'");
                return false;
            }
            catch (System.IO.IOException e)
            {
                this.TDCError.Report((int)ReportType.OZ_INPUTOUTPUTEXCEPTION, "read " + this.configuration.DefaultCorrelator + "Correlators.bin unknown with exception message '" + e.Message + "'");
                return false;
            }
            catch (System.Security.SecurityException e)
            {
                this.TDCError.Report((int)ReportType.OZ_INPUTOUTPUTEXCEPTION, "read " + this.configuration.DefaultCorrelator + "Correlators.bin, the service provider does not have permission. Exception message '" + e.Message + "'");
                return false;
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                this.TDCError.Report((int)ReportType.OZ_INPUTOUTPUTEXCEPTION, "read " + this.configuration.DefaultCorrelator + "Correlators.bin. " + "The exception message is '" + e.Message + "'");
                return false;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Checks the messageId in the correlators correlated the messages sent by this driver.
        /// </summary>
        /// <param name="correlator">Messages correlator</param>
        /// <returns>True if messages correlator now belongs to sent messages, false otherwise.</returns>
        public bool IsInSentMessageCorrelators(string correlator)
        {
            // Lets other code check whether a correlator still awaits its delivery report.
            lock (this.DependingDateTimedMessageCorrelators)
            {
                return this.DependingDateTimedMessageCorrelators.ContainsKey(correlator);
            }
        }

        /// <summary>
        /// Cleans correlators included special time.
        /// </summary>
        /// <param name="span">Timespan for cleaning. Cleans DLRs order by until now from the sending timepoint of sms message .</param>
        private void CleanDependingDateTimedMessageCorrelators(TimeSpan span)
        {
            // Computes the cutoff as now minus the span, and only entries strictly older than it
            // are removed. With seven days, a message sent eight days ago is dropped, and one sent
            // six days ago stays.
            DateTime lastWeek = DateTime.Now - span;
            int removableIdCount;
            IEnumerable<string> ids;
            lock (this.DependingDateTimedMessageCorrelators)
            {
                // ToList captures the keys before removal, because removing from a dictionary
                // while enumerating it would throw.
                ids = (from kvp in this.DependingDateTimedMessageCorrelators
                      where lastWeek > kvp.Value
                      select kvp.Key).ToList();
                removableIdCount = ids.Count();

                foreach (string id in ids)
                {
                    this.DependingDateTimedMessageCorrelators.Remove(id);
                }
            }

            // The log line gives the number removed and the cutoff time.
            this.TDCError.Report((int)ReportType.OZ_NOTIFICATION, "Cleaned older pending DLRs (" + removableIdCount + ") than " +  lastWeek + " .");

            // The file is rewritten after every clean so the saved state matches memory.
            this.SerializeDependingSmsIDs();
        }
        /// <summary>
/// The unmanaged code released by this ensures the destruction of the objects when the 
 /// managed garbage collector</summary>
        public void Dispose()
        {
            // Delegates to the virtual overload so derived classes can add their own cleanup.
            this.Dispose(true);
            
        }

        /// <summary>
        /// The dispose pattern implementation
        /// </summary>
        /// <param name="c">Inputs pointer for the caller</param>
        protected virtual void Dispose(bool c)
        {
            // Disposes the three clients and both timers if they exist; the flag is not consulted.
            if (this.SmsNotificationManagerToTDCClient != null)
            {
                this.SmsNotificationManagerToTDCClient.Dispose();
            }
            
            if (this.SendSmsToTDCClient != null)
            {
                this.SendSmsToTDCClient.Dispose();
            }
            
            if (this.PollSmsRequestToTDCClient != null)
            {
                this.PollSmsRequestToTDCClient.Dispose();
            }

            if (this.PollTimer != null)
            {
                this.PollTimer.Dispose();
            }

            if (this.CleanMessageIDsTimer != null)
            {
                this.CleanMessageIDsTimer.Dispose();
            }

            // Tells the runtime not to run a finalizer for this object once disposal has run.
            GC.SuppressFinalize(this);
        }
    }
}
