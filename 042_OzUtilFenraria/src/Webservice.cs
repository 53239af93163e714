using System;
using ozConnectionAPI;
using OzUtilFenraria.FenrariaReceive;
using OzUtilFenraria.FenrariaSend;
using OzUtilFenraria.FenrariaManager;
using OzUtilFenraria.FenrariaSendTest;
using System.ServiceModel;
using System.Timers;

namespace OzUtilFenraria
{
    /// <summary>
    /// Wraps the provider's manager, send, send-test and receive web services for one gateway
    /// connection. Connect must run before polling, because logging and delivery checks go through
    /// SmsServer.
    /// </summary>
    public class Webservice
    {
        /// <summary>
        /// Gets Poll Interval
        /// </summary>
        public int PollInterval { get; private set; }

        /// <summary>
        /// Gets Logon
        /// </summary>
        public String Login { get; private set; }

        /// <summary>
        /// Gets Password
        /// </summary>
        public String Password { get; private set; }

        /// <summary>
        /// Gets SmsServer object
        /// </summary>
        public IConnection SmsServer { get; set; }

        /// <summary>
        /// Gets Connected Status
        /// </summary>
        public bool Connected
        {
            get
            {
                // A token object can come back without a token string, for example after a failed
                // sign-in. Both must be non-null to count as connected.
                return token != null && token.token != null;
            }
        }

        /// <summary>
        /// Webservice Manager
        /// </summary>
        readonly FenrariaManager.WSManagerClient wsManager;

        /// <summary>
        /// Webservice Send
        /// </summary>
        readonly FenrariaSend.WSSendClient wsSend;

        /// <summary>
        /// Webservice SendTest
        /// </summary>
        readonly FenrariaSendTest.WSSendTestClient wsSendTest;

        /// <summary>
        /// Webservice Receive
        /// </summary>
        readonly FenrariaReceive.WSReceiveClient wsReceive;

        /// <summary>
        /// Timer
        /// </summary>
        readonly Timer timer;

        /// <summary>
        /// Session token
        /// </summary>
        wsToken token;
        /// <summary>
        /// MessageReceived Event
        /// </summary>
        public event MessageReceived MessageReceived;

        /// <summary>
        /// DeliveryReportReceived Event
        /// </summary>
        public event DeliveryReportReceived DeliveryReportReceived;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serviceUrl">folder of the four services, ending in '/'.</param>
        public Webservice(string serviceUrl)
        {
            if (wsSendTest == null)
                wsSendTest = new WSSendTestClient(new BasicHttpBinding(BasicHttpSecurityMode.Transport), new EndpointAddress(serviceUrl + "WSSendTest?wsdl"));

            if (wsSend == null)
                wsSend = new WSSendClient(new BasicHttpBinding(BasicHttpSecurityMode.Transport), new EndpointAddress(serviceUrl + "WSSend?wsdl"));

            if (wsReceive == null)
                wsReceive = new WSReceiveClient(new BasicHttpBinding(BasicHttpSecurityMode.Transport), new EndpointAddress(serviceUrl + "WSReceive?wsdl"));

            if (wsManager == null)
                wsManager = new WSManagerClient(new BasicHttpBinding(BasicHttpSecurityMode.Transport), new EndpointAddress(serviceUrl + "WSManager?wsdl"));

            timer = new Timer();
            // System.Timers raises Elapsed on a thread-pool thread and repeats by default. A poll
            // that outlasts the interval can therefore overlap the next one.
            timer.Elapsed += TimerTick;
        }
        /// <summary>
        /// Connect
        /// </summary>
        /// <param name="login">login.</param>
        /// <param name="pass">password.</param>
        /// <param name="pollInterval">poll interval.</param>
        /// <param name="smsServer">IConnection instance.</param>
        public void Connect(string login, string pass, int pollInterval, IConnection smsServer)
        {
            // Stopping the timer and dropping the token first means Auth signs in again with the
            // new credentials instead of reusing the old session.
            if (Connected)
                Disconnect();

            Login = login;
            Password = pass;
            PollInterval = pollInterval;
            SmsServer = smsServer;

            Auth();

            // If sign-in failed, the timer is never started and no polling happens.
            if (!Connected)
                return;

            // Atualiza os Status de mensagens enviadas
            CheckNewMessages();
            CheckDeliveryReports();

            // PollInterval is in minutes and Timer.Interval is in milliseconds. For example, 5
            // becomes 5 * 60 * 1000 = 300000. A value of zero or less makes the Interval setter
            // throw.
            timer.Interval = PollInterval * 60 * 1000;
            timer.Start();
        }

        /// <summary>
        /// Disconnect.
        /// </summary>
        public void Disconnect()
        {
            timer.Stop();
            // Clearing the token makes Connected false and forces the next Auth to request a fresh
            // session.
            token = null;
        }

        /// <summary>
        /// Submit message
        /// </summary>
        /// <param name="env">envelope containing a SMS.</param>
        /// <param name="errorCode">Output param. Callee can set a custom error code.</param>
        /// <param name="errorMessage">Output param. Callee can set a custom error description.</param>
        /// <returns>true if message was successfully sent.</returns>
        public bool Submit(OzConnectionSMS env, ref int errorCode, ref string errorMessage)
        {
            // Authenticate
            Auth();

            try
            {
                // The message is scheduled for now in local time and expires seven days later.
                // Both times are sent as "yyyy-MM-dd HH:mm:ss" strings.
                var response = wsSend.sendMessage(token.token, env.Sender, env.Receiver, env.MessageId, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 24, DateTime.Now.AddDays(7).ToString("yyyy-MM-dd HH:mm:ss"), env.MessageData);

                // Any result other than Ok, including OkWithError, is logged and copied into
                // errorMessage.
                if (response.result != (int)Results.Ok)
                {
                    errorMessage = response.resultDesc;
                    OnLogEvent(String.Format("Message could not be sent: {0}", response.resultDesc));
                }

                // OkWithError still counts as sent, so the caller gets true together with an error
                // message.
                if (response.result == (int)Results.Ok || response.result == (int)Results.OkWithError)
                    return true;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and turned into a false return. errorCode is left as the
                // caller passed it.
                OnLogEvent(String.Format("Unkown error: {0}", ex.Message));
            }

            return false;
        }

        /// <summary>
        /// Timer Tick method
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        void TimerTick(object sender, EventArgs e)
        {
            // Incoming messages are fetched before delivery statuses are checked, the same order
            // Connect uses.
            CheckNewMessages();
            CheckDeliveryReports();
        }

        /// <summary>
        /// Traps New messages request
        /// </summary>
        void CheckNewMessages()
        {
            Auth();

            var newMessages = wsReceive.messageReceiveCount(token.token);

            OnLogEvent(String.Format("Checking messages: {0}", !String.IsNullOrEmpty(newMessages.resultDesc) ? newMessages.resultDesc : ResultsUtil.GetResult(newMessages.result)));

            if (newMessages.result == (int)Results.Ok)
            {
                // The count is only logged. The fetch below asks for at most 100 messages
                // regardless.
                var count = newMessages.MOsCount;
                OnLogEvent(String.Format("Received messages: {0}", count));

                var messages = wsReceive.messageReceive(token.token, 100L);
                // A null list means there is nothing to deliver.
                if (messages.mos == null)
                    return;

                foreach (var message in messages.mos)
                {
                    // Each message is handled on its own, so a date that DateTime.Parse rejects
                    // under the current culture skips only that message.
                    try
                    {
                        var sms = new OzConnectionSMS
                        {
                            Sender = message.sender,
                            SentTime = DateTime.Parse(message.datetime),
                            MessageData = message.msg,
                        };

                        OnMessageReceived(sms);
                    }
                    catch (Exception ex)
                    {
                        OnLogEvent(String.Format("Unkown error: {0}", ex.Message));
                    }
                }
                return;
            }

            // Reached only when the count request did not return Ok.
            OnLogEvent(ResultsUtil.GetResult(newMessages.result));
        }

        /// <summary>
        /// Traps Delivery receipts
        /// </summary>
        void CheckDeliveryReports()
        {
            Auth();

            // Each poll makes one status request per id in SmsServer.SentMessageId.
            foreach (var item in SmsServer.SentMessageId)
            {
                var drReport = wsReceive.getMessageStatusById(token.token, item);

                // A status request that does not return Ok is logged and produces no report.
                if (drReport.result != (int)Results.Ok)
                    OnLogEvent(String.Format("Checking delivery report: {0}", !String.IsNullOrEmpty(drReport.resultDesc) ? drReport.resultDesc : ResultsUtil.GetResult(drReport.result)));
                else if (drReport.status != null)
                {
                    var report = new OzConnectionDeliveryReport
                    {
                        ReferenceMessageId = item,
                    };

                    try
                    {
                        // Only the first element of status is read. Codes not listed in Status
                        // fall through and raise no event.
                        switch  ((Status)Convert.ToInt32(drReport.status[0]))
                        {
                            case Status.Delivered:
                                report.StatusCode = DeliveryStatus.Delivered;
                                OnDeliveryReportReceived(report);
                                break;
                            case Status.Expired:
                                report.StatusCode = DeliveryStatus.Expired;
                                OnDeliveryReportReceived(report);
                                break;
                            case Status.Rejected:
                                report.StatusCode = DeliveryStatus.Rejected;
                                OnDeliveryReportReceived(report);
                                break;
                            // Removed has no DeliveryStatus of its own and is reported as
                            // Rejected.
                            case Status.Removed:
                                report.StatusCode = DeliveryStatus.Rejected;
                                OnDeliveryReportReceived(report);
                                break;
                            // A message that is sent but not yet delivered is reported as
                            // Buffered.
                            case Status.Sent:
                                report.StatusCode = DeliveryStatus.Buffered;
                                OnDeliveryReportReceived(report);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        OnLogEvent(String.Format("Unkown error: {0}", ex.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Authentication
        /// </summary>
        void Auth()
        {
            // Verificar se possui userName e Password
            if (String.IsNullOrEmpty(Login) || String.IsNullOrEmpty(Password))
                return;

            // Verificar se existe um Token de Autenticação e se não expirou
            if (token == null || token.token == null || token.lastUpdate < DateTime.Now.AddMinutes(-4.5))
            {
                // Solicita um token de autenticação
                token = wsManager.getAuthentication(Login, Password);

                // The provider's own description is logged when present; otherwise the numeric
                // result is translated through ResultsUtil.
                OnLogEvent(!String.IsNullOrEmpty(token.resultDesc) ? token.resultDesc : ResultsUtil.GetResult(token.result));
            }
        }

        /// <summary>
        /// On log event.
        /// </summary>
        /// <param name="description">error description.</param>
        void OnLogEvent(string description)
        {
            // This requires SmsServer and its Logwriter to be set, so nothing may log before
            // Connect assigns SmsServer.
            SmsServer.Logwriter.Log(description);
        }

        /// <summary>
        /// On message received event.
        /// </summary>
        /// <param name="sms">received message.</param>
        void OnMessageReceived(OzConnectionSMS sms)
        {
            OnLogEvent(string.Format("Message received: {0}", sms));

            // The event is raised only when at least one handler is subscribed.
            if (MessageReceived != null)
                MessageReceived(this, sms);
        }

        /// <summary>
        /// Triggers a delivery report received event.
        /// </summary>
        /// <param name="report">delivery receipt</param>
        void OnDeliveryReportReceived(OzConnectionDeliveryReport report)
        {
            OnLogEvent(String.Format("Delivery report received: {0}", report));

            if (DeliveryReportReceived != null)
                DeliveryReportReceived(this, report);
        }
    }

    /// <summary>
    /// Represents the method that handles message received events.
    /// </summary>
    /// <param name="sender">object who fired the event.</param>
    /// <param name="sms">received message.</param>
    public delegate void MessageReceived(object sender, OzConnectionSMS sms);

    /// <summary>
    /// Represents the method that handles delivery receipts received.
    /// </summary>
    /// <param name="sender">object who fired the event.</param>
    /// <param name="report">delivery receipt.</param>
    public delegate void DeliveryReportReceived(object sender, OzConnectionDeliveryReport report);

    /// <summary>
    /// Represents the method that handles log events.
    /// </summary>
    /// <param name="sender">object who fired the event.</param>
    /// <param name="description">log description.</param>
    public delegate void LogEvent(object sender, string description);

    /// <summary>
    /// Result codes returned by the provider. Only Ok (100) and OkWithError (101) are treated as
    /// success.
    /// </summary>
    public enum Results
    {
        Error = 91,
        AuthFail = 92,
        IncorrectParameters = 93,
        TimeOut = 94,
        CarrierNotFound = 95,
        OutOfCreditsUser = 96,
        SchedError = 97,
        MsgLengthExceeded = 98,
        InCancel = 99,
        Ok = 100,
        OkWithError = 101,
    }

    /// <summary>
    /// Delivery status codes read from the first element of a status response.
    /// </summary>
    public enum Status
    {
        Sent = 3,
        Delivered = 5,
        Rejected = 6,
        Expired = 7,
        Removed = 8
    }
}
