/*
 * Implements a connection that sends SMS through a ParlayX SOAP service and tracks the message IDs
 * it has submitted. OnInit fills in the connection description and, when an SmsServer exists,
 * builds the error reporter and the web service host. OnConfigure then reads the credentials, URLs
 * and timing settings, points the host at the receive URL and registers this instance in the
 * shared static Instances map. OnConnect starts the host, and polling when enabled. OnSubmit sends
 * each envelope as text or binary and records the returned ID, and OnPoll drops recorded IDs once
 * their status check succeeds or they are older than maxMessageAge seconds.
 */
using System;
using System.Resources;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using CyneTra;
using ozConnectionAPI;


namespace prireFen
{
	/// <summary>
	/// Main of TMobile connection.
	/// </summary>
	public class Main : OzConnectionEventsImpl
	{
		/// <summary>
		/// Initialized for form 1.
		/// </summary>
		private PrireFenConfigForm form1 = null;

		/// <summary>
		/// Created in OnInit only when SmsServer is present; OnPoll and the service host report
		/// through it.
		/// </summary>
		public OzError MyError;

		/// <summary>
		/// Maps each accepted message ID to the local time it was submitted; OnSubmit adds entries
		/// and OnPoll removes them.
		/// </summary>
		readonly private Dictionary<string, DateTime> submittedIDs = new Dictionary<string,DateTime> ();

		/// <summary>
		/// On get of the config form.
		/// </summary>
		/// <returns>The config form.</returns>
		public override Form OnGetConfigformControl()
		{
			// Return form
			return form1 ?? (form1 = new PrireFenConfigForm());
		}

		/// <summary>
		/// Called to retrieve the name of the config form.
		/// </summary>
		/// <returns>Name of the config form (with path if needed).</returns>
		public override string OnGetConfigFormControlName()
		{
			// Return class name
			return "prireFen.prireFen_ConfigForm";
		}


		/// <summary>
		/// Shared by every connection in the process. It maps a username or phone-number key to the
		/// first Main configured with it, while DefaultConnection points to the most recently
		/// configured one.
		/// </summary>
		public static Dictionary<string, Main> Instances;
		public static Main DefaultConnection;
		private string username;
		private string password;
		private string submitUrl;
		private string submitWapUrl;
		private string receiveUrl;
		private int pollingInterval;
		private bool usePolling;
		private int maxMessageAge;
		/// <summary>
		/// Called once per connection to initialize the connection.
		/// </summary>
		public override void OnInit()
		{
			// The first connection to initialize creates the map. OnConfigure adds to it, so
			// OnInit has to run before OnConfigure.
			if (Instances == null)
			{
				Instances = new Dictionary<string, Main>();
			}
			Description.ServiceProviderConnectionName = "Croatia, TMobile ParlayX Connection";
			Description.ServiceProviderConnectionDescription = "The TMobile ParlayX connection allows you to send SMS messages to cellphones through the ParlayX service provided by the Croatian mobile network operater T-Mobile. To use this service you need an account provided by thisservice provider.";
			Description.ServiceProviderProtocol = "TMobile";
			Description.ServiceProviderConnectionIcon80X56 = "parlayx.gif";
			Description.Page = "IP SMS connections, service provider specific (SMS)";
			Description.LicenceName = "TMC";
			Description.Order = 50;

			// Without an SmsServer, neither MyError nor wshost is created, and the later calls
			// that use wshost would throw NullReferenceException.
			if (SmsServer != null)
			{
				MyError = new OzError(SmsServer.Logwriter);
				MyError.Report(OzError.INFO_VIP_PREREQUISITES);
				this.wshost = new OzWebServiceHost() { MyError = this.MyError };
			}
		}

		OzWebServiceHost wshost;

		public override string OnGetNiceName()
		{
			return SmsServer.NiceName;
		}

		/// <summary>
		/// Called to configure the connection.
		/// </summary>
		/// <param name="settings">Hashtable with the configuration settings.</param>
		/// <param name="error">Write messages into this string.</param>
		public override void OnConfigure(ozHashtable settings, StringBuilder error)
		{
			try
			{
				username = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "UsernameHTTP", settings, "tmusername", error).GetStringParamValue;
				password = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "PasswordHTTP", settings, "tmpassword", error).GetStringParamValue;

				this.submitUrl = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "SubmitURL", settings, "http://server.t-mobile.hr/parlay-server/services/SendSmsPort", error).GetStringParamValue;
				this.submitWapUrl = OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "SubmitWAPURL", settings, "http://server.t-mobile.hr/parlay-server/services/SendMessagePort", error).GetStringParamValue;
				this.receiveUrl= OzValueValidator.CheckValueOptDef(this.SmsServer.Logwriter, "ReceiveURL", settings, "http://0.0.0.0:8081/SmsNotificationPort", error).GetStringParamValue;

				usePolling = OzValueValidator.CheckValueOnOffOff(this.SmsServer.Logwriter, "usePolling", settings, error).GetBoolParamValue;
				ArrayList check;
				check = new ArrayList();
				check.Add(60);
				check.Add(65535);
				// The list holds 60 and 65535, and 120 is passed as the fallback value. The same
				// pattern gives maxMessageAge the values 90, 65535 and 3600.
				this.pollingInterval = OzValueValidator.CheckValue(this.SmsServer.Logwriter, "PollingInterval", settings, check, 120, true, true, false, OzValueValidator.ValueCheckBypassInt32MinMax, true, error).GetInt32ParamValue;

				ArrayList check2;
				check2 = new ArrayList();
				check2.Add(90);
				check2.Add(65535);
				this.maxMessageAge = OzValueValidator.CheckValue(this.SmsServer.Logwriter, "maxMessageAge", settings, check2, 3600, true, true, false, OzValueValidator.ValueCheckBypassInt32MinMax, true, error).GetInt32ParamValue;

				// set the base address of the webservice host
				this.wshost.SetBaseaddress(this.receiveUrl);
				
				// register connections
				var instances = new List<string> { username, this.SmsServer.PhoneNum, Regex.Replace(SmsServer.PhoneNum, "^[0-9]",String.Empty )};
				// Three keys are registered: the username, the phone number, and the phone number
				// without its first character when that character is a digit, so 0123456 is also
				// stored as 123456. Existing keys are left alone, so a key already claimed by
				// another connection stays with that connection.
				foreach (string instance in instances)
				{
					if (!Instances.ContainsKey(instance))
					{
						Instances.Add(instance, this);
					}
				}
				DefaultConnection = this;

				this.usePolling = false;
			}
			catch
			{
				throw;
			}
		}

		public override bool SendSegmented()
		{
			return false;
		}
		
		/// <summary>
		/// Polling starts only when usePolling is true. The host's Start reports a failure through
		/// MyError instead of throwing, so the base OnConnect still runs if the notification server
		/// cannot start.
		/// </summary>
		public override int OnConnect()
		{
			if (this.usePolling)
			{
				this.SmsServer.StartPolling(pollingInterval);
			}
			this.wshost.Start();
			return base.OnConnect();
		}

		public override void OnDisconnect()
		{
			// Checks the server's PollingEnabled flag rather than usePolling, so polling is
			// stopped whenever the server reports it as running.
			if (this.SmsServer.PollingEnabled)
			{
				this.SmsServer.StopPolling();
			}
			this.wshost.Stop();
			base.OnDisconnect();
		}

		public override void  OnPoll()
		{
			List<string> processed = new List<string>();
			DateTime now = DateTime.Now;
			// Keys are gathered in processed and removed after the loop, because removing from a
			// Dictionary while enumerating it throws InvalidOperationException.
			foreach(var item in this.submittedIDs)
			{
				if(this.CheckStatus(item.Key))
				{
					if (this.SmsServer.CanLogComm == true)
					{
						MyError.Report(OzError.INFO_VIP_QUERY_STATUS, "MSGID", item.Key);
					}
					processed.Add(item.Key);
				}
				else{
					// Example: an ID stored at 10:00:00 with maxMessageAge 3600 is dropped on the
					// first poll after 11:00:00.
					if (item.Value.AddSeconds(this.maxMessageAge) < now)
					{
						processed.Add(item.Key);
						if (this.SmsServer.CanLogComm == true)
						{
							MyError.Report(OzError.INFO_VIP_MESSAGEREMOVED_TIMEOUT, "MSGID", item.Key);
						}
					}
				}
			}
			foreach(string id in processed)
			{
				this.submittedIDs.Remove(id);
			}
		}

		/// <summary>
		/// For when called by envelope in list box.
		/// </summary>
		/// <param name="env">Envelope.</param>
		/// <param name="errorCode">Error code.</param>
		/// <param name="errorMessage">Error message.</param>
		/// <returns>Result of submit.</returns>
		public override int OnSubmit(OzConnectionSMS env, ref int errorCode, ref string errorMessage)
		{
			string context, messageId;
			bool result;
			if(env.Encoded)
			{
				// Binary envelopes go to the WAP submit URL carrying the UDH plus user data;
				// others go to the SMS submit URL carrying the message text. In both cases every +
				// is stripped from the receiver and a tel: prefix is added, so +123456 becomes
				// tel:123456.
				result = ParlayXImplSendBinarySms.SendBinaryMessage(this, this.submitWapUrl, this.username, this.password, env.Sender, "tel:" + env.Receiver.Replace("+", ""), env.UdhPlusUd, "", out messageId, out context);
			}else
			{
				result = ParlayXImplSendSms.SendSmsMessage(this, this.submitUrl, this.username, this.password, env.Sender, "tel:" + env.Receiver.Replace("+", ""), env.MessageData, "", out messageId, out context);
			}
			if(result)
			{
				env.CallbackId = messageId;
				// The ID is also stored as the envelope's callback ID. Dictionary.Add throws
				// ArgumentException if the same ID is already being tracked.
				this.submittedIDs.Add(messageId, DateTime.Now);
				return 0;
			}
			// On rejection, the context text from the send call becomes the error message and 1 is
			// returned; success returns 0.
			errorMessage = context;
			errorCode = OzError.ERROR_VIP_NOTACCEPTED;
			return 1;
		}

		public bool CheckStatus(string messageId)
		{
			return false;
		}
	}
}
