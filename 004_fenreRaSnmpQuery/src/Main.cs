/*
 * Periodically sends an SNMP GET for one OID to a configured agent and sends an SMS through the
 * host server when the reply meets configured conditions. Settings come from a saved file in
 * OnInit or from a form post in OnFormPost. Both paths go through SetConfigData, which fills the
 * fields the timer callback reads, and GetConfigData turns those fields back into a hashtable for
 * the form. ScheduleQuery restarts the shared timer after each settings change. Each tick then
 * queries the agent, logs the reply and checks an operator condition, a range condition and an
 * unreachable-host condition, each of which can send its own alert.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Timers;
using OzSnmpLibrary;
using ozApplicationAPI;
using System.Text.RegularExpressions;

namespace fenreRaSnmpQuery
{
	/// <summary>
	/// Host event implementation whose fields hold the live settings; the initializers are the
	/// values used until a config file or form post replaces them, and the SMS fields start out
	/// null.
	/// </summary>
	public class Main : OzApplicationEventsImpl
	{
		string configDir = "";
		string configFileName = "";
		const string configFormName = "fenreRaSnmpQuery.ConfigForm";
        /// <summary>
        /// One timer reused for the object's whole life; ScheduleQuery stops it, resets interval
        /// and handler, and starts it again rather than creating a new one.
        /// </summary>
        readonly Timer timer = new Timer();

		string snmpAgentHost = "127.0.0.1";
		int snmpAgentPort = 161;
		string oid = "1.3.6.1.2.1.1.5.0";
		/// <summary>
		/// Seconds between queries; ScheduleQuery multiplies by 1000, and zero or less leaves the
		/// timer stopped.
		/// </summary>
		int queryInterval = 60;
		string snmpProtocolVersion = "v1";
		string communityName = "public";

		string smsAlertText;
		string telephoneNumbers;

		bool sendSms1;
		string smsOption1;
		string sms1Value;

		bool sendSms2;
		string smsOption2;
		string sms2Value1;
		string sms2Value2;

		bool sendSms3;

		private int SnmpProtocolVersionInt
		{
			// Only the exact string "v1" gives 0; anything else, such as "v2c" or an empty string,
			// gives 1 for SnmpQuery.
			get {return snmpProtocolVersion == "v1" ? 0 : 1; }	
		}

		// -------------------------------------------
		// Config Data Management
		// -------------------------------------------
        #region setConfigData
        /// <summary>
		/// Set data from config form
		/// </summary>
		/// <param name="configData"></param>
		private void SetConfigData(Hashtable configData)
		{
			// Lookups use the upper-cased control name as key; a missing key yields null, which
			// GetString turns into "", so host, OID and texts become empty rather than keeping
			// their defaults.
			snmpAgentHost = GetString(configData["tbSnmpAgentHost".ToUpper()]);
			// Port and interval fall back to 161 and 60 when absent or unparsable, e.g. "abc"
			// gives 161.
			snmpAgentPort = String2Int(GetString(configData["tbSnmpAgentPort".ToUpper()]), 161);
			queryInterval = String2Int(GetString(configData["tbQueryInterval".ToUpper()]), 60);
			oid = GetString(configData["tbOid".ToUpper()]);
			snmpProtocolVersion = GetString(configData["cbSnmpProtocolVersion".ToUpper()]);
			communityName = GetString(configData["tbCommunityName".ToUpper()]);
			smsAlertText = GetString(configData["tbSmsAlertText".ToUpper()]);
			telephoneNumbers = GetString(configData["tbTelephoneNumbers".ToUpper()]);
			// A checkbox counts as checked only when its value is exactly "on"; a missing key
			// gives false.
			sendSms1 = String2Bool(GetString(configData["chbSendSms1".ToUpper()]));
			smsOption1 = GetString(configData["cbSmsOption1".ToUpper()]);
			sms1Value = GetString(configData["tbSms1Value".ToUpper()]);
			sendSms2 = String2Bool(GetString(configData["chbSendSms2".ToUpper()]));
			smsOption2 = GetString(configData["cbSmsOption2".ToUpper()]);
			sms2Value1 = GetString(configData["tbSms2Value1".ToUpper()]);
			sms2Value2 = GetString(configData["tbSms2Value2".ToUpper()]);
			sendSms3 = String2Bool(GetString(configData["chbSendSms3".ToUpper()]));
		}

		/// <summary>
		/// Wrap data to a hash table, in order to save or send to the form
		/// </summary>
		/// <returns>
		/// Hashtable with the information
		/// </returns>
		private Hashtable GetConfigData() 
		{
			// Every value is a string: numbers in invariant culture, and booleans as "on"/"off" so
			// String2Bool can read them back.
			return new Hashtable
				{
					{"tbSnmpAgentHost", snmpAgentHost},
					{"tbSnmpAgentPort", snmpAgentPort.ToString(CultureInfo.InvariantCulture)},
					{"tbQueryInterval", queryInterval.ToString(CultureInfo.InvariantCulture)},
					{"tbOid", oid},
					{"cbSnmpProtocolVersion", snmpProtocolVersion},
					{"tbCommunityName", communityName},
					{"tbSmsAlertText", smsAlertText},
					{"tbTelephoneNumbers", telephoneNumbers},
					{"chbSendSms1", sendSms1 ? "on" : "off"},
					{"cbSmsOption1", smsOption1},
					{"tbSms1Value", sms1Value},
					{"chbSendSms2", sendSms2 ? "on" : "off"},
					{"cbSmsOption2", smsOption2},
					{"tbSms2Value1", sms2Value1},
					{"tbSms2Value2", sms2Value2},
					{"chbSendSms3", sendSms3 ? "on" : "off"}
				};
		}
        #endregion
		// -------------------------------------------
		// Event Handling
		// -------------------------------------------	
        #region onInit
        /// <summary>
		/// The init method is called before any other method (onStart)
		/// is called. Here we can make our "manual" initialization.
		/// </summary>
		public override void OnInit()
		{
			// Note the config directory
			configDir = SmsServer.GetConfigDir();
			configFileName = configDir + Path.DirectorySeparatorChar + "snmpquery.txt";

			// Load the initial data
			FileInfo fi = new FileInfo(configFileName);
			// Without a saved file the fields keep their initializer defaults and the timer still
			// starts below.
			if(fi.Exists)
			{
				Hashtable htInitialData;
				SmsServer.LoadForm(configFormName, configFileName, out htInitialData);
				SetConfigData(htInitialData);
			}
			// Register the menu items
			RegisterMenuItems();

			ScheduleQuery();
		}

		public override void OnShutdown()
		{
			// Only stops the timer; the Elapsed handler stays attached.
			timer.Stop();
		}

		public override bool OnGetConfigFormTabVisibility(string tabName)
		{
			// Hides the General and ServicePeriod tabs; any other name, including unknown ones, is
			// shown.
			switch (tabName)
			{
				case "General":
					return false;
				case "ServicePeriod":
					return false;
				case "Logging":
					return true;
				case "Advanced":
					return true;
			}
			return true;
		}

		public override OzApplicationDescription OnGetDescription()
		{
			OzApplicationDescription fenreRaDesc = new OzApplicationDescription
				{
					ServiceName = "SNMP monitoring server - initiates SNMP queries",
					ServiceIcon80X56 = "snmpquery.gif",
					ServiceDescription =
						"This SNMP monitoring tool, can query an SNMP agent by requesting the value of an OID with an SNMP GET request. If the returned value matches a condition, it can send an SMS message(s).",
					ServiceDescriptionShort = "SNMP value checker and SMS alerter.",
					ServiceGroup = "SNMP network monitoring and SMS notifications",
					LicenceName = "SNQ"
				};

			return fenreRaDesc;
		}

		private void RegisterMenuItems()
		{
			// No parameters for instance
			SmsServer.RegisterMenuItem("SNMP Query settings", true, true);
		}
        #endregion
		// EventHandler

		public override object OnMenuItemClick(string menuItemName)
		{
			switch(menuItemName)
			{
				case "SNMP Query settings":
				{
					return GetFormWithSettings();
				}
			}
			// Unknown menu items get an empty string.
			return "";
		}

		public override object OnFormPost(Hashtable postData, string menuItemName)
		{
			// Saves first, then applies and reschedules so the new target and interval take effect
			// before the refreshed form is returned.
			if(menuItemName == "SNMP Query settings")
			{
				SmsServer.SaveForm(configFormName, configFileName, postData);
				SetConfigData(postData);
				ScheduleQuery();
				return GetFormWithSettings();
			}
			return "";
		}

        #region someMethods

        /// <summary>
		/// Load current settings and return containing form.
		/// </summary>
		/// <returns></returns>
		private Hashtable GetFormWithSettings()
		{
			// GetConfigData builds a new table on each call, so adding formName here changes
			// nothing shared.
			Hashtable htShow = GetConfigData();
			htShow.Add("formName", configFormName);
			return htShow;
		}

        #endregion
        #region ScheduleQuery

		private void ScheduleQuery()
		{
			try
			{
                // Stopped before the interval changes; if the new interval is invalid the timer
                // stays stopped.
                if (timer.Enabled) { timer.Stop(); }

			    if(queryInterval > 0)
				{
					// For example 60 seconds becomes 60000 ms; a non-positive product makes the
					// Interval setter throw, which the catch below logs.
					timer.Interval = queryInterval * 1000;
                    // Removing an unsubscribed handler does nothing, so this pair leaves exactly
                    // one subscription however often ScheduleQuery runs.
                    timer.Elapsed -= TimerTick; //Remove the handler if it was already added, to avoid multiple ticks per event! If not began yet
					timer.Elapsed += TimerTick; //Add the event handler
					timer.Start();
					Log(timer.Enabled ? string.Format("Query scheduled. Query Interval: {0} ms.", timer.Interval) : "Timer error.");
				}
				else
				{
					Log("Query interval is empty.");
				}
			}
			catch(Exception ex)
			{
				LogLow(string.Format("Exception @ scheduleQuery(): {0}",  ex.Message));
			}
		}

		private void TimerTick(object sender, EventArgs eArgs)
		{
			try
			{
				if(sender == timer)
				{
					// A new query object is built on every tick, so host, port and version changes
					// apply on the next tick.
					SnmpQuery snmpQry = new SnmpQuery(snmpAgentHost, snmpAgentPort, SnmpProtocolVersionInt);
					SnmpResponse snmpResponse = snmpQry.SnmpGet(oid, communityName);
					// A null response counts as unreachable: only the third option alerts, and the
					// value conditions are skipped.
					if(snmpResponse == null)
					{
						Log(string.Format("Host ({0}:{1}) is unreachable", snmpAgentHost , snmpAgentPort));
						if(sendSms3)
						{
							SendAlert();
						}
						return;
					}
					// Logs the value, or the whole variable list when the value is empty or the
					// OID is absent.
					if(snmpResponse.ContainsKey(oid))
					{
						string dr = snmpResponse.GetValue(oid);
						Log(string.Format("Query ok. Response received for '{0}'. Received value is: {1} ", oid, (!string.IsNullOrEmpty(dr)) ? dr: snmpResponse.GetVarList()));
					}
					else
					{
						Log(string.Format("Query ok. Response received for '{0}'. Received value is/are: {1} ", oid, snmpResponse.GetVarList()));
					}

                    
					// Conditions run only when the reply contains the requested OID.
					if(snmpResponse.ContainsKey(oid))
					{
						string dickSnmpValue = snmpResponse.GetValue(oid);
						// Options 1 and 2 are checked independently, so one tick can send two
						// alerts.
						if(sendSms1)
						{
							if(smsOption1.Equals("="))
							{
								// Comparison is case-insensitive under the invariant culture and
								// textual, not numeric: "9" compares greater than "10" because '9'
								// sorts after '1'.
								if(string.Compare(dickSnmpValue, sms1Value, true,new CultureInfo("")) == 0)
								{
									Log(string.Format("Matching: {0} = {1}", dickSnmpValue, sms1Value));
									SendAlert();
								}
							}
							else if(smsOption1.Equals("<"))
							{
								if(string.Compare(dickSnmpValue, sms1Value, true,new CultureInfo("")) < 0)
								{
									Log(string.Format("Matching: {0} < {1}", dickSnmpValue, sms1Value));
									SendAlert();
								}
							}
							else if(smsOption1.Equals(">"))
							{
								if(string.Compare(dickSnmpValue, sms1Value, true,new CultureInfo("")) > 0)
								{
									Log(string.Format("Matching: {0} > {1}", dickSnmpValue, sms1Value));
									SendAlert();
								}
							}
							else if(smsOption1.Equals("<="))
							{
								if(string.Compare(dickSnmpValue, sms1Value, true,new CultureInfo("")) <= 0)
								{
									Log(string.Format("Matching: {0} <= {1}", dickSnmpValue, sms1Value));
									SendAlert();
								}
							}
							else if(smsOption1.Equals(">="))
							{
								if(string.Compare(dickSnmpValue, sms1Value, true,new CultureInfo("")) >= 0)
								{
									Log(string.Format("Matching: {0} >= {1}", dickSnmpValue, sms1Value));
									SendAlert();
								}
							}
							else if(smsOption1.Equals("<>"))
							{
								if(string.Compare(dickSnmpValue, sms1Value, true,new CultureInfo("")) != 0)
								{
									Log(string.Format("Matching: {0} <> {1}", dickSnmpValue, sms1Value));
									SendAlert();
								}
							}
							else if(smsOption1.Equals("matching"))
							{
								try
								{
									// The pattern is built on every tick; an invalid pattern
									// throws here and is only logged, and option 2 is still
									// checked.
									Regex rg = new Regex(sms1Value);
									Match mc = rg.Match(dickSnmpValue);
									if(mc.Success)
									{
										Log(string.Format("Regular expression: \"{0}\" matching \"{1}\"", dickSnmpValue, sms1Value));
										SendAlert();
									}
								}
								catch(Exception ex)
								{
									LogLow("Exception @ timerTick(): " + ex.Message);
								}
							}
							else if(smsOption1.Equals("not matching"))
							{
								try
								{
									Regex rg = new Regex(sms1Value);
									Match mc = rg.Match(dickSnmpValue);
									if(!mc.Success)
									{
										Log(string.Format("Regular expression matching: \"{0}\" not matching \"{1}\"", dickSnmpValue, sms1Value));
										SendAlert();
									}
								}
								catch(Exception ex)
								{
									LogLow("Exception @ timerTick(): " + ex.Message);
								}
							}
							else
							{
								// Any operator not listed above, such as an empty one, sends
								// nothing.
								LogLow("Unkown operation.");
							}
						}
						if(sendSms2)
						{
							if(smsOption2.Equals("between"))
							{
								// Both bounds are inclusive: value "b" with bounds "a" and "c"
								// alerts. If the first bound sorts after the second, no value can
								// match.
								if(string.Compare(dickSnmpValue, sms2Value1, true,new CultureInfo("")) >= 0 && string.Compare(dickSnmpValue, sms2Value2, true,new CultureInfo("")) <= 0)
								{
									Log(string.Format("Matching: {0} is between {1} and {2}", dickSnmpValue, sms2Value1, sms2Value2));
									SendAlert();
								}
							}
							else if(smsOption2.Equals("not between"))
							{
								// Exact complement of "between", so for any value just one of the
								// two options fires.
								if(string.Compare(dickSnmpValue, sms2Value1, true,new CultureInfo("")) < 0 || string.Compare(dickSnmpValue, sms2Value2, true,new CultureInfo("")) > 0)
								{
									Log(string.Format("Matching: {0} is not between {1} and {2}", dickSnmpValue, sms2Value1, sms2Value2));
									SendAlert();
								}
							}
							else
							{
								Log("Unkown operation.");
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Message text goes to the message log and the stack trace to the lower-level
				// communication log.
				Log(string.Format("Exception: {0}", ex.Message));
                LogLow(string.Format("StackTrace: {0}", ex.StackTrace));
			}
		}

		private void SendAlert()
		{
			try
			{
				// The receiver is the raw telephone-numbers setting; if no alert text was
				// configured, Replace on null throws and the catch logs it without sending.
				OzApplicationSMS sms = new OzApplicationSMS {MessageData = GetFinalMessage(smsAlertText), Receiver = telephoneNumbers};
				SmsServer.SendMessage(sms);
				Log("Message sent: " + GetFinalMessage(smsAlertText) + ", to: " + telephoneNumbers);
			}
			catch(Exception ex)
			{
				LogLow("Exception @ timerTick(): " + ex.Message);
                LogLow("StackTrace @ timerTick(): " + ex.StackTrace);
			
			}
		}

		private string GetFinalMessage(string p)
		{
			p = p.Replace("$HOST", snmpAgentHost);
			p = p.Replace("$OID" ,oid);
			return p;
		}

		private void Log(string message)
		{
            // Log writes only when the host allows message logging, LogLow only when it allows
            // communication logging; both write to the same host log.
            if (SmsServer.CanLogMsgs)
			{
                SmsServer.Log(message);
			}
		}

		private void LogLow(string message)
		{
			if (SmsServer.CanLogComm)
			{
                SmsServer.Log(message);
			}
		}

        #endregion

        #region Data Conversion
        private static bool String2Bool(string s)
		{
			// Exact, case-sensitive match, so "ON" is false.
			return s == "on";
		}


		private static int String2Int(string s, int def)
		{
			try
			{
				// int.Parse uses the current culture; empty, non-numeric or overflowing input
				// lands in the catch and returns the default.
				return int.Parse(GetString(s));
			}
			catch
			{
				return def;
			}
		}


		private static string GetString(object o)
		{
			// Null becomes ""; a non-string value makes the cast throw.
			string s = (string) o;
			return s ?? "";
		}
#endregion
	}
}
