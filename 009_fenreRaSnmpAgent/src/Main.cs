/*
 * Runs a UDP SNMP agent as a plugin application for the SmsServer host. OnInit loads saved
 * settings, registers a settings menu item and starts a listening thread. That thread receives
 * datagrams and passes each one to ParseMessage, then sends the returned bytes back to the sender.
 * ParseMessage walks the BER tree and answers two fixed OIDs through GetResponse, and echoes any
 * other request back with its PDU type changed. Posting the settings form saves the values,
 * applies them to snmpAgentPort and communityName, and restarts the thread. ozAgentSocket and
 * listeningThread are shared between the host's threads and the listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using ozApplicationAPI;
using System.IO;
using System.Runtime.CompilerServices;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace fenreRaSnmpAgent
{
	public class Main : OzApplicationEventsImpl
	{
		private string configDir = "";
		/// <summary>
		/// Set in OnInit and reused by OnFormPost when saving, so OnInit must run before any form
		/// post.
		/// </summary>
		private string configFileName = "";

		/// <summary>
		/// Used when no config file exists and restored whenever the stored port text fails to
		/// parse.
		/// </summary>
		private int snmpAgentPort = 161;
		private string communityName = "public";
		const string ConfigFormName = "fenreRaSnmpAgent.ConfigForm";

		/// <summary>
		/// Created inside the listening thread but closed from StopListening on the caller's
		/// thread, which unblocks the pending ReceiveFrom.
		/// </summary>
		Socket ozAgentSocket = null;
		System.Threading.Thread listeningThread = null;
		
		/// <summary>
		/// Reads upper-cased keys, so "tbCommunityName" is looked up as "TBCOMMUNITYNAME". A
		/// missing key yields null, which GetString turns into "", so the community becomes empty.
		/// A port of "abc" falls back to 161. "70000" parses, but IPEndPoint rejects it later in
		/// Listening, where the error is logged and the thread ends.
		/// </summary>
		void SetConfigData(Hashtable configData)
		{
			communityName	= GetString(configData["tbCommunityName".ToUpper()]);
            
            try {snmpAgentPort	= int.Parse(GetString(configData["tbSnmpAgentPort".ToUpper()]));}
            catch {snmpAgentPort = 161;}
		}
		
		/// <summary>
		/// Writes the mixed-case control names as keys. The port uses invariant culture, so 161 is
		/// always written as "161".
		/// </summary>
		Hashtable GetConfigData()
		{
			Hashtable hash = new Hashtable();
			
			hash.Add("tbCommunityName", communityName);
			hash.Add("tbSnmpAgentPort", snmpAgentPort.ToString(CultureInfo.InvariantCulture));
            
			return hash;
		}
		
		/// <summary>
		/// Settings are loaded before StartListening so that the thread binds the saved port.
		/// Without snmpagent.txt the defaults 161 and "public" stay in effect.
		/// </summary>
		public override void OnInit()
		{
			configDir 		= SmsServer.GetConfigDir();
			configFileName 	= configDir + Path.DirectorySeparatorChar + "snmpagent.txt";
			FileInfo ConfigFile = new FileInfo(configFileName);
			
			if(ConfigFile.Exists)
			{
                //Load configuration form from disk ...
                Hashtable postData;
                SmsServer.LoadForm(ConfigFormName, configFileName, out postData);
                
                //Update config data...
                SetConfigData(postData);
			}
			
			RegisterMenuItems();
			
            StartListening();
		}

		/// <summary>
		/// Hides the General and ServicePeriod tabs. Any other tab name, including unknown ones, is
		/// shown.
		/// </summary>
		public override bool OnGetConfigFormTabVisibility(string tabName)
		{
			switch (tabName)
			{
				case "General"		: return false;
				case "ServicePeriod": return false;
                case "Logging"      : return true;
                case "Advanced"     : return true;
			}
			
			return true;
		}
		
		public override OzApplicationDescription OnGetDescription()
		{
			OzApplicationDescription description = new OzApplicationDescription();
			
            description.ServiceName               = "SNMP agent - accepts SNMP query, and forwards it as SMS";
            description.ServiceIcon80X56           = "snmpquery2sms.gif";
            description.ServiceDescription         = "This is an SNMP agent. It can be queried by SNMP monitoring software using an SNMP get request. With an SNMP query, the SNMP monitoring software can send an SMS message.";
            description.ServiceDescriptionShort    = "SNMP agent, that sends an SMS if it is queried.";
            description.ServiceGroup               = "SNMP network monitoring and SMS notifications";
            description.LicenceName               = "SNA";
                
			return description;
		}
        
		void RegisterMenuItems()
		{
			SmsServer.RegisterMenuItem("SNMP Agent settings", true, true);
		}
		
		/// <summary>
		/// Only the settings item returns a form hash. Any other name gets an empty string.
		/// </summary>
		public override object OnMenuItemClick(string menuItemName)
		{
			switch (menuItemName)
			{
				case "SNMP Agent settings": return GetFormWithSettings();
			}
			
			return "";
		}
		
		public override object OnFormPost(Hashtable postData, String menuItemName)
		{
            // Saving comes before SetConfigData, and StartListening comes last, so the new port is
            // stored and then bound by a fresh thread.
            if(menuItemName == "SNMP Agent settings")
            {
            SmsServer.SaveForm(ConfigFormName, configFileName, postData);
            SetConfigData(postData);
            StartListening();
            return GetFormWithSettings();
            }
			
			return "";
		}
		
		/// <summary>
		/// Adds the form name under "formName" to the current settings, so the hash carries three
		/// entries.
		/// </summary>
		public Hashtable GetFormWithSettings()
		{
			Hashtable hash = GetConfigData();

			hash.Add("formName",  ConfigFormName);
			
			return hash;
		}
		
        /// <summary>
        /// The socket is closed before Abort so that a thread blocked in ReceiveFrom is released.
        /// Join waits at most 100 ms. Any exception is only logged, and "stopListening: Ok" is
        /// logged even when no thread was running.
        /// </summary>
        void StopListening()
        {
            try
            {
                if (listeningThread != null)
                {
                    ozAgentSocket.Close(100);
                    listeningThread.Abort();
                    listeningThread.Join(100);
                }
                Log("stopListening: Ok");
            }
            catch (Exception ex)
            {
                Log(String.Format("Exception @ stopListening(): {0}", ex.Message));
                LogLow(String.Format("StackTrace @ stopListening(): {0}", ex.StackTrace));
            }
        }
        
        public override void OnShutdown()
        {
            Log("Shutdown");
            StopListening();
        }

        /// <summary>
        /// Every start first stops the previous thread, so repeated posts rebind instead of opening
        /// a second socket.
        /// </summary>
        void StartListening()
        {
            try
            {
                StopListening();
                Log("startListening on port " + snmpAgentPort);
                listeningThread = new System.Threading.Thread(Listening);
                listeningThread.Start();
            }
            catch (Exception ex)
            {
                Log(String.Format("Exception @ startListening(): {0}", ex.Message));
                LogLow(String.Format("StackTrace @ startListening(): {0}", ex.StackTrace));
            }
        }
        
        /// <summary>
        /// Binds every IPv4 address on snmpAgentPort and loops until an exception escapes. The
        /// inner catch keeps the loop alive after one bad packet. The outer catch ends the thread
        /// when binding fails or when StopListening closes the socket.
        /// </summary>
        void Listening()
        {
            Log("listening");
            try
            {
                ozAgentSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                IPEndPoint ep = new IPEndPoint(IPAddress.Any, snmpAgentPort);
                ozAgentSocket.Bind(ep);
                while(true)
                {
                    // ReceiveFrom overwrites Sender with the datagram's real source, and the reply
                    // goes back to that endpoint.
                    IPEndPoint senderIPEndPoint = new IPEndPoint(IPAddress.Any, snmpAgentPort);
                    EndPoint Sender = (EndPoint)senderIPEndPoint;
                    Log("Waiting for data.");
                    // The 65535-byte buffer holds any UDP payload. The loop below copies exactly
                    // bytesReceived bytes so that the parser sees no trailing zeros.
                    byte[] buffer = new byte[65535];
                    int bytesReceived = ozAgentSocket.ReceiveFrom(buffer, ref Sender);
                    Log("Message received.");
                    byte[] processedBuffer = new byte[bytesReceived];
                    for (int i = 0; i < bytesReceived; i++)
                    {
                        processedBuffer[i] = buffer[i];
                    }


                    try
                    {
                        Log("Parsing.");
                        // When ParseMessage returns null, SendTo throws. The inner catch logs this
                        // and no reply is sent.
                        ozAgentSocket.SendTo(ParseMessage(processedBuffer), Sender);
                    }
                    catch (Exception ex)
                    {
                        Log(String.Format("Exception @ listening(): {0}", ex.Message));
                        LogLow(String.Format("StackTrace @ listening(): {0}", ex.StackTrace));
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
        /// Formats each byte as two upper-case hex digits plus a space, so {0x30, 0x1A} becomes "30
        /// 1A " with a trailing space.
        /// </summary>
        static string ToHex(IEnumerable<byte> pdata)
        {
            StringBuilder s = new StringBuilder();

            foreach (byte b in pdata)
            {
                s.Append(string.Format("{0:X2} ", b));
            }

            return s.ToString();
        }
        /// <summary>
        /// Walks the BER tree: the outer sequence holds the message, which holds version, community
        /// and PDU. The PDU holds request id, error status, error index and the varbind list. Only
        /// the OID of the first varbind is examined. Any cast or index failure is caught, and the
        /// method returns null.
        /// </summary>
        byte[] ParseMessage(byte[] pdata)
        {
            try
            {
                LogLow(string.Format("Received: {0}", ToHex(pdata)));

                OzSnmpLibrary.SnmpSequence full = new OzSnmpLibrary.SnmpSequence(pdata);
                OzSnmpLibrary.SnmpSequence message = (OzSnmpLibrary.SnmpSequence)full.GetSnmpObjectAt(0);
                OzSnmpLibrary.SnmpSequence request = (OzSnmpLibrary.SnmpSequence)message.GetSnmpObjectAt(2);
                OzSnmpLibrary.SnmpSequence binding = (OzSnmpLibrary.SnmpSequence)request.GetSnmpObjectAt(3);

                int version = (int)message.GetSnmpObjectAt(0).GetValue();
                string community = message.GetSnmpObjectAt(1).ToString();
                int requestId = (int)request.GetSnmpObjectAt(0).GetValue();
                int errorStatus = (int)request.GetSnmpObjectAt(1).GetValue();
                int errorIndex = (int)request.GetSnmpObjectAt(2).GetValue();
                string oidRequested = ((OzSnmpLibrary.SnmpSequence)binding.GetSnmpObjectAt(0)).GetSnmpObjectAt(0).ToString();

                LogLow(string.Format("Request: {0}", message));
                Log(string.Format("Incoming query: {0}", oidRequested));

                // string.Equals is ordinal and case-sensitive, so "Public" does not match
                // "public".
                if (community.Equals(communityName))
                {
                    switch (oidRequested)
                    {
                        // OIDs match only exactly, so "1.3.6.1.4.1.33355.0" goes to the default
                        // branch.
                        case "1.3.6.1.4.1.33355":
                            {
                                return GetResponse(message, "String");
                            }
                        case "1.3.6.1.4.1.33355.1":
                            {
                                return GetResponse(message, 11);
                            }
                        default:
                            {
                                Log("Unkown OID");
                                // 0xA2 is the SNMP GetResponse PDU tag. The request is re-encoded
                                // with only its type changed, so the sender gets its own varbinds
                                // back.
                                request.SetType(0xA2);
                                return message.GetBerEncoding();
                            }
                    }
                }
                else
                {
                    // A wrong community is answered the same way as an unknown OID, with the
                    // request echoed back as a GetResponse.
                    Log("Unkown OID");
                    request.SetType(0xA2);
                    return message.GetBerEncoding();
                }
            }
            catch (Exception ex)
            {
                Log(String.Format("Exception @ parseMessage(): {0}", ex.Message));
                LogLow(String.Format("StackTrace @ parseMessage(): {0}", ex.StackTrace));
            }

            return null;
        }

        /// <summary>
        /// Wraps the text in an SnmpOctetString for the general overload and returns null if that
        /// fails.
        /// </summary>
        byte[] GetResponse(OzSnmpLibrary.SnmpSequence full, string value)
        {
            try
            {
                return GetResponse(full, new OzSnmpLibrary.SnmpOctetString(value));
            }
            catch (Exception ex)
            {
                Log(String.Format("Exception @ sendResponse(string): {0}", ex.Message));
                LogLow(String.Format("StackTrace @ sendResponse(string): {0}", ex.StackTrace));
            }

            return null;
        }

        /// <summary>
        /// Wraps the number in an SnmpInteger, so the second OID answers with the integer 11.
        /// </summary>
        byte[] GetResponse(OzSnmpLibrary.SnmpSequence full, int value)
        {
            try
            {
                return GetResponse(full, new OzSnmpLibrary.SnmpInteger(value));
            }
            catch (Exception ex)
            {
                Log(String.Format("Exception @ sendResponse(int): {0}", ex.Message));
                LogLow(String.Format("StackTrace @ sendResponse(int): {0}", ex.StackTrace));
            }

            return null;
        }

        /// <summary>
        /// Builds a new reply instead of editing the request. Version, community and request id are
        /// copied, and error status and index are always 0. One varbind carries the requested OID
        /// and the given value. The varbind goes inside an extra sequence, outBF, which serves as
        /// the varbind list.
        /// </summary>
        byte[] GetResponse(OzSnmpLibrary.SnmpSequence full, OzSnmpLibrary.SnmpObject value)
        {
            try
            {
                OzSnmpLibrary.SnmpSequence request = (OzSnmpLibrary.SnmpSequence)full.GetSnmpObjectAt(2);
                OzSnmpLibrary.SnmpSequence binding = (OzSnmpLibrary.SnmpSequence)request.GetSnmpObjectAt(3);

                int msgVersion = (int)full.GetSnmpObjectAt(0).GetValue();
                string community = full.GetSnmpObjectAt(1).ToString();
                int requestId = (int)request.GetSnmpObjectAt(0).GetValue();
                int errorStatus = (int)request.GetSnmpObjectAt(1).GetValue();
                int errorIndex = (int)request.GetSnmpObjectAt(2).GetValue();
                string oidRequested = ((OzSnmpLibrary.SnmpSequence)binding.GetSnmpObjectAt(0)).GetSnmpObjectAt(0).ToString();

                OzSnmpLibrary.SnmpSequence reply = new OzSnmpLibrary.SnmpSequence();
                OzSnmpLibrary.SnmpSequence outRequest = new OzSnmpLibrary.SnmpSequence(0xA2);
                OzSnmpLibrary.SnmpSequence outBinding = new OzSnmpLibrary.SnmpSequence();
                OzSnmpLibrary.SnmpSequence outBF = new OzSnmpLibrary.SnmpSequence();
                

                reply.AddSnmpObject(new OzSnmpLibrary.SnmpInteger(msgVersion));
                reply.AddSnmpObject(new OzSnmpLibrary.SnmpOctetString(community));

                reply.AddSnmpObject(outRequest);
                outRequest.AddSnmpObject(new OzSnmpLibrary.SnmpInteger(requestId));
                outRequest.AddSnmpObject(new OzSnmpLibrary.SnmpInteger(0));
                outRequest.AddSnmpObject(new OzSnmpLibrary.SnmpInteger(0));

                outRequest.AddSnmpObject(outBF);
                outBF.AddSnmpObject(outBinding);

                outBinding.AddSnmpObject(new OzSnmpLibrary.SnmpOid(oidRequested));
                outBinding.AddSnmpObject(value);
                
                LogLow(string.Format("Response: {0}", reply));

                StringBuilder sb = new StringBuilder();
                // Logs the encoded reply in the same hex format as ToHex, followed by a newline.
                for(int i = 0; i < reply.GetBerEncoding().Length; i ++)
                {
                    sb.Append(string.Format("{0:X2} ", reply.GetBerEncoding()[i]));
                }
                LogLow(string.Format("X:{0}\n",sb));

                return reply.GetBerEncoding();
            }
            catch (Exception ex)
            {
                Log(String.Format("Exception @ parseMessage(): {0}", ex.Message));
                LogLow(String.Format("StackTrace @ parseMessage(): {0}", ex.StackTrace));
            }

            return null;
        }

        /// <summary>
        /// Does nothing unless CanLogMsgs is set. A message over 200 characters is logged in
        /// 200-character pieces and then logged whole as well. For 450 characters the pieces are
        /// 0–199, 200–399 and 400–449. For exactly 400 the last piece is an empty string.
        /// </summary>
        void Log(string message)
        {
            if (!SmsServer.CanLogMsgs) return;

            if (message.Length > 200 )
            {
                for (int i = 0; i < message.Length / 200; i++)
                {
                    SmsServer.Log(message.Substring(i * 200, 200));
                }

                SmsServer.Log(message.Substring(message.Length / 200 * 200, message.Length % 200));
            }

            SmsServer.Log( message);
        }

        /// <summary>
        /// Gated on CanLogComm instead of CanLogMsgs, and messages are never split, so packet dumps
        /// follow the communication log setting.
        /// </summary>
        void LogLow(string message)
        {
            if (SmsServer.CanLogComm)
            {
                SmsServer.Log(message);
            }
        }

        /// <summary>
        /// Maps null to "". A value that is not a string throws InvalidCastException.
        /// </summary>
        private static string GetString(object o)
        {
            string retVal = (string)o;
            return retVal ?? "";
        }
	}
}
