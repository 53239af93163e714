/*
 * Connects the host messaging server to an EMX SOAP send service and runs a WebServiceHost on a
 * configured listen address. OnInit builds the shared OzError and WebServiceHost. OnConfigure
 * reads the settings into private fields and points the host at the listen address, and OnConnect
 * and OnDisconnect start and stop that host. OnSubmit uses those fields to build one
 * EmxSendSmsRequest with one detail entry per 160-character part, sends it through
 * ImplSmsSend.SendSmsText and judges the outcome by the first result's status. OnConfigure,
 * OnConnect and OnDisconnect all use objects made in OnInit, so OnInit must run first with a
 * non-null SmsServer.
 */
#region

using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using CyneTra;
using ozConnectionAPI;
using evreNo.EmxServiceReference;

#endregion

namespace evreNo
{
    /// <summary>
    /// Connection plugin whose overridden hooks are called by the host framework; all
    /// per-connection state lives in instance fields except the static Instance.
    /// </summary>
    public class Main : OzConnectionEventsImpl
    {
        /// <summary>
        /// Value list passed to OzValueValidator.CheckValue for tContentType together with the
        /// default "0"; OnSubmit later byte-parses the chosen string.
        /// </summary>
        private static readonly ArrayList ContentTypeArrayList = new ArrayList {"0", "1", "2", "4", "8"};
        /// <summary>
        /// Same role for tReceiptMethod, whose value is also byte-parsed in OnSubmit.
        /// </summary>
        private static readonly ArrayList ReceiptMethodArrayList = new ArrayList {"0", "1", "2", "3", "4", "5", "6", "7"};
        /// <summary>
        /// Points to the most recently initialised connection, set in OnInit only when SmsServer
        /// was non-null; null before that.
        /// </summary>
        public static Main Instance;
        private EvreNo_ConfigForm _form;
        /// <summary>
        /// Created in OnInit, given its base address in OnConfigure, started in OnConnect and
        /// stopped in OnDisconnect; any of those before OnInit created it throws a
        /// NullReferenceException.
        /// </summary>
        private WebServiceHost _serviceHost;

        #region Connection Variables

        // Connections Vars
        private string _sendUrl;
        private string _listenUrl;
        private string _userName;
        /// <summary>
        /// Holds the plain-text password after OnConfigure decrypts any "_ENC_" form; it is copied
        /// into every request.
        /// </summary>
        private string _password;

        // Config Vars
        private string _contentType;
        private string _receiptMethod;
        private string _costCentreId;
        private string _pricePoint;
        private string _customBillingTag1;
        private string _customBillingTag2;
        private string _submitAt;
        private string _expireAt;
        private string _expireAfter;
        private string _antisocialStart;
        private string _antisocialEnd;
        private string _customerId;
        private string _serviceId;
        private bool _flashMessage;
        /// <summary>
        /// When true, optional attributes that are empty or fail to parse are still written, as 0
        /// for numbers or the raw string for text; OnInit sets it true and OnConfigure overwrites
        /// it from tIncludeEmptyValues.
        /// </summary>
        private bool _includeEmptyParams;

        #endregion

        #region Error

        /// <summary>
        /// Shared logger for every report in this class, built in OnInit from SmsServer.Logwriter.
        /// </summary>
        private OzError _error;

        #endregion Error

        #region OzConnectionEventsImpl

        #region OnInit

        /// <summary>
        /// The description values are set on every call, but the logger, the service host and
        /// Instance only when SmsServer is present.
        /// </summary>
        public override void OnInit()
        {
            Description.ServiceProviderConnectionName = "UK, O2 Telefonica Connection";
            Description.ServiceProviderConnectionDescription =
                "The O2 Telefonica connection allows you to connect to O2 service provider to send messages. This service provider is not capable of receiving incoming messages from O2, only notifications.";
            Description.ServiceProviderProtocol = "O2Telefonica";
            Description.Page = "IP SMS connections, service provider specific (SMS)";
            Description.LicenceName = "O2T";
            Description.Order = 20;

            if (SmsServer != null)
            {
                // Init Error logging
                _error = new OzError(SmsServer.Logwriter);

                _includeEmptyParams = true;
                _serviceHost = new WebServiceHost(_error);
                Instance = this;
            }
        }

        #endregion

        #region OnGetConfigformControl

        /// <summary>
        ///   Returns the configform which should be used for configuring the connection.
        /// </summary>
        public override Form OnGetConfigformControl()
        {
            // Creates the form on the first request and returns that same instance afterwards.
            return _form ?? (_form = new EvreNo_ConfigForm());
        }

        #endregion

        #region OnGetConfigFormControlName

        /// <summary>
        ///   Returns the name of the configform.
        /// </summary>
        public override string OnGetConfigFormControlName()
        {
            return "EvreNo.EvreNo_ConfigForm";
        }

        #endregion

        #region OnConnect

        public override int OnConnect()
        {
            // Starts the listener before handing off to the base implementation, whose return
            // value is passed through.
            _serviceHost.Start();
            return base.OnConnect();
        }

        #endregion

        #region OnDisconnect

        public override void OnDisconnect()
        {
            // Stops the listener first, then lets the base class finish the disconnect.
            _serviceHost.Stop();
            base.OnDisconnect();
        }

        #endregion

        #region OnGetNiceName

        /// <summary>
        ///   Returns a pretty name for the connection, which should be used when displaying log lines etc.
        /// </summary>
        public override string OnGetNiceName()
        {
            return SmsServer.NiceName;
        }

        #endregion

        #region OnConfigure

        /// <summary>
        /// Retrieves the Config form settings and prepares the connection.
        /// </summary>
        /// <param name="settings">Generic config setting collection</param>
        /// <param name="error">string Buffer where error messages are stored</param>
        public override void OnConfigure(ozHashtable settings, StringBuilder error)
        {
            #region Read Parameters

            // Connection
            _sendUrl = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tSendUrl", settings,
                                                         "http://0.0.0.0/soap/emx2ws.asmx", error).GetStringParamValue;
            _userName = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tUserNameCredential", settings, "", error).
                GetStringParamValue;
            _listenUrl = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tListenUrl", settings,
                                                           "http://0.0.0.0:2511/receiveSMSNotification", error).
                GetStringParamValue;
            // Optional cred
            var passwordValue = OzValueValidator.CheckValue(SmsServer.Logwriter, "PasswordCredential", settings, null, "", false, 
                                                                false, false, OzValueValidator.ValueCheckGeneral, false, error);
            _password = passwordValue.GetStringParamValue;
            // A stored value prefixed with "_ENC_" is decrypted from the text after those five
            // characters; any other value is taken as plain text.
            if (_password.StartsWith("_ENC_")) _password = OzCypher.Decrypt(_password.Substring(5), true);
            // Whenever a non-empty password is present, the setting is rewritten as "_ENC_" plus
            // the encrypted text and passwordValue is updated to match, so a plain-text entry is
            // replaced on the first configure and an encrypted one is re-encrypted from its
            // decrypted value.
            if (settings.ContainsKey("PASSWORDCREDENTIAL") && _password.Length > 0)
            {
                settings["PASSWORDCREDENTIAL"] = "_ENC_" + OzCypher.Encrypt(_password, true);
                passwordValue.ParamValue = settings["PASSWORDCREDENTIAL"];
            }

            // Kept as strings; OnSubmit parses both ids with int.TryParse on every send.
            _customerId = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tCustomerId", settings, "", error).GetStringParamValue;
            _serviceId = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tServiceId", settings, "", error).GetStringParamValue;

            // Content type and receipt method go through CheckValue with their value lists and a
            // default of "0"; the optional fields below default to an empty string.
            _contentType = OzValueValidator.CheckValue(SmsServer.Logwriter, "tContentType", settings, ContentTypeArrayList,
                                                       "0", true, false, false, OzValueValidator.ValueCheckGeneral, false, error).
                GetStringParamValue;
            _receiptMethod = OzValueValidator.CheckValue(SmsServer.Logwriter, "tReceiptMethod", settings,
                                                         ReceiptMethodArrayList, "0", true, false, false,
                                                         OzValueValidator.ValueCheckGeneral, false, error).GetStringParamValue;

            _costCentreId = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tCostCentreID", settings, "", error)
                                            .GetStringParamValue;
            _pricePoint = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tPricePoint", settings, "", error)
                                          .GetStringParamValue;
            _customBillingTag1 = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tCustomBillingTag1", settings, "", error)
                                                  .GetStringParamValue;
            _customBillingTag2 = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tCustomBillingTag2", settings, "", error)
                                                  .GetStringParamValue;
            _submitAt = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tSubmitAt", settings, "", error)
                                        .GetStringParamValue;
            _expireAt = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tExpireAt", settings, "", error)
                                        .GetStringParamValue;
            _expireAfter = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tExpireAfter", settings, "", error).
                GetStringParamValue;
            _antisocialStart = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tAntisocialStart", settings, "", error).
                GetStringParamValue;
            _antisocialEnd = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "tAntisocialEnd", settings, "", error).
                GetStringParamValue;
            // Off unless the setting turns it on; OnSubmit always writes it with
            // flashMessageSpecified set.
            _flashMessage = OzValueValidator.CheckValueOnOffOff(SmsServer.Logwriter, "tFlashMessage", settings, error)
                                            .GetBoolParamValue;
            // Defaults to on when the setting is absent, matching the value OnInit sets.
            _includeEmptyParams = OzValueValidator.CheckValueOnOffOn(SmsServer.Logwriter, "tIncludeEmptyValues", settings, error).GetBoolParamValue;
            #endregion

            // Must follow reading _listenUrl, and relies on _serviceHost from OnInit.
            _serviceHost.SetBaseaddress(_listenUrl);
            base.OnConfigure(settings, error);
        }

        #endregion

        #region OnSubmit

        /// <summary>
        /// Called by Nextgen when sending a message.
        /// </summary>
        /// <param name="sms">The message to send</param>
        /// <param name="errorCode">int output variable containing error code if an error occured</param>
        /// <param name="errorMessage">string output variable containing error message if an error occured</param>
        /// <returns></returns>
        public override int OnSubmit(ozConnectionAPI.OzConnectionSMS sms, ref int errorCode, ref string errorMessage)
        {
            // Returns 0 on success and 1 on failure; errorCode and errorMessage are filled on a
            // missing result list, a negative status or an exception.
            try
            {
                // Replaces the message id with an eight-digit number derived from a new GUID, so
                // the int.Parse below always fits in an int; that value is custMessageId and
                // custMessageRef on every part.
                sms.MessageId = ToIntID(Guid.NewGuid().ToString());
                var intId = int.Parse(sms.MessageId);

                // Calculate the amount of messages for this message
                var messageCount = GetMessageCount(sms.MessageData);

                // Create object
                var r = new EmxSendSmsRequest {
                    username = _userName,
                    password = _password,
                    txSmsMessageDetails = new EmxTxSmsMessageDetails[messageCount]
                };
                var request = r;

                // Optional parameters
                int value;
                byte byteValue;
                short shortValue;
                // int.TryParse sets value to 0 on failure, so with _includeEmptyParams on an empty
                // or non-numeric customer id is sent as 0; the service id below follows the same
                // rule.
                bool wasParsed = int.TryParse(_customerId, out value);
                if(wasParsed || _includeEmptyParams)
                    request.customerId = value;

                wasParsed = int.TryParse(_serviceId, out value);
                if (wasParsed || _includeEmptyParams)
                    request.serviceId = value;

                // Now we need to tear the message apart.
                var messageData = sms.MessageData;
                // The loop consumes a local copy of the text through ChopMessageData, so
                // sms.MessageData stays whole for the log entry below. Example: 350 characters
                // give parts of 160, 160 and 30.
                for (int i = 0; i < messageCount; i++)
                {
                    // Every part carries the same receiver, sender and attribute settings; the
                    // sender fills both internationalPhoneNumber and alphatag.
                    request.txSmsMessageDetails[i] =
                        new EmxTxSmsMessageDetails {
                            custMessageId = intId,
                            custMessageRef = sms.MessageId,
                            messageText = ChopMessageData(ref messageData),
                            numericDestination = sms.Receiver,
                            smsMmsOriginator = new EmxSmsMmsOriginator {
                                internationalPhoneNumber = sms.Sender,
                                alphatag = sms.Sender
                            },
                            txSmsAttributes = new EmxTxSmsMessageAttribs {
                                flashMessage = _flashMessage,
                                flashMessageSpecified = true,
                                custBillingRef1 = _customBillingTag1,
                                custBillingRef2 = _customBillingTag2
                            }
                        };

                    // Each numeric attribute follows one pattern: the value is written and its
                    // Specified flag set, which under the XmlSerializer Specified convention makes
                    // the element appear, only when the string parses or _includeEmptyParams is
                    // on; otherwise the element is left out.
                    wasParsed = int.TryParse(_costCentreId, out value);
                    if (wasParsed || _includeEmptyParams)
                    {
                        request.txSmsMessageDetails[i].txSmsAttributes.costCentreId = value;
                        request.txSmsMessageDetails[i].txSmsAttributes.costCentreIdSpecified = true;
                    }
                    
                    // byteValue is shared with the receipt-method parse below, but each TryParse
                    // overwrites it, so one value never carries into the other. Example: "4" gives
                    // contentType 4.
                    wasParsed = byte.TryParse(_contentType, out byteValue);
                    if (wasParsed || _includeEmptyParams)
                    {
                        request.txSmsMessageDetails[i].txSmsAttributes.contentType = byteValue;
                        request.txSmsMessageDetails[i].txSmsAttributes.contentTypeSpecified = true;
                    }

                    // The short range applies: a price point such as "40000" fails to parse and,
                    // with _includeEmptyParams on, is sent as 0.
                    wasParsed = short.TryParse(_pricePoint, out shortValue);
                    if (wasParsed || _includeEmptyParams)
                    {
                        request.txSmsMessageDetails[i].txSmsAttributes.pricePoint = shortValue;
                        request.txSmsMessageDetails[i].txSmsAttributes.pricePointSpecified = true;
                    }

                    wasParsed = byte.TryParse(_receiptMethod, out byteValue);
                    if (wasParsed || _includeEmptyParams)
                    {
                        request.txSmsMessageDetails[i].txSmsAttributes.receiptMethod = byteValue;
                        request.txSmsMessageDetails[i].txSmsAttributes.receiptMethodSpecified = true;
                    }

                    // Text attributes are assigned when non-empty or when _includeEmptyParams is
                    // on; otherwise they stay unset.
                    if (!string.IsNullOrEmpty(_submitAt) || _includeEmptyParams) request.txSmsMessageDetails[i].txSmsAttributes.submitAt = _submitAt;
                    if (!string.IsNullOrEmpty(_expireAt) || _includeEmptyParams) request.txSmsMessageDetails[i].txSmsAttributes.expireAt = _expireAt;
                    if (!string.IsNullOrEmpty(_expireAfter) || _includeEmptyParams) request.txSmsMessageDetails[i].txSmsAttributes.expireAfter = _expireAfter;
                    if (!string.IsNullOrEmpty(_antisocialStart) || _includeEmptyParams) request.txSmsMessageDetails[i].txSmsAttributes.antisocialStart = _antisocialStart;
                    if (!string.IsNullOrEmpty(_antisocialEnd) || _includeEmptyParams) request.txSmsMessageDetails[i].txSmsAttributes.antisocialEnd = _antisocialEnd;

                }
                
                // The MSGID and MSG pairs fill the [MSGID] and [MSG] placeholders of the matching
                // text in OzError.GetMessageDescr.
                _error.Report(OzError.EVRENO_INFO_MSGSENDING, "MSGID", sms.MessageId, "MSG", String.Format("{0};{1}", sms.Receiver, sms.MessageData));

                var response = ImplSmsSend.SendSmsText(request, _sendUrl);
                // A null response skips both branches and reaches the final return 1 with
                // errorCode and errorMessage unchanged.
                if (response != null)
                {
                    if (response.txSmsMessageResult == null)
                    {
                        errorMessage = _error.Report(OzError.EVRENO_ERROR_NORESULT);
                        errorCode = OzError.EVRENO_ERROR_NEGATIVERESULT;
                        return 1;
                    }
                    // Only the first part's result decides the outcome and supplies the callback
                    // id, even for multi-part messages.
                    var result = response.txSmsMessageResult[0];
                    // Negative status values mean failure; zero and positive values count as
                    // success.
                    if (result.status.value < 0)
                    {
                        // Here [MSGID] carries the status value, and [MSG] the status code and
                        // text joined by a space.
                        errorMessage = _error.Report(OzError.EVRENO_ERROR_NEGATIVERESULT, "MSGID", result.status.value.ToString(), "MSG",
                                                     String.Concat(result.status.code, " ", result.status.text));
                        errorCode = OzError.EVRENO_ERROR_NEGATIVERESULT;
                        return 1;
                    }
                    _error.Report(OzError.EVRENO_INFO_MSGSENDINGSUCCESS, "MSGID", result.status.value.ToString(), "MSG",
                                           String.Concat(result.status.code, " ", result.status.text));
                    // Invariant culture keeps the callback id as plain digits whatever the
                    // machine's locale.
                    sms.CallbackId = result.mtMessageId.ToString(CultureInfo.InvariantCulture);
                    return 0;
                }
            }
            catch (Exception ex)
            {
                // Any exception while building or sending the request is logged with its message,
                // and the method falls through to return 1.
                errorMessage = _error.Report(OzError.EVRENO_ERROR_ERRORWHILESENDING, "MSG", ex.Message);
                errorCode = OzError.EVRENO_ERROR_ERRORWHILESENDING;
            }
            return 1;
        }

        /// <summary>
        /// Maps each character's code to its last decimal digit, keeps the final eight digits and
        /// puts '1' where a '0' would lead. Example: a GUID ending "3f2a1b0c" gives '3'(51)→1,
        /// 'f'(102)→2, '2'(50)→0, 'a'(97)→7, '1'(49)→9, 'b'(98)→8, '0'(48)→8, 'c'(99)→9, so
        /// "12079889".
        /// </summary>
        private string ToIntID(string strMessageID)
        {
            string intID = "";
            foreach (char c in strMessageID) {
                char cc = c;
                // The remainder is 0 to 9, and casting it to int appends it as a single decimal
                // digit.
                cc = (char)(cc % 10);
                intID = intID + (int)cc;
            }
            if (intID.Length>0 && intID[0]=='0') {
                intID = '1' + intID.Substring(1);
            }
            // Trimming to eight digits can expose a new leading zero, hence the second check.
            if (intID.Length > 8) {
                intID = intID.Substring(intID.Length-8);
                if (intID[0]=='0') {
                    intID = '1' + intID.Substring(1);
                }
            }
            return intID;
        }

        /// <summary>
        /// Returns up to 160 characters and removes them from message through the ref parameter;
        /// the last call leaves message empty.
        /// </summary>
        private string ChopMessageData(ref string message)
        {
            string message160;
            if (message.Length > 160)
            {
                message160 = message.Substring(0, 160);
                message = message.Substring(160);
                return message160;
            }
            message160 = message;
            message = "";
            return message160;
        }

        /// <summary>
        /// Ceiling of length over 160: 160 gives 1, 161 gives 2, 320 gives 2; an empty text gives
        /// 0, so the request then carries no detail entries.
        /// </summary>
        private int GetMessageCount(string message)
        {
            if (message.Length % 160 != 0) return ((message.Length / 160) + 1);
            return (message.Length / 160);
        }

        #endregion

        #endregion
    }
}
