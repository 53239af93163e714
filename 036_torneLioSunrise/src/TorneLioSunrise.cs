using System;
using System.ServiceModel;
using System.Windows.Forms;
using ozConnectionAPI;
using CyneTra;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;
using torneLioSunrise.SendSmsService;
using System.Collections.Generic;

[MessageContract(IsWrapped = false)]
[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThrough]
public class notifySmsDeliveryReceiptResponse1
{
    [MessageBodyMember(Namespace = "http://www.csapi.org/schema/parlayx/sms/notification/v3_1/local", Order = 0)]
    public notifySmsDeliveryReceiptResponse notifySmsDeliveryReceiptResponseElement;

    public notifySmsDeliveryReceiptResponse1() { }

    public notifySmsDeliveryReceiptResponse1(notifySmsDeliveryReceiptResponse notifySmsDeliveryReceiptResponseElement)
    {
        this.notifySmsDeliveryReceiptResponseElement = notifySmsDeliveryReceiptResponseElement;
    }
}

namespace torneLioSunrise
{
    public class Main : OzConnectionEventsImpl
    {

		public OzError myError;

        public static Main Instance;
        public static Dictionary<string, Main> Instances;

		// Form for configuration window
        private TorneLioSunrise_ConfigForm form = null;
        
        private OzWebServiceHost_notifySmsReception receiveMessageHost;
        private OzWebServiceHost_notifySmsDeliveryReceipt receiveNotificationHost;

        private string sendUrl;
        private string receiveMessageUrl;
        private string receiveNotificationUrl;
        private string userName;
        private string password;
        private string senderID;
        private string correlator;
        private bool requestDeliveryReport;
        private bool senderIdOverride;
        private bool includeSmppParameters;
        
        private string chAmount;
        private string chCode;
        private string chDescription;
        private string smServiceType;
        private string smSourceAddrTon;
        private string smSourceAddrNpi;
        private string smDestAddrTon;
        private string smDestAddrNpi;
        private string smEsmClass;
        private string smProtocolId;
        private string smPriorityFlag;
        private string smDataCoding;
        private string smSmDefaultMsgId;
        private string smScheduleDeliveryTime;
        private string smValidityPeriod;

        private bool smReceiptedMessageId;
        private string smAdditionalParameters;

		// Connection form
        public override Form OnGetConfigformControl()
        {
            return form ?? (form = new TorneLioSunrise_ConfigForm());
        }

		// Needed only by configuration window
        public override string OnGetConfigFormControlName()
        {
            return "torneLioSunrise.TorneLioSunrise_ConfigForm";
        }

        // OnInit is an obligatory function called directly after the connection has been created / loaded.
        public override void OnInit() 
        {
			Description.ServiceProviderConnectionName = "Switzerland, Sunrise Connection";
            Description.ServiceProviderConnectionDescription = "The Sunrise (Switzerland) connection allows you to connect to the Sunrise service provider for sending and receiving SMS messages. To use this service you need an account (username and password) provided by Sunrise.";
			Description.ServiceProviderProtocol = "Sunrise";
			Description.Page = "IP SMS connections, service provider specific (SMS)";
			Description.LicenceName = "SSC";
			Description.Order = 20;

            if (this.SmsServer != null)
            {
                myError = new OzError(this.SmsServer.Logwriter);
                receiveMessageHost = new OzWebServiceHost_notifySmsReception() { MyError = myError };
                receiveNotificationHost = new OzWebServiceHost_notifySmsDeliveryReceipt() { MyError = myError };

                Main.Instance = this;
                Main.Instances = Main.Instances ?? new Dictionary<string, Main>();
            }
        }

        // OnConfigure is called immediately after OnInit
        // In this function we receive our configuration properties and initialize our component
        // with these properties.
        public override void OnConfigure(ozHashtable settings, StringBuilder error)
        {
			OzValueProperties v;
			
			// Account name
			v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "UsernameHTTP", settings, "username", error);
			userName = (string)v.GetStringParamValue;
			
			// Account password
			v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "PasswordHTTP", settings, "password", error);
			password = (string)v.GetStringParamValue;
			
			if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
			{
				myError.Report(OzError.SUNRISE_WARN_NOACCOUNT);
			}
			
			// URL used by OzApplicationServer to send messages to the service provider
            v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "SubmitURL", settings, "https://api01.sunrise.ch/PUBLIC_MAIN_SmsLink_0_1v0_WS/SendSmsBinding", error);
            sendUrl = (string)v.GetStringParamValue;
			
			// URL on which OzApplicationServer listens for receiving messages
			v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "ReceiveMessageUrl", settings, "http://0.0.0.0:2500/notifySmsReception", error);
			receiveMessageUrl = (string)v.GetStringParamValue;
			
			// URL on which OzApplicationServer listens for receiving notifications
            v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "ReceiveNotificationUrl", settings, "http://0.0.0.0:2501/notifySmsDeliveryReceipt", error);
            receiveNotificationUrl = (string)v.GetStringParamValue;

			// Sender phone number
			v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "PHONENUMBER", settings, "+441234567", error);
			senderID = (string)v.GetStringParamValue;
			
			// Correlator
			v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tCollerator", settings, "Correlator", error);
			correlator = (string)v.GetStringParamValue;

            // Charging
			// Charging description.
			v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tDescription", settings, null, error);
			chDescription = (string)v.GetStringParamValue;
			
			// Charging amount.
			v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tAmount", settings, null, error);
			chAmount = (string)v.GetStringParamValue;
			
			// Charging code.
			v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tCode", settings, null, error);
			chCode = (string)v.GetStringParamValue;

            // SMPP Parameters
			// SMPP SOURCE_ADDR_TON SMPP operator For further details refer to the SMPP protocol specifications.
			v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tSourceAddrTon", settings, null, error);
			smSourceAddrTon = (string)v.GetStringParamValue;

            // SMPP SOURCE_ADDR_NPI SMPP operator For further details refer to the SMPP protocol specifications.
            v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tSourceAddrNpi", settings, null, error);
			smSourceAddrNpi = (string)v.GetStringParamValue;

            // SMPP DEST_ADDR_TON SMPP operator For further details refer to the SMPP protocol specifications.
            v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tDestAddrTon", settings, null, error);
			smDestAddrTon = (string)v.GetStringParamValue;

            // SMPP DEST_ADDR_NPI SMPP operator For further details refer to the SMPP protocol specifications.
            v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tDestAddrNpi", settings, null, error);
			smDestAddrNpi = (string)v.GetStringParamValue;

            // SMPP ESM_CLASS SMPP operator For further details refer to the SMPP protocol specifications.
            v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tEsmClass", settings, null, error);
			smEsmClass = (string)v.GetStringParamValue;

            // SMPP PROTOCOL_ID SMPP operator For further details refer to the SMPP protocol specifications.
            v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tProtocolId", settings, null, error);
			smProtocolId = (string)v.GetStringParamValue;

            // SMPP PRIORITY_FLAG SMPP operator For further details refer to the SMPP protocol specifications.
            v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tPriorityFlag", settings, null, error);
			smPriorityFlag = (string)v.GetStringParamValue;

            // SMPP SCHEDULE_DELIVERY_TIME SMPP operator For further details refer to the SMPP protocol specifications.
            v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tScheduleDeliveryTime", settings, null, error);
			smScheduleDeliveryTime = (string)v.GetStringParamValue;

            // SMPP DATA_CODING SMPP operator For further details refer to the SMPP protocol specifications.
            v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tDataCoding", settings, null, error);
			smDataCoding = (string)v.GetStringParamValue;

            // SMPP SM_DEFAULT_MSG_ID SMPP operator For further details refer to the SMPP protocol specifications.
            v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tSmDefaultMsgId", settings, null, error);
			smSmDefaultMsgId = (string)v.GetStringParamValue;

            // SMPP RECEIPTED_MESSAGE_ID SMPP operator For further details refer to the SMPP protocol specifications.
            v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tReceiptedMessageId", settings, null, error);
            smReceiptedMessageId = (bool)v.GetBoolParamValue;

            // SMPP SERVICE_TYPE SMPP operator For further details refer to the SMPP protocol specifications.
            v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tServiceType", settings, null, error);
			smServiceType = (string)v.GetStringParamValue;

            // SMPP VALIDITY_PERIOD SMPP operator For further details refer to the SMPP protocol specifications.
            v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tValidityPeriod", settings, null, error);
			smValidityPeriod = (string)v.GetStringParamValue;

            // The switch for enable(=true) and disable(=false) SMPP parameter.
            v = OzValueValidator.CheckValueOnOffOff(this.SmsServer.Logwriter, "IncludeSmppParameters", settings, error);
            includeSmppParameters = (bool)v.GetBoolParamValue;

			// Corresponds to <receiptRequest>. Refer to specifications for further details.
            v = OzValueValidator.CheckValueOnOffOff(this.SmsServer.Logwriter, "RequestDeliveryReports", settings, error);
            requestDeliveryReport = (bool)v.GetBoolParamValue;

            // SMPP <other parameters>. Refer to specifications for further details.
			// Format key:Value, example: “SERVICE_TYPE:SERVTYPE”. Use ; to separate multiple parameters

			// In the case that any of the parameters entered aren't valid they will be ignored (not included in the request).
			v = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "tAdditionalSmppParameters", settings, null, error);
			smAdditionalParameters = (string)v.GetStringParamValue;
			
			// SenderIDOverride
            v = OzValueValidator.CheckValueOnOffOff(this.SmsServer.Logwriter, "IDOVERRIDE", settings, error);
            senderIdOverride = (bool)v.GetBoolParamValue;
			
			receiveMessageHost.SetBaseaddress(receiveMessageUrl);
            receiveNotificationHost.SetBaseaddress(receiveNotificationUrl);
			
			var Keys = new List<string>
			{
				userName,
				this.SmsServer.PhoneNum,
				Regex.Replace(this.SmsServer.PhoneNum, "^[0-9]", "")
			};
			
			foreach (var key in Keys.Where(key => !Instances.ContainsKey(key)))
            {
                Instances.Add(key, this);
            }
			
            base.OnConfigure(settings, error);
        }

		public override bool SendSegmented()
		{
			return false;
		}

        //////////////////////////////////////////
        /// styring the connection

        public override string OnGetNiceName()
        {
            return this.SmsServer.NiceName;
        }

        public override int OnConnect()
        {
            receiveMessageHost.Start();
            receiveNotificationHost.Start();
            return base.OnConnect();
        }

        public override void OnDisconnect()
        {
            receiveMessageHost.Stop();
            receiveNotificationHost.Stop();
            base.OnDisconnect();
        }


        //////////////////////////////////////////
        /// submit

        public override int OnSubmit(OzConnectionSMS env, ref int errorCode, ref string errorMessage)
		{
            myError.Report(OzError.SUNRISE_INFO_MSGSENDING, "MSGID", env.MessageId, "MSG", String.Format("{0};{1}", env.Receiver, env.MessageData));

            string[] destinationAddres = { env.Receiver };
            string messageData = env.MessageData;
            string senderId = senderIdOverride ? senderID.Replace("+", "") : env.Sender.Replace("+","");


            ChargingInformation charging = null;
			
			// If we have charging amount, then add charging information. Otherwise - don't use charging.
			if (!string.IsNullOrEmpty(chAmount))
			{
				try
				{
                    charging = new ChargingInformation()
                    {
                        amount = Decimal.Parse(chAmount),
                        amountSpecified = true,
						code = chCode,
						currency = "CHF",
						description = chDescription
                    };
				}
				catch (Exception ex)
				{
					myError.Report(OzError.SUNRISE_WARN_CHARGING, "MSG", ex.Message);
				}
			}

            var parameters = new List<SmppParam>
            {
                new SmppParam { key = "SERVICE_TYPE", @string = smServiceType },
                new SmppParam { key = "SOURCE_ADDR_TON", @string = smSourceAddrTon },
                new SmppParam { key = "SOURCE_ADDR_NPI", @string = smSourceAddrNpi },
                new SmppParam { key = "DEST_ADDR_TON", @string = smDestAddrTon },
                new SmppParam { key = "DEST_ADDR_NPI", @string = smDestAddrNpi },
                new SmppParam { key = "ESM_CLASS", @string = smEsmClass },
                new SmppParam { key = "PROTOCOL_ID", @string = smProtocolId },
                new SmppParam { key = "PRIORITY_FLAG", @string = smPriorityFlag },
                new SmppParam { key = "SCHEDULE_DELIVERY_TIME", @string = smScheduleDeliveryTime },
                new SmppParam { key = "VALIDITY_PERIOD", @string = smValidityPeriod },
                new SmppParam { key = "DATA_CODING", @string = smDataCoding },
                new SmppParam { key = "SM_DEFAULT_MSG_ID", @string = smSmDefaultMsgId }
            };

            if (smReceiptedMessageId)
            {
                parameters.Add(new SmppParam { key = "RECEIPTED_MESSAGE_ID", @string = env.MessageId });
            }
			
			if (!string.IsNullOrEmpty(smAdditionalParameters))
			{
				try
				{
                    var additionalParametersList = smAdditionalParameters.Split(new[] { ';' });
                    foreach (var additionalParametersItem in additionalParametersList)
					{
						try
						{
                            var additionalParametersItemElements = additionalParametersItem.Split(new[] { ':' });							
                            parameters.Add(new SmppParam { key = additionalParametersItemElements[0].Trim(), @string = additionalParametersItemElements[1].Trim() });
						}
						catch
						{
							myError.Report(OzError.SUNRISE_WARN_SMPPPARAMETER);
						}
					}
				}
				catch
				{
					myError.Report(OzError.SUNRISE_WARN_SMPPPARAMETERS);
				}
			}

            if (!includeSmppParameters)
            {
                parameters.RemoveAll(item => String.IsNullOrEmpty(item.@string));
            }

            try
            {
                messageData = messageData.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("'", "&apos;").Replace("<", "&lt;").Replace(">", "&gt;");
            }
            catch { }

            try
			{
                SubmitResult result = ImplSmsSend.sendSms(this, userName, password, sendUrl, destinationAddres, senderId, charging, messageData, correlator, requestDeliveryReport, parameters.ToArray())[0];
                
                if (result.messageInfo[0].submitResult == "OK")
                {
                    myError.Report(OzError.SUNRISE_INFO_MSGSENT, "MSGID", env.MessageId, "MSG", result.messageInfo[0].submitResultDesc);
                    // The delivery receipt names the message by the address it was sent to.
                    env.CallbackId = env.Receiver;
                    return 0;
                }
                else
                {
                    myError.Report(OzError.SUNRISE_INFO_MSGNOTSENT, "MSGID", env.MessageId, "MSG", result.messageInfo[0].submitResultDesc);
                    return 1;
                }
            }
			catch (Exception ex)
			{
                myError.Report(OzError.SUNRISE_ERROR_SENDING, "MSGID", env.MessageId, "MSG", ex.Message);

				errorMessage = ex.Message;
				errorCode = OzError.SUNRISE_ERROR_SENDING;
				return 1;
			}
        }

    }
}
