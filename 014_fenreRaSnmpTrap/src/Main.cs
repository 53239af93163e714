/*
 * Receives SNMP traps over UDP on a background thread and sends an SMS when a trap passes the
 * configured filters and value rules. The host calls OnInit, which loads saved settings from
 * snmptrap.txt in the server's config directory, registers the settings menu item and then starts
 * the listener thread. OnShutdown closes the socket and aborts that thread. Each datagram is
 * copied out of the receive buffer and handed to ParseTrap, which checks the OID, key, agent
 * address and trap codes, then applies the rules to the key's value and calls SendAlert. Settings
 * live in private fields shared by the listener thread and the form handlers, converted to and
 * from a Hashtable keyed by form control names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;

using System.IO;

using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Text;

using OzSnmpLibrary;
using ozApplicationAPI;

namespace fenreRaSnmpTrap
{
	public class Main : ozApplicationAPI.OzApplicationEventsImpl 
	{
		private const string ConfigFormName = "fenreRaSnmpTrap.ConfigForm";

		/// <summary>
		/// UDP port the listener binds to; SetConfigData falls back to 162 when the stored value is
		/// missing or not an integer.
		/// </summary>
		private int snmpAgentPort = 162;

		private string agentHost = "127.0.0.1";
		/// <summary>
		/// Expected generic and specific trap codes, compared as strings; an empty string disables
		/// that filter in ParseTrap.
		/// </summary>
		private string gtc = "0";
		private string stc = "0";
		private string oid = "1.3.6.1.2.1.1.5.0";
		private string communityName = "public";
		private string smsAlertText = "";
		private string telephoneNumbers = "";

		private bool sendSms1 = false;
		private string smsOption1 = "";
		private string sms1Value = "";

		private bool sendSms2 = false;
		private string smsOption2 = "";
		private string sms2Value1 = "";
		private string sms2Value2 = "";

		/// <summary>
		/// Name of the variable binding whose value is tested by the SMS rules; a trap lacking it
		/// is ignored.
		/// </summary>
		private string key = "";

		/// <summary>
		/// Reads each setting by the upper-cased form control name, so the incoming table must use
		/// upper-case keys. A missing entry becomes "" through GetString, which for agentHost, gtc
		/// and stc means "match any". A value that is not a string makes the cast in GetString
		/// throw.
		/// </summary>
		private void SetConfigData(System.Collections.Hashtable configData)
		{
			snmpAgentPort = String2Int(GetString(configData["tbSnmpAgentPort".ToUpper()]), 162);

			agentHost = GetString(configData["tbAgentHost".ToUpper()]);
			gtc = GetString(configData["tbGtc".ToUpper()]);
			stc = GetString(configData["tbStc".ToUpper()]);
			oid = GetString(configData["tbOid".ToUpper()]);
			communityName = GetString(configData["tbCommunityName".ToUpper()]);
			smsAlertText = GetString(configData["tbSmsAlertText".ToUpper()]);
			telephoneNumbers = GetString(configData["tbTelephoneNumbers".ToUpper()]);

			sendSms1 = String2Bool(GetString(configData["chbSendSms1".ToUpper()]));
			smsOption1 = GetString(configData["cbSmsOption1".ToUpper()]);
			sms1Value = GetString(configData["tbSms1Value".ToUpper()]);

			sendSms2 = String2Bool(GetString(configData["chbSendSms2".ToUpper()]));
			smsOption2 = GetString(configData["cbSmsOption2".ToUpper()]);
			sms2Value1 = GetString(configData["tbSms2Value1".ToUpper()]);
			sms2Value2 = GetString(configData["tbSms2Value2".ToUpper()]);

			key = GetString(configData["tbKey".ToUpper()]);

		}

		/// <summary>
		/// Builds the reverse mapping with mixed-case control names and "on"/"off" for checkboxes,
		/// matching what String2Bool expects when the form is posted back.
		/// </summary>
		private System.Collections.Hashtable GetConfigData()
		{
			System.Collections.Hashtable configData = new System.Collections.Hashtable();

			configData.Add("tbSnmpAgentPort", snmpAgentPort.ToString());

			configData.Add("tbAgentHost", agentHost);
			configData.Add("tbGtc", gtc);
			configData.Add("tbStc", stc);
			configData.Add("tbOid", oid);
			configData.Add("tbCommunityName", communityName);
			configData.Add("tbSmsAlertText", smsAlertText);
			configData.Add("tbTelephoneNumbers", telephoneNumbers);

			configData.Add("chbSendSms1", Bool2String(sendSms1)); 
			configData.Add("cbSmsOption1", smsOption1);
			configData.Add("tbSms1Value", sms1Value);

			configData.Add("chbSendSms2", Bool2String(sendSms2)); 
			configData.Add("cbSmsOption2", smsOption2);
			configData.Add("tbSms2Value1", sms2Value1);
			configData.Add("tbSms2Value2", sms2Value2);

			configData.Add("tbKey", key);

			return configData;
		}


		string configDir = "";
		string configFileName = "";

		/// <summary>
		/// Settings are loaded before StartListening so the listener binds to the stored port
		/// rather than the default 162. Without the file, the field defaults stay in effect.
		/// </summary>
		public override void OnInit()
		{ 
			configDir = SmsServer.GetConfigDir();

			configFileName = configDir + System.IO.Path.DirectorySeparatorChar + "snmptrap.txt"; 

			System.IO.FileInfo fileInfo  = new System.IO.FileInfo(configFileName);

			if (fileInfo.Exists) 
			{
				System.Collections.Hashtable configData;

				SmsServer.LoadForm(ConfigFormName, configFileName, out configData);

				SetConfigData(configData);
			}

			RegisterMenuItems();	
	
			StartListening();
		}
		/// <summary>
		/// Hides the General and ServicePeriod tabs; every other tab name, known or not, is shown.
		/// </summary>
		public override bool OnGetConfigFormTabVisibility(string tabName)
		{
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

				default: 
					return true;
			}
		}

		public override OzApplicationDescription OnGetDescription()
		{
			OzApplicationDescription description = new OzApplicationDescription();

			description.ServiceName = "SNMP monitoring server - accepts SNMP traps";
			description.ServiceIcon80X56 = "snmptrap.gif";
   
			description.ServiceDescription ="This SNMP monitoring server can accept alerts from SNMP agents. Alerts are sent by the SNMP agents as SNMP traps. On the configuration form of this SNMP monitoring server, you can define an OID and a value. If this SNMP server receives the configured OID and the configured value, it sends an SMS message to the specified phone number(s).";
			description.ServiceDescriptionShort ="SNMP trap to SMS";   
			description.ServiceGroup = "SNMP network monitoring and SMS notifications";
			description.LicenceName = "SNT";

			return description;
		}

		private void RegisterMenuItems()
		{ 
			SmsServer.RegisterMenuItem("SNMP Trap settings", true, true);
		}

		/// <summary>
		/// A known menu item returns the settings table, which the host renders as ConfigFormName;
		/// any other name returns an empty string.
		/// </summary>
		public override object OnMenuItemClick(string menuItemName)
		{ 
			switch (menuItemName)

			{

				case "SNMP Trap settings": return GetFormWithSettings();
				default: return "";
			}
		}

		/// <summary>
		/// Saves the posted values to the config file, applies them to the fields and returns the
		/// refreshed form. A changed port updates snmpAgentPort, but the already bound socket keeps
		/// its port.
		/// </summary>
		public override object OnFormPost(System.Collections.Hashtable postData, string menuItemName)
		{
			if (menuItemName == "SNMP Trap settings") {
				SmsServer.SaveForm(ConfigFormName, configFileName, postData);
				SetConfigData(postData);
				return GetFormWithSettings();
			} else return "";

		}
	
		public System.Collections.Hashtable GetFormWithSettings()
		{
			System.Collections.Hashtable configData = GetConfigData();
	
			configData.Add("formName", ConfigFormName);
			return configData;
		}


		/// <summary>
		/// The socket is closed first so a ReceiveFrom blocked in Listening returns with an
		/// exception. The thread is then aborted and joined for at most 100 ms. If the thread was
		/// never created, only the error marker is logged.
		/// </summary>
		private void StopListening()
		{
			try
			{
				if (listeningThread != null)
				{
					trapSocket.Close(100);
					listeningThread.Abort();
					listeningThread.Join(100);
				}
				else Log("E: stoplis");
				
				Log("stopListening: Ok");
			}
			catch (Exception ex)
			{
				Log(String.Format("Exception @ stopListening(): {0}",ex.Message));
				LogLow(String.Format("StackTrace @ stopListening(): {0}",ex.StackTrace));
			}
		}

		public override void OnShutdown()
		{
			Log("Shutdown");
			StopListening();
		}

		private void StartListening()
		{
			try
			{
				Log("startListening");

				// Listening runs on its own thread because ReceiveFrom blocks until a datagram
				// arrives.
				listeningThread = new System.Threading.Thread(new ThreadStart(Listening));
				listeningThread.Start();
			}
			catch (Exception ex)
			{
				LogLow(String.Format("Exception @ startListening(): {0}",ex.Message));
				LogLow(String.Format("StackTrace @ startListening(): {0}",ex.StackTrace));
			}
		}

		Thread listeningThread = null;
		Socket trapSocket = null;

		private void Listening()
		{
			Log("listening");

			try
			{
				// Binds to every IPv4 interface on the configured port, which is read once when
				// the thread starts.
				IPEndPoint receiver = new IPEndPoint(IPAddress.Any, snmpAgentPort);
				trapSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				trapSocket.Bind(receiver);

				IPEndPoint rcvrEp = new IPEndPoint(IPAddress.Any, 0);
				EndPoint RemoteEp = (EndPoint)rcvrEp;

				while (true)
				{
					Log("Waiting for data.");
					// 0xFFFF (65535) bytes is large enough for any UDP datagram, so a trap is not
					// truncated.
					byte[] pdata = new byte[0xFFFF];
					
					int pdataLen = trapSocket.ReceiveFrom(pdata, ref RemoteEp);
					
					Log("Trap received.");
					// Only the received length is copied, so the parser never sees stale bytes
					// from the oversized buffer.
					byte[] msg = new byte[pdataLen];
					for (int i = 0; i < pdataLen; i++)
						msg[i] = pdata[i];

					// A failure on one datagram is logged here and the loop keeps receiving. Only
					// a socket failure, such as a bind error or the close in StopListening,
					// reaches the outer catch and ends the thread.
					try
					{
						Log("Parsing.");
						ParseTrap(msg);
					}
					catch (Exception ex)
					{
						LogLow(String.Format("Exception @ listening(): {0}",ex.Message));
					}
				}
			}
			catch (Exception ex)
			{
				LogLow(String.Format("Exception @ listening(): {0}",ex.Message));
				LogLow(String.Format("StackTrace @ listening(): {0}",ex.StackTrace));
			}
		}

		/// <summary>
		/// Formats bytes as space-separated two-digit upper-case hex, e.g. {0x30, 0x82} gives "30
		/// 82 ".
		/// </summary>
		private static string ToHex(IEnumerable<byte> pdata) {
			StringBuilder hex = new StringBuilder();
			foreach (byte ch in pdata) {
				hex.Append(String.Format("{0:X2} ", ch));
			}
			return hex.ToString();
		}

		private void ParseTrap(byte[] pdata)
		{
			try
			{
				LogLow(String.Format("Received: {0}", ToHex(pdata)));

				SnmpTrap snmpTrap = new SnmpTrap(pdata);

				Log(String.Format("Version: {0}, Oid: {1}, Agent: {2}, Generic Trap Code: {3}, Specific Trap Code: {4}, Timestamp: {5}", snmpTrap.GetVersion(), snmpTrap.GetOid(), snmpTrap.GetAgentAddress(), snmpTrap.GetGtc(), snmpTrap.GetStc(), snmpTrap.GetTimeStamp()));
				LogLow(snmpTrap.GetVarList());

				// The OID must match exactly and the trap must carry the key; otherwise nothing
				// else is checked. Each later filter only clears matching, so all configured
				// filters must agree. For example, gtc "6" with stc "" accepts any specific code.
				if (oid.Equals(snmpTrap.GetOid()) && snmpTrap.ContainsKey(key)) 
				{
					bool matching = true;

					if (!agentHost.Equals("")) 
					{
						if (!agentHost.Equals(snmpTrap.GetAgentAddress())) 
						{
							matching = false;
						}
					}

					if (!gtc.Equals("")) 
					{
						if (!gtc.Equals(snmpTrap.GetGtc())) 
						{
							matching = false;
						}
					}

					if (!stc.Equals("")) 
					{
						if (!stc.Equals(snmpTrap.GetStc())) 
						{
							matching = false;
						}
					}



					if (matching)
					{ 
						// Both rule sets are evaluated independently, so one trap can send two SMS
						// messages when both rules match.
						string temp = snmpTrap.GetValue(key);

						if (sendSms1)
						{
							if (smsOption1.Equals("="))
							{
								// Comparisons are case-insensitive string comparisons under the
								// invariant culture, not numeric ones. For example, "9" compares
								// greater than "10" because '9' sorts after '1'.
								if (String.Compare(temp, sms1Value, true, new System.Globalization.CultureInfo("")) == 0)
								{
									Log(String.Format("Matching: {0} = {1}", temp, sms1Value));
									SendAlert();
								}
							}
							else if (smsOption1.Equals("<"))
							{
								if (String.Compare(temp, sms1Value, true, new System.Globalization.CultureInfo("")) <0)
								{
									Log(String.Format("Matching: {0} < {1}", temp, sms1Value));
									SendAlert();
								}
							}
							else if (smsOption1.Equals(">"))
							{
								if (String.Compare(temp, sms1Value, true, new System.Globalization.CultureInfo("")) >0)
								{
									Log(String.Format("Matching: {0} > {1}", temp, sms1Value));
									SendAlert();
								}
							}
							else if (smsOption1.Equals("<="))
							{
								if (String.Compare(temp, sms1Value, true, new System.Globalization.CultureInfo("")) <= 0)
								{
									Log(String.Format("Matching: {0} <= {1}", temp, sms1Value));
									SendAlert();
								}
							}
							else if (smsOption1.Equals(">="))
							{
								if (String.Compare(temp, sms1Value, true, new System.Globalization.CultureInfo("")) >= 0)
								{
									Log(String.Format("Matching: {0} >= {1}", temp, sms1Value));
									SendAlert();
								}
							}
							else if (smsOption1.Equals("<>"))
							{
								if (String.Compare(temp, sms1Value, true, new System.Globalization.CultureInfo("")) != 0)
								{
									Log(String.Format("Matching: {0} <> {1}", temp, sms1Value));
									SendAlert();
								}
							}
							else if (smsOption1.Equals("matching")) 
							{
								// Needs a try block in case the regex is invalid or another
								// errors occurs.
								try {
									Regex r = new Regex(sms1Value, RegexOptions.IgnoreCase);
									// The value is lower-cased before matching and the pattern
									// ignores case. An invalid pattern only throws into the
									// catch below.
									Match m = r.Match(temp.ToLowerInvariant());
									if (m.Success) {
										Log(String.Format("Regular expression: \"{0}\" matching \"{1}\"", temp, sms1Value));
										SendAlert();
									}
								}
								catch (System.Exception ex)
								{
									Log("Exception @ timerTick(): " + ex.Message);
									LogLow("StackTrace @ timerTick(): " +  ex.StackTrace);
								}
							}
							else if (smsOption1.Equals("not matching")) 
							{
								try {
									Regex r = new Regex(sms1Value, RegexOptions.IgnoreCase);
									Match m = r.Match(temp.ToLowerInvariant());
									if (!m.Success) {
										Log(String.Format("Regular expression matching: \"{0}\" not matching \"{1}\"", temp, sms1Value));
										SendAlert();
									}
								}
								catch (System.Exception ex)
								{
									Log("Exception @ timerTick(): " + ex.Message);
									LogLow("StackTrace @ timerTick(): " +  ex.StackTrace);
								}
							}
							else
							{
								// An unrecognised operator in rule one is logged only at
								// communication level, while the same case in rule two uses Log.
								LogLow("Unkown operation.");
							}
						}

						if (sendSms2)
						{
							if (smsOption2.Equals("between"))
							{
								// Both bounds are inclusive: a value equal to sms2Value1 or
								// sms2Value2 counts as between.
								if (String.Compare(temp, sms2Value1, true, new System.Globalization.CultureInfo("")) >= 0 && 
									String.Compare(temp, sms2Value2, true, new System.Globalization.CultureInfo("")) <= 0)
								{
									Log(String.Format("Matching: {0} is between {1} and {2}", temp, sms2Value1, sms2Value2));
									SendAlert();
								}
							}
							else if (smsOption2.Equals("not between"))
							{
								// The exact complement of "between": the value sorts before the
								// lower bound or after the upper bound.
								if (String.Compare(temp, sms2Value1, true, new System.Globalization.CultureInfo("")) < 0 || 
									String.Compare(temp, sms2Value2, true, new System.Globalization.CultureInfo("")) > 0)
								{
									Log(String.Format("Matching: {0} is not between {1} and {2}", temp, sms2Value1, sms2Value2));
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
			catch (Exception ex)
			{
				Log(String.Format("Exception @ listening(): {0}", ex.Message));
				LogLow(String.Format("StackTrace @ listening(): {0}", ex.StackTrace));
			}
		}


		/// <summary>
		/// Sends one message whose receiver string is the configured telephoneNumbers value as
		/// entered. Failures are logged and swallowed, so the listener thread continues.
		/// </summary>
		private void SendAlert()
		{
			try
			{
				ozApplicationAPI.OzApplicationSMS outmsg = new ozApplicationAPI.OzApplicationSMS();
				outmsg.MessageData = GetFinalMessage(smsAlertText);
				outmsg.Receiver = telephoneNumbers;
				
				SmsServer.SendMessage(outmsg);

				Log("Message sent: " + GetFinalMessage(smsAlertText) + ", to: " + telephoneNumbers);
			}
			catch (System.Exception ex)
			{
				Log("Exception @ timerTick(): " + ex.Message);
				LogLow("StackTrace @ timerTick(): " +  ex.StackTrace);
			}
		}
		private string GetFinalMessage(string p)
		{
			p = p.Replace("$HOST", agentHost);
			p = p.Replace("$GTC", gtc);
			p = p.Replace("$STC", stc);
			return p;
		}

		/// <summary>
		/// Messages are written only when the host allows message logging.
		/// </summary>
		private void Log(string message)
		{	
			if (!SmsServer.CanLogMsgs) return;

			if (message.Length > 200)
			{
				for (int i = 0; i < message.Length/200; i++)
				{
					SmsServer.Log(message.Substring(i*200, 200));
				}
				SmsServer.Log(message.Substring(message.Length/200*200, message.Length%200));
			}
			SmsServer.Log(message);
		}

		/// <summary>
		/// Detailed output such as hex dumps and stack traces is written only when communication
		/// logging is enabled.
		/// </summary>
		private void LogLow(string message)
		{
			if (SmsServer.CanLogComm)
				SmsServer.Log(message);
		}

		private static string Bool2String(bool b)
		{
			return b ? "on" : "off";
		}
		private static bool String2Bool(string s)
		{
			return s == "on";
		}

		/// <summary>
		/// Any parse failure, including an empty string, returns def.
		/// </summary>
		private static int String2Int(string s, int def)
		{
			try
			{
				return (int)Int32.Parse(GetString(s));
			}
			catch 
			{
				return def;
			}
		}

		/// <summary>
		/// Turns null into "" so callers can call Equals and Replace on any setting without a null
		/// check.
		/// </summary>
		private static string GetString(object o)
		{
			string s = (string) o;
			return s == null ? "" : s;
		}



	}
}
