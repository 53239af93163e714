using System;
using System.Text;
using System.Windows.Forms;
using ozConnectionAPI;
using CyneTra;

namespace torneLioTwilio
{
    /// <summary>
    /// Twilio driver. Outgoing SMS go through the Twilio REST client, and incoming SMS arrive as
    /// HTTP requests on the listener opened at config.WebServerUrl.
    /// </summary>
    public class Main : OzConnectionEventsImpl
    {
        ozDriverTwilioConfigForm configForm;
        Logger logger;
        TwilioConfig config;
        Twilio.TwilioRestClient twClient;

        #region Overrided Events

        public override Form OnGetConfigformControl()
        {
            // Created on first request and reused afterwards, so every call returns the same form
            // instance.
            return configForm ?? (configForm = new ozDriverTwilioConfigForm());
        }
        public override string OnGetConfigFormControlName()
        {
            return "torneLioTwilio.ozDriverTwilioConfigForm";
        }

        public override void OnInit()
        {
            Description.ServiceProviderConnectionName = "Twilio Connection";
            Description.ServiceProviderConnectionDescription = "The Twilio connection allows you to send and receive SMS messages through Twilio service. The SMS messages contain maximum 160 characters.The messages are submitted over the Internet. It can receive incoming messages through built in webserver.";
            Description.ServiceProviderProtocol = "Twilio";
            Description.ServiceProviderConnectionIcon80X56 = "twilio.gif";
            Description.Page = "IP SMS connections, service provider specific (SMS)";
            Description.LicenceName = "TWI";
            Description.Order = 29;

            // logger and config are only created when a server is attached. OnConfigure, OnConnect
            // and the receive path use them without further checks.
            if (SmsServer != null)
            {
                logger = new Logger(SmsServer.Logwriter);
                config = new TwilioConfig(SmsServer.Logwriter);
            }
        }

        public override void OnConfigure(ozHashtable settings, StringBuilder error)
        {
            config.Configure(settings, error);
            // The driver never turns Twilio status into delivery reports; OnSubmit only logs the
            // first status. Reports are switched off both on the server and in the stored
            // settings.
            SmsServer.DeliveryReportRequest = false;
            settings["DeliveryReport"] = false;
        }

        #endregion

        /// <summary>
        /// Invoked by the SMS Server when it wants to make the ozConnectionSMS connection to an external 
        /// SMS Infrastructure.
        /// Implement a connection fuctionality in the (optional) driver, and call this method when the driver 
        /// finds the connection is up.
        /// </summary>
        public override int OnConnect()
        {
            // Both credentials are needed before any REST call. Returning 0 means the connection
            // stays down.
            if (string.IsNullOrEmpty(config.AccountSID) || string.IsNullOrEmpty(config.AuthToken))
            {
                logger.Report(Logger.WARN_DRIVER_CANNOTCONNECT_UNCONFIGURED);
                return 0;
            }

            twClient = new Twilio.TwilioRestClient(config.AccountSID, config.AuthToken);

            Twilio.Account account = twClient.GetAccount();

            // Connected (1) only when the account status is "active", compared case-insensitively,
            // and the listener started. Because of short-circuit evaluation, the listener is only
            // started for an active account. If the listener fails, WebServerStart has already
            // logged why and this falls through to 0.
            if (account.Status != null && account.Status.ToLower() == "active" && WebServerStart())
                return 1;
            
            // A lookup that failed with a REST error is logged. Any other status that is not
            // active returns 0 without a log entry.
            if (account.RestException != null)
            {
                logger.Report(Logger.INFO_TWILIO_CONNECTION_FAILED, "MSG", account.RestException.Message, "MINFO", account.RestException.MoreInfo);
                return 0;
            }

            return 0;
        }

        /// <summary>
        /// Invoked by the SMS Server when it wants to disconnect from the external SMS 
        /// infrastructure. Implement the way the connection to the external infrastructure 
        /// must be closed. Close any SMTP or FTP connections that are open, for example.
        /// </summary>
        public override void OnDisconnect()
        {
            // Stopping the listener first means callbacks that are still pending see a null or
            // stopped listener and return without processing.
            WebServerStop();
            base.OnDisconnect();
        }

        public override void OnShutdown()
        {
            base.OnShutdown();
        }

        /// <summary>
        /// Invoked by the SMS Server when a new SMS is submitted for delivery to the external gateway.
        /// Implement the logic to send the SMS to a host, or store the SMS in a file for
        /// some external process to pick up, or anything else you might wish to implement to
        /// communicate the SMS not in this process, but maybe in a different process, or maybe
        /// to a remote location.
        /// If no delivery notifications are used to change the status of the SMS to 'DELIVERED' (then 
        /// the one tick v), you can return success all the times.
        /// Return error codes to control retry behaviour. 
        /// errorCode: ConnectionHandlerSubmitError values
        /// SubmitResultUnknown: If the outcome is not known at the moment of feedback, for example 
        /// if the transfer to the external infrastructure is done with a file, and no result 
        /// feedback is done right away, just that the file is in place. If errorCode SubmitResultUnknown 
        /// wuoud be to discard the buffer and try again with the next. This avoids SMS 
        /// duplicates with connections, that may not have complete feedback about 
        /// submit results.
        /// </summary>
        /// <param name="sms">ozConnectionSMS object represents the SMS to send.</param>
        /// <param name="errorCode">Indicates the error occurred while sending an SMS (See ConnectionHandlerSubmitError).</param>
        /// <param name="errorMessage">Indicates the error occurred while sending as an exception message.</param>
        /// <returns>Indicates the operation status.</returns>
        public override int OnSubmit(OzConnectionSMS sms, ref int errorCode, ref string errorMessage)
        {
            try
            {
                // Only plain text messages are sent. Returns 0 when Twilio accepted the message, 1
                // for a Twilio error or an unsupported type, and 3 for any exception.
                if (sms.MessageType == "SMS:TEXT")
                {
                    Twilio.SMSMessage twilioSMS = twClient.SendSmsMessage(sms.Sender, sms.Receiver, sms.MessageData);

                    if (twilioSMS.RestException != null)
                    {
                        logger.Report(Logger.ERROR_TWILIO_SENDING, "ENV", sms.ToString(), "MSG", twilioSMS.RestException.Message, "MINFO", twilioSMS.RestException.MoreInfo);
                        return 1;
                    }
                    else
                    {
                        logger.Report(Logger.INFO_TWILIO_DELIVERY_PENDING, "MSGID", sms.MessageId, "STATUS", twilioSMS.Status);
                    }
                }
                else
                {
                    logger.Report(Logger.INFO_TWILIO_NOT_SUPPORTED_TYPE);
                    return 1;
                }
                return 0;
            }
            catch (Exception)
            {
                return 3;
            }
        }

        ozSupportedHttp.ozSupportedHttpListener httpListener;

        #region 'SMS receive Functions

        /// <summary>
        /// Start the webserver to receive request from Twilio service.
        /// </summary>
        /// <returns></returns>
        private bool WebServerStart()
        {
            try
            {
                httpListener = new ozSupportedHttp.ozSupportedHttpListener();

                httpListener.Prefixes.Add(config.WebServerUrl);

                httpListener.Start();

                if (httpListener.IsListening)
                {
                    // 20 simultaneous conversations is enough
                    for (int i = 0; i < 20; i++)
                    {
                        httpListener.BeginGetContext(new AsyncCallback(RequestReceivedCallback), null);
                    }
                    return true;
                }
                else
                {
                    logger.Report(Logger.INFO_TWILIO_WEBSERVERSTART_FAILED, "MSG", "");
                    return false;
                }
            }
            catch (Exception err)
            {
                logger.Report(Logger.INFO_TWILIO_WEBSERVERSTART_FAILED, "MSG", err.Message);
                return false;
            }
        }
        /// <summary>
        /// Stops the webserver which is listening for request from Twilio service.
        /// </summary>
        private void WebServerStop()
        {
            try
            {
                if (httpListener != null)
                {
                    if (httpListener.IsListening)
                    {
                         httpListener.Stop();
                    }
                    httpListener.Prefixes.Remove(config.WebServerUrl);
                    httpListener.Close();
                    httpListener = null;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Invoked when a new request is received by the webserver.
        /// </summary>
        /// <param name="ar">object of IAsyncResult</param>
        private void RequestReceivedCallback(IAsyncResult ar)
        {
            // Callbacks still run after WebServerStop has cleared the field; they end here.
            if (httpListener == null)
            {
                return;
            }
            try
            {
                if (httpListener.IsListening)
                {
                    // Re-arms before handling this request, so the number of pending accepts stays
                    // at 20. After Stop, EndGetContext throws and the catch below ends the
                    // callback.
                    httpListener.BeginGetContext(new AsyncCallback(RequestReceivedCallback), null);
                }

                ozSupportedHttp.ozSupportedHttpListenerContext context = httpListener.EndGetContext(ar);

                ozSupportedHttp.ozSupportedHttpListenerRequest request = context.Request;
                ozSupportedHttp.ozSupportedHttpListenerResponse response = context.Response;

                // Process the request
                ProcessRequest(request);

                // Empty TwiML response, so Twilio sends no reply SMS. It is returned even when
                // ProcessRequest rejected the request.
                string responseString = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?> <Response></Response>";

                byte[] byteArray = Encoding.UTF8.GetBytes(responseString);
                
                // The content length is set before anything is written to the output stream.
                response.ContentLength64 = byteArray.Length;
                
                System.IO.Stream output = response.OutputStream;
                output.Write(byteArray, 0, byteArray.Length);
                output.Close();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// To process the request sent by the Twilio service.
        /// </summary>
        /// <param name="request">receive request sent by twilio service.</param>
        private void ProcessRequest(ozSupportedHttp.ozSupportedHttpListenerRequest request)
        {
            try
            {
                // Only the query string is read, so parameters sent in a POST body are not seen.
                if (request.QueryString != null)
                {
                    string SmsSid = request.QueryString.Get("SmsSid");
                    string accSid = request.QueryString.Get("AccountSid");

                    if (!string.IsNullOrEmpty(SmsSid) && !string.IsNullOrEmpty(accSid))
                    {
                        // Twilio SIDs are 34 characters long. Any other length is treated as a
                        // request that did not come from Twilio.
                        if (SmsSid.Length != 34 || accSid.Length != 34)
                        {
                            if (SmsServer.CanLogComm)
                            {
                                logger.Report(Logger.INFO_TWILIO_INBOUNDMESSAGE_NOT_SMS, "MSG", "Required format mismatch.");
                            }
                            return;
                        }

                        // Requests for other accounts are dropped. The comparison is exact and
                        // case-sensitive.
                        if (accSid != config.AccountSID)
                        {
                            if (SmsServer.CanLogComm)
                            {
                                logger.Report(Logger.INFO_TWILIO_INBOUNDMESSAGE_NOT_SMS, "MSG", "The configured accountSID does not match with the accountSID of the web request.");
                            }
                            return;
                        }

                        // Here we receive the sent SMS to a particular gateway.
                        OzConnectionSMS incomingSMS = new OzConnectionSMS();
                        incomingSMS.Sender = request.QueryString.Get("From");
                        incomingSMS.Receiver = request.QueryString.Get("To");

                        // messge receiving process should be stopped.
                        if (string.IsNullOrEmpty(incomingSMS.Sender) || string.IsNullOrEmpty(incomingSMS.Receiver))
                            return;

                        // Body may be null when the parameter is absent.
                        incomingSMS.MessageData = request.QueryString.Get("Body");

                        SmsServer.MessageReceived(incomingSMS);
                    }
                    else
                    {
                        if (SmsServer.CanLogComm)
                        {
                            logger.Report(Logger.INFO_TWILIO_INBOUNDMESSAGE_NOT_SMS, "MSG", "Required format mismatch.");
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Errors are logged and not rethrown, so the callback still writes the response.
                logger.Report(Logger.ERROR_TWILIO_REQUESTPROCESS, "MSG", err.Message);
            }
        }

        #endregion
    }
}
