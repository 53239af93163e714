using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;

using OzSnmpLibrary;
using ozApplicationAPI;

namespace telsaTo
{
	public class Main : OzApplicationEventsImpl
	{
		private const string ConfigFormName = "telsaTo.ConfigForm";
		
		private string configDir = "";
		private string configFileName = "";

		private string snmpTrapHost = "127.0.0.1";
		private int snmpTrapPort = 162;
		private string snmpProtocolVersion = "v1";
		/// <summary>
		/// Anything other than exactly "v1", including an empty string from a missing setting,
		/// selects v2c.
		/// </summary>
		private int SnmpProtocolVersionInt
		{
			get { return (snmpProtocolVersion == "v1") ? 0 : 1; }
		}
		private string communityName = "public";
		private int gtc = 0;
		private int stc = 0;
		private string trapOid;
		private bool sendSms1;
		private bool sendSms2;
		private bool sendSms3;
		private string senderOid;
		private string dataOid;
		private string otherOid;
		private string otherText;

		/// <summary>
		/// Keys are looked up in upper case, unlike the mixed-case keys that GetConfigData writes.
		/// A missing key reads as "", so the port falls back to 162 and the trap codes fall back to
		/// 0.
		/// </summary>
		private void SetConfigData(Hashtable configData)
		{
			snmpTrapHost = GetString(configData["tbSnmpTrapHost".ToUpper()]);
			snmpTrapPort = String2Int(GetString(configData["tbSnmpTrapPort".ToUpper()]), 162);
			snmpProtocolVersion = GetString(configData["cbSnmpProtocolVersion".ToUpper()]);
			communityName = GetString(configData["tbCommunityName".ToUpper()]);
			gtc = String2Int(GetString(configData["tbGtc".ToUpper()]), 0);
			stc = String2Int(GetString(configData["tbStc".ToUpper()]), 0);
			trapOid = GetString(configData["tbTrapOid".ToUpper()]);
			sendSms1 = String2Bool(GetString(configData["chbSendSms1".ToUpper()]));
			sendSms2 = String2Bool(GetString(configData["chbSendSms2".ToUpper()]));
			sendSms3 = String2Bool(GetString(configData["chbSendSms3".ToUpper()]));
			senderOid = GetString(configData["tbSenderOid".ToUpper()]);
			dataOid = GetString(configData["tbDataOid".ToUpper()]);
			otherOid = GetString(configData["tbOtherOid".ToUpper()]);
			otherText = GetString(configData["tbOtherText".ToUpper()]);
		}

		/// <summary>
		/// Keys must match the form control names, because this table fills the settings form.
		/// </summary>
		private Hashtable GetConfigData()
		{
			Hashtable configData = new Hashtable();
			configData.Add("tbSnmpTrapHost", snmpTrapHost);
			configData.Add("tbSnmpTrapPort", snmpTrapPort.ToString(CultureInfo.InvariantCulture));
			configData.Add("cbSnmpProtocolVersion", snmpProtocolVersion);
			configData.Add("tbCommunityName", communityName);
			configData.Add("tbGtc", gtc.ToString(CultureInfo.InvariantCulture));
			configData.Add("tbStc", stc.ToString(CultureInfo.InvariantCulture));
			configData.Add("tbTrapOid", trapOid);
			configData.Add("chbSendSms1", Bool2String(sendSms1));
			configData.Add("chbSendSms2", Bool2String(sendSms2));
			configData.Add("chbSendSms3", Bool2String(sendSms3));
			configData.Add("tbSenderOid", senderOid);
			configData.Add("tbDataOid", dataOid);
			configData.Add("tbOtherOid", otherOid);
			configData.Add("tbOtherText", otherText);

			return configData;
		}
		
		
		/// <summary>
		/// Called first upon creation of the application.
		/// </summary>
		public override void OnInit()
		{
			configDir = SmsServer.GetConfigDir();
			// For example, a config dir of C:\cfg gives C:\cfg\smstosnmptrap.txt. When the file is
			// absent, the field defaults above stay in effect.
			configFileName = configDir + "" + Path.DirectorySeparatorChar + "smstosnmptrap.txt";
			FileInfo f = new FileInfo(configFileName);
			if (f.Exists)
			{
				Hashtable ht;
				SmsServer.LoadForm(ConfigFormName, configFileName, out ht);
				SetConfigData(ht);
			}
			RegisterMenuItems();
		}


		/// <summary>
		/// Called each time a configuration form is to be shown.
		/// If the method returns false, the tab is hidden which means less information for the user.
		/// If the method returns true, the tab is visible and the user gets full information.
		/// </summary>
		/// <param name="tabName">the name of the wanted tab</param>
		/// <returns>return true if the tab shall be visible</returns>
		public override bool OnGetConfigFormTabVisibility(string tabName)
		{
			// Unknown tab names are shown.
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


		/// <summary>
		/// Called each time the main window loads this application.
		/// It returns an OzApplicationDescription class containing description of the application.
		/// </summary>
		/// <returns>Description of the application</returns>
		public override OzApplicationDescription OnGetDescription()
		{
			return new OzApplicationDescription()
						{
							ServiceName = "SNMP agent - initiates SNMP trap if SMS is recieved",
							ServiceIcon80X56 = "snmpsms2trap.gif",
							ServiceDescription = "This is an SNMP agent. If it receives an SMS message, it can forward it as an SNMP trap event to an SNMP monitoring server.",
							ServiceDescriptionShort = "SMS to SNMP trap.",
							ServiceGroup = "SNMP network monitoring and SMS notifications",
							LicenceName = "SST",
						};
		}


		/// <summary>
		/// Adds the settings menuitem, so the settings form can be displayed.
		/// </summary>
		private void RegisterMenuItems()
		{
			SmsServer.RegisterMenuItem("SMS to SNMP Trap settings", true, true);
		}


		/// <summary>
		/// Called each time the user clicks the menu item.
		/// menuItemName is the name of the clicked menu item.
		/// If the method returns a Hashtable with the form content, the form is displayed.
		/// Otherwise an empty string is returned.
		/// </summary>
		/// <param name="menuItemName">the name of the clicked menu item</param>
		/// <returns>Hashtable with form content</returns>
		public override object OnMenuItemClick(string menuItemName)
		{
			switch (menuItemName)
			{
				case "SMS to SNMP Trap settings":
					// Display the setup form.
					return GetFormWithSettings();

			}

			// The empty string means no form is shown for an unknown menu item.
			return "";
		}


		/// <summary>
		/// Called each time the user submits a form.
		/// </summary>
		/// <param name="postData">the submitted form data</param>
		/// <param name="menuItemName">the name of the submitted form</param>
		/// <returns>Hashtable with form content, or an empty string</returns>
		public override object OnFormPost(Hashtable postData, string menuItemName)
		{
			switch (menuItemName)
			{
				case "SMS to SNMP Trap settings":
					// The posted values are saved before they are applied, so the file and the
					// running settings match after a successful post.
					SmsServer.SaveForm(ConfigFormName, configFileName, postData);
					SetConfigData(postData);
					return GetFormWithSettings();

			}

			return "";
		}


		/// <summary>
		/// Fetches the settings form, so the settings form can be displayed with the correct content set.
		/// </summary>
		/// <returns>Returns a Hashtable with updated form content.</returns>
		public Hashtable GetFormWithSettings()
		{
			Hashtable configData = GetConfigData();
			// The form name tells the server which form to render with this content.
			configData.Add("formName", ConfigFormName);
			return configData;
		}

		/// <summary>
		/// Called each time a message is received from the GSM interface.
		/// </summary>
		/// <param name="sms">OzApplicationSMS class containing the parameters of the message.</param>
		/// <returns>Returns true if the message has been processed. Otherwise return value will be flase.</returns>
		public override bool OnMessageReceived(OzApplicationSMS sms)
		{
			try
			{
				Log("Received message:: id: " + sms.MessageId + " | type: " + sms.MessageType + " | data: " + sms.MessageData + " | operator: " + sms.OperatorNames + " | received time: " + sms.ReceivedTime + " | received: " + sms.Receiver + " | sender: " + sms.Sender + " | sent time: " + sms.SentTime);
				// Only plain text messages are forwarded. Other types are logged and still
				// reported as processed.
				if (sms.MessageType.Equals("SMS:TEXT"))
				{
					SendTrapMessage(sms.Sender, sms.MessageData, SnmpProtocolVersionInt);
				}
			}
			catch (Exception e)
			{
				Log("Exception @ onMessageReceived(): " + e.Message);
				LogLow("StackTrace @ onMessageReceived(): " + e.StackTrace);
			}

			// Always true, even when forwarding failed, so the server treats every message as
			// handled.
			return true;
		}

		/// <summary>
		/// Builds the trap for the chosen version, then sends it as one UDP datagram. Any failure
		/// is logged and swallowed, so a message is never retried.
		/// </summary>
		private void SendTrapMessage(string sender, string message, int version)
		{
			try
			{
				// Version 0 selects the v1 Trap-PDU layout; any other value selects the v2c
				// layout.
				SnmpSequence snmpTrapMessage = (version == 0) ? 
					SendTrapMessageV1(sender, message) :
					SendTrapMessageV2(sender, message);
					

				Socket snmpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				snmpSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 5000);

				// Only the first IPv4 address that DNS returns for the host is used.
				IPHostEntry snmpDest = Dns.GetHostEntry(snmpTrapHost);
				IPEndPoint snmpEndp = new IPEndPoint(Array.Find(snmpDest.AddressList, a => a.AddressFamily == AddressFamily.InterNetwork), Convert.ToInt32(snmpTrapPort));

				snmpSocket.SendTo(snmpTrapMessage.GetBerEncoding(), snmpTrapMessage.GetBerEncoding().Length, SocketFlags.None, snmpEndp);

				LogLow(string.Format("Send: {0}", snmpTrapMessage));
			}
			catch (Exception e)
			{
				Log("Exception @ sendTrapMessage(): " + e.Message);
				LogLow("StackTrace @ sendTrapMessage(): " + e.StackTrace);
			}
		}

		/// <summary>
		/// Builds an SNMPv1 message: version 0, community, then a Trap-PDU (tag 0xA4). If a step
		/// throws, the partly built sequence is still returned and sent.
		/// </summary>
		private SnmpSequence SendTrapMessageV1(string sender, string message)
		{
			SnmpSequence snmpTrapMessage = new SnmpSequence();

			try
			{
				// 3.5
				SnmpSequence snmpTrapVarBind = new SnmpSequence();
				// 0
				SnmpInteger snmpVersion = new SnmpInteger(0);
				// 1
				SnmpOctetString snmpCommunityRW = new SnmpOctetString(communityName);
				// 2
				SnmpSequence snmpTrap = new SnmpSequence(0xA4);
				// 3.0
				SnmpTimeTicks snmpUptime = new SnmpTimeTicks(DateTime.Now.Hour * 100 + DateTime.Now.Minute);
				// 3.1
				SnmpInteger snmpGtc = new SnmpInteger(gtc);
				// 3.2
				SnmpInteger snmpStc = new SnmpInteger(stc);
				// 3.3 = trapOid
				SnmpOid snmpTrapOid = new SnmpOid(trapOid);
				// 3.4
				SnmpIpAddress snmpSenderIpAddress = new SnmpIpAddress(Array.Find(Dns.GetHostEntry(Dns.GetHostName()).AddressList, a => a.AddressFamily == AddressFamily.InterNetwork).ToString());

				snmpTrapMessage.AddSnmpObject(snmpVersion);
				snmpTrapMessage.AddSnmpObject(snmpCommunityRW);
				// The trap fields follow the v1 Trap-PDU order: enterprise OID, agent address,
				// generic trap, specific trap, time stamp, variable bindings. Reordering these
				// breaks decoding at the receiver.
				snmpTrapMessage.AddSnmpObject(snmpTrap);
				snmpTrap.AddSnmpObject(snmpTrapOid);
				snmpTrap.AddSnmpObject(snmpSenderIpAddress);
				snmpTrap.AddSnmpObject(snmpGtc);
				snmpTrap.AddSnmpObject(snmpStc);
				snmpTrap.AddSnmpObject(snmpUptime);
				snmpTrap.AddSnmpObject(snmpTrapVarBind);

				// 3.5.0 = sender
				if (sendSms1)
				{
					SnmpSequence snmpTrapVarBindSender = new SnmpSequence();
					snmpTrapVarBindSender.AddSnmpObject(new SnmpOid(senderOid));
					snmpTrapVarBindSender.AddSnmpObject(new SnmpOctetString(sender));
					snmpTrapVarBind.AddSnmpObject(snmpTrapVarBindSender);
				}
				// 3.5.1 = data
				if (sendSms2)
				{
					SnmpSequence snmpTrapVarBindData = new SnmpSequence();
					snmpTrapVarBindData.AddSnmpObject(new SnmpOid(dataOid));
					snmpTrapVarBindData.AddSnmpObject(new SnmpOctetString(message));
					snmpTrapVarBind.AddSnmpObject(snmpTrapVarBindData);
				}
                // 3.5.2 = other
				if (sendSms3)
				{
					SnmpSequence snmpTrapVarBindOther = new SnmpSequence();
					snmpTrapVarBindOther.AddSnmpObject(new SnmpOid(otherOid));
					snmpTrapVarBindOther.AddSnmpObject(new SnmpOctetString(otherText));
					snmpTrapVarBind.AddSnmpObject(snmpTrapVarBindOther);
				}
			}
			catch (Exception e)
			{
				Log("Exception @ sendTrapMessageV1(): " + e.Message);
				LogLow("StackTrace @ sendTrapMessageV1(): " + e.StackTrace);
			}

			return snmpTrapMessage;
		}

		/// <summary>
		/// Builds an SNMPv2c message: version 1, community, then an SNMPv2-Trap-PDU (tag 0xA7). If
		/// a step throws, the partly built sequence is still returned.
		/// </summary>
		private SnmpSequence SendTrapMessageV2(string sender, string message)
		{
			SnmpSequence snmpTrapMessage = new SnmpSequence();

			try
			{
				// 4.3
				SnmpSequence snmpTrapVarBind = new SnmpSequence();
				// 0
				SnmpInteger snmpVersion = new SnmpInteger(1);
				// 1
				SnmpOctetString snmpCommunityRW = new SnmpOctetString(communityName);
				// 2
				SnmpSequence snmpPdu = new SnmpSequence(0xA7);
				// 4.0
				SnmpInteger snmpRequestId = new SnmpInteger(DateTime.Now.Hour * 100 + DateTime.Now.Minute);
				// 4.3.0 = sysUpTime.0
				SnmpSequence snmpUptime = new SnmpSequence();
				snmpUptime.AddSnmpObject(new SnmpOid("1.3.6.1.2.1.1.3.0"));
				snmpUptime.AddSnmpObject(new SnmpTimeTicks(DateTime.Now.Hour * 100 + DateTime.Now.Minute));
				// 4.3.1 = snmpTrapOID.0, made from the enterprise and trap codes as RFC 3584 maps v1
				// traps: enterprise.0.stc for gtc 6, else the generic trap snmpTraps.(gtc + 1)
				SnmpSequence snmpTrapOid = new SnmpSequence();
				snmpTrapOid.AddSnmpObject(new SnmpOid("1.3.6.1.6.3.1.1.4.1.0"));
				snmpTrapOid.AddSnmpObject(new SnmpOid(gtc == 6 ? trapOid + ".0." + stc : "1.3.6.1.6.3.1.1.5." + (gtc + 1)));

				snmpTrapMessage.AddSnmpObject(snmpVersion);
				snmpTrapMessage.AddSnmpObject(snmpCommunityRW);
				snmpTrapMessage.AddSnmpObject(snmpPdu);
				// Request-id, error-status and error-index (zero in a trap), then the bindings,
				// which start with sysUpTime.0 and snmpTrapOID.0.
				snmpPdu.AddSnmpObject(snmpRequestId);
				snmpPdu.AddSnmpObject(new SnmpInteger(0));
				snmpPdu.AddSnmpObject(new SnmpInteger(0));
				snmpPdu.AddSnmpObject(snmpTrapVarBind);
				snmpTrapVarBind.AddSnmpObject(snmpUptime);
				snmpTrapVarBind.AddSnmpObject(snmpTrapOid);

				// 4.3.2 = sender
				if (sendSms1)
				{
					SnmpSequence snmpTrapVarBindSender = new SnmpSequence();
					snmpTrapVarBindSender.AddSnmpObject(new SnmpOid(senderOid));
					snmpTrapVarBindSender.AddSnmpObject(new SnmpOctetString(sender));
					snmpTrapVarBind.AddSnmpObject(snmpTrapVarBindSender);
				}
				// 4.3.3 = data
				if (sendSms2)
				{
					SnmpSequence snmpTrapVarBindData = new SnmpSequence();
					snmpTrapVarBindData.AddSnmpObject(new SnmpOid(dataOid));
					snmpTrapVarBindData.AddSnmpObject(new SnmpOctetString(message));
					snmpTrapVarBind.AddSnmpObject(snmpTrapVarBindData);
				}
                // 4.3.4 = other
				if (sendSms3)
				{
					SnmpSequence snmpTrapVarBindOther = new SnmpSequence();
					snmpTrapVarBindOther.AddSnmpObject(new SnmpOid(otherOid));
					snmpTrapVarBindOther.AddSnmpObject(new SnmpOctetString(otherText));
					snmpTrapVarBind.AddSnmpObject(snmpTrapVarBindOther);
				}
			}
			catch (Exception e)
			{
				Log("Exception @ sendTrapMessageV2(): " + e.Message);
				LogLow("StackTrace @ sendTrapMessageV2(): " + e.StackTrace);
			}
  
			return snmpTrapMessage;
		}

		/// <summary>
		/// This method is for summary logging.
		/// It shall be used only when high-level logging is enough.
		/// 
		/// For example, use it for logging low resolution statistics.
		/// 
		/// There is another log method with lower visibility.
		/// The log method shall be used if low-level logging
		/// needs to be done - for example, in debugging sessions.
		/// </summary>
		/// <param name="message"></param>
		private void Log(string message)
		{
			// Message-level logging is skipped entirely when the server disables it.
			if (SmsServer.CanLogMsgs)
			{
				SmsServer.Log(message);
			}
		}

		/// <summary>
		/// This method is for detailed, low-level logging.
		/// It shall be used only when detailed logging is needed.
		/// It shall not receive many messages.
		/// 
		/// For example, it should not be called when each 
		/// SMS message is processed.
		/// 
		/// There is another log method with higher visibility.
		/// The Log method shall be used to log regular information.
		/// </summary>
		/// <param name="message"></param>
		private void LogLow(string message)
		{
			// Stack traces and sent packets go through this method, so they appear only when
			// communication logging is enabled.
			if (SmsServer.CanLogComm)
			{
				SmsServer.Log(message);
			}
		}


		#region Static Utilities

		/// <summary>
		/// An empty, non-numeric or out-of-range string gives the default. For example, "abc" or
		/// "99999999999" yields def. Parsing uses the current culture.
		/// </summary>
		static private int String2Int(string s, int def)
		{
			try
			{
				return int.Parse(GetString(s));
			}
			catch 
			{
				return def;
			}
		}

		static private string Bool2String(bool b)
		{
			// The "on"/"off" pair round-trips with String2Bool.
			return (b) ? "on" : "off";
		}

		/// <summary>
		/// Only the exact value "on" counts as checked; anything else, including "", is false.
		/// </summary>
		static private bool String2Bool(string s)
		{
			return (s == "on");
		}

		/// <summary>
		/// Null becomes "", so the callers never see null. A non-string value makes the cast throw.
		/// </summary>
		static private string GetString(object o)
		{
			string s = (string)o;
			return (s == null) ? "" : s;
		}

		#endregion
	}
}
