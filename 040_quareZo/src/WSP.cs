/*
 * Builds WSP request PDUs as strings whose chars each hold one byte, sends them through a WTP
 * instance, and reads the first byte of the reply to tell what came back. connect tries a Connect
 * PDU up to three times per call, acknowledges a Connect Reply, and on a Redirect swaps in a WTP
 * for the announced gateway and calls connect again. get, post and ack share sendPDU, which
 * succeeds only on a Reply PDU with status OK or Accepted. Failures go through MMSError.Report,
 * whose returned text comes back in errorMessage.
 */
using System;
using CyneTra;
using System.Text ;
using System.Collections ;

namespace quareZo
{
	public class WSP
	{
		public const char WSP_PDUTYPE_CONNECT = (char) 0x01;
		public const char WSP_PDUTYPE_CONNECT_REPLY = (char) 0x02;
		public const char WSP_PDUTYPE_CONNECT_REDIRECTY = (char) 0x03;
		public const char WSP_PDUTYPE_REPLY = (char) 0x04;
		public const char WSP_PDUTYPE_DISCONNECT = (char) 0x05;
		public const char WSP_PDUTYPE_PUSH = (char) 0x06;
		public const char WSP_PDUTYPE_CONFIRMED_PUSH = (char) 0x07;
		public const char WSP_PDUTYPE_SUSPENDED = (char) 0x08;
		public const char WSP_PDUTYPE_RESUME = (char) 0x09;
		public const char WSP_PDUTYPE_GET = (char) 0x40;
		public const char WSP_PDUTYPE_OPTIONS = (char) 0x41;
		public const char WSP_PDUTYPE_HEAD = (char) 0x42;
		public const char WSP_PDUTYPE_DELETE = (char) 0x43;
		public const char WSP_PDUTYPE_TRACE = (char) 0x44;
		public const char WSP_PDUTYPE_POST = (char) 0x60;
		public const char WSP_PDUTYPE_PUT = (char) 0x61;
		// Other PDU types are undefined
		public const char WSP_PDUTYPE_DATA_FRAGMENT = (char) 0x80;

		// WSP header fields used in connections

		// Client capability headers method-MO field
		public const char WSP_HEADER_USERAGENT = (char) 0x29;

		// WAP protocol version
		public const char WAP_PROTOCOL_VERSION_V1_0 = (char) 0x10;

		// Client capabilities header
		public const char WSP_ACCEPT_TYPE = (char)0x00;
		public const char WSP_ACCPET_CHARSET = (char)0x01;
		public const char WSP_ACCEPT_LANGUAGE = (char)0x03;
		public const char CHARSET_UTF8 = (char) 0x6A;
		public const char LANGUAGE_ENGLISH = (char) 0x19;

		// WSP reply status codes
		public const char WSP_STATUS_OK = (char) 0x20;
		/// <summary>
		/// Only WSP_STATUS_OK and WSP_STATUS_ACCEPTED make sendPDU return true; the other three
		/// each give their own 4308 text.
		/// </summary>
		public const char WSP_STATUS_ACCEPTED = (char) 0x22;
		public const char WSP_STATUS_MOVED_PERM = (char) 0x31;
		public const char WSP_STATUS_MOVED_TEMP = (char) 0x32;
		public const char WSP_STATUS_AUTHREQ = (char) 0x41;

		// Redirect flags
		public const int FLAG_PERMANENT_REDIRECT = 0x80;
		public const int FLAG_REUSE_SECURITY_SESSION = 0x40;
		
		private  WTP wtp;
		/// <summary>
		/// Set true only when a Connect Reply arrives and never cleared here, so a second connect
		/// on the same instance skips the loop, leaves the counter at 3 and returns true without
		/// sending.
		/// </summary>
		private	bool connected = false;
		/// <summary>
		/// Report logs the given error and returns the text that the methods hand back as
		/// errorMessage.
		/// </summary>
		private MMSError error;
		/// <summary>
		/// Sent as the User-Agent header (0x29 raised to 0xA9 by encode1) in Connect, GET and POST
		/// PDUs, but not in buildPDUAck.
		/// </summary>
		private string userAgent = "LG-CU500 Obigo/WAP2.0 Profile/MIDP-2.0 Configuration/CLDC-1.1 UP.Link/6.3.0.0.0";
		public onNewGatewayType onGatewayChanged;

		public WSP(OzLogger logger, string WAPGatewayIP, int WAPGatewayPort)
		{
			error = new MMSError(logger);
			wtp = new WTP(error.Logger, WAPGatewayIP, WAPGatewayPort);
			wspconst = new WSPConstants();
		}

		private WSPConstants wspconst;


		#region CONNECT
		/// <summary>
		/// An empty reply counts as a failed try and waits 2 seconds, so three empty replies take
		/// the counter from 3 to 0 with 6 seconds of sleeping and end with 4301. Any other first
		/// byte than Connect Reply or Redirect fails at once with 4302.
		/// </summary>
		public bool connect(out string errorMessage)
		{
			errorMessage = "";
			string pdu = buildPDUConnect();
			int connectRetriesRemaining = 3;
			string wspresp = "";
			while (!connected && connectRetriesRemaining > 0)
			{
				connectRetriesRemaining--;
				wtp.postData(pdu, out wspresp, out errorMessage);
				// Check for CONNECTREPLY or CONNECTREDIRECT, send ACK, try reconnect if needed
				if (wspresp.Length > 0)
				{
					char c = wspresp[0];
					switch (c)
					{
						case WSP_PDUTYPE_CONNECT_REPLY:
							connected = true;
							// Parsing only writes a log entry, and connected is already true, so a
							// malformed reply body does not stop the connection.
							parsePDUConnectReply(wspresp);
							// Send ack for connect reply
							return wtp.ack(out errorMessage);
						case WSP_PDUTYPE_CONNECT_REDIRECTY:
							parsePDURedirect(wspresp, out errorMessage);
							break;
						default:
							errorMessage = error.Report(4302, "PDU", CyneTraStrings.ToHexString(wspresp));
							return false;
					}
				}
				else
				{
					error.Report(4351);
					System.Threading.Thread.Sleep(2000);
				}
			}
			if (connectRetriesRemaining < 1)
			{
				errorMessage = error.Report(4301, "MSG", "Maximum number of WSP connect tries (3) exceeded.");
				return false;
			}
			return true;
		}
		#endregion
		#region GET
		public bool get(string URL, out string respData, out string errorMessage)
		{
			string pdu = buildPDUGet(URL);
			return sendPDU(pdu, out respData, out errorMessage);
		}
		#endregion
		#region POST	
		/// <summary>
		/// contentType is written as text, not as a code from MMSConstants.contentType, and
		/// postData follows the headers unchanged.
		/// </summary>
		public bool post(string URL, string contentType, string postData, out string respData, out string errorMessage)
		{
			string pdu = buildPDUPost(URL, contentType, postData);
			return sendPDU(pdu, out respData, out errorMessage);
		}
		#endregion

		#region ACK
		public bool ack(string URL, string transactionID, out string respData, out string errorMessage)
		{
			string pdu = buildPDUAck(URL, transactionID);
			return sendPDU(pdu, out respData, out errorMessage);
		}

		/// <summary>
		/// respData is set as soon as a Reply PDU parses, so it is filled even when the status
		/// makes the method return false. An empty reply gives 4306; a non-Reply first byte gives
		/// 4307 with a hex dump.
		/// </summary>
		private bool sendPDU(string pdu, out string respData, out string errorMessage)
		{
			string wspresp = "";
			respData = "";
			if (!wtp.postData(pdu, out wspresp, out errorMessage))
			{
				return false;
			}
			if (wspresp.Length > 0)
			{
				char c = wspresp[0];
				switch (c)
				{
					case WSP_PDUTYPE_REPLY:
						char wspStatus;
						if (!parsePDUPostReply(wspresp, out wspStatus, out respData, out errorMessage))
						{
							return false; 
						}
						bool returnValue = false;
						switch (wspStatus)
						{
							case WSP_STATUS_OK:
								errorMessage = "";
								returnValue = true;
								break;
							case WSP_STATUS_ACCEPTED:
								errorMessage = "";
								returnValue = true;
								break;
							case WSP_STATUS_AUTHREQ:
								errorMessage = error.Report(4308, "WSP Authorization requested.");
								returnValue = false;
								break;
							case WSP_STATUS_MOVED_PERM:
								errorMessage = error.Report(4308, "No response received. Requested content moved permanently.");
								returnValue = false;
								break;
							case WSP_STATUS_MOVED_TEMP:
								errorMessage = error.Report(4308, "No response received. Requested content moved temporarily.");
								returnValue = false;
								break;
							default:
								errorMessage = error.Report(4308, "MSG", "Invalid status code " + CyneTraStrings.ToHexString(wspStatus.ToString()));
								returnValue = false;
								break;
						}
						return returnValue;
					default:
						errorMessage = error.Report(4307, "MSG", CyneTraStrings.ToHexString(wspresp));
						return false;
				}
			}
			// Report the error
			errorMessage = error.Report(4306);
			return false;
		}
		#endregion

		#region PDU Building Functions
		/// <summary>
		/// The MMS headers form the POST body, each field name raised by encode1: 0x8C 0x83 for the
		/// notify-response type, 0x98 and the null-ended transaction ID, 0x8D 0x90 for version 1.0,
		/// 0x95 0x81 for status and 0x91 0x80 for report-allowed.
		/// </summary>
		private string buildPDUAck(string mmscurl, string transactionID)
		{
			StringBuilder headers = new StringBuilder();

			headers.Append(encode1(MMSConstants.FN_MESSAGE_TYPE));
			headers.Append(MMSConstants.MESSAGE_TYPE_M_NOTIFYRESP_IND);
			headers.Append(encode1(MMSConstants.FN_TRANSACTION_ID));
			headers.Append(transactionID + (char)0x00);
			headers.Append(encode1(MMSConstants.FN_MMS_VERSION));
			headers.Append(MMSConstants.MMS_VERSION_10);
			headers.Append(encode1(MMSConstants.FN_STATUS));
			headers.Append(MMSConstants.REPORT_REQUEST_OFF);
			headers.Append(encode1(MMSConstants.FN_X_Mms_Report_Allowed));
			headers.Append(encode1((char)0x00));

			StringBuilder tmp = new StringBuilder();

			tmp.Append(WSP_PDUTYPE_POST);
			// The URL length is written as a uintvar, before the fixed headers-length char 0x05.
			tmp.Append(MMSMessage.encodeUintVarNumber(mmscurl.Length));
			// This count covers exactly the five bytes appended after the URL, so adding or
			// removing one of them means changing it too.
			tmp.Append((char)(0x05));
			tmp.Append(mmscurl);
			// 0xBE is the mms-message code 0x3E from MMSConstants.contentType with the high bit
			// set, giving the Content-Type; 0x80 is WSP_ACCEPT_TYPE with the high bit set,
			// followed by the same 0xBE as its value.
			tmp.Append((char)(0xBE));
			tmp.Append((char)(0x80));
			tmp.Append((char)(0xBE));
			tmp.Append((char)(0xC7));
			tmp.Append((char)(0x80));
			tmp.Append(headers.ToString());
			return tmp.ToString();
		}

		/// <summary>
		/// GET PDU: type, URL length as a uintvar, the URL, then the headers. A GET carries no
		/// separate headers-length field.
		/// </summary>
		private string buildPDUGet(string URL)
		{
			// Prepare some headers
			string headers = 
				// Allow the client to accept and send MMS
				encode1(WSP_ACCEPT_TYPE) + "application/vnd.wap.mms-message" + (char) 0x00
				+ encode1(WSP_HEADER_USERAGENT) + userAgent + (char) 0x00;


			// WSP encoding for GET requests
			StringBuilder tmp = new StringBuilder();
			tmp.Append(WSP_PDUTYPE_GET); // Encoding="WSP_PDUTYPE_GET
			tmp.Append(MMSMessage.encodeUintVarNumber(URL.Length));
			tmp.Append(URL);
			// The headers are an Accept header (0x80) naming the MMS MIME type as null-ended text
			// and the User-Agent (0xA9) with its null-ended text; nothing follows them.
			tmp.Append(headers);

			return tmp.ToString();
		}

		/// <summary>
		/// Both lengths are single chars holding the raw count, so a 20-char URL is written as
		/// 0x14. headersLen counts the null-ended content type, the Accept pair 0x80 0xBE and the
		/// User-Agent header with its null.
		/// </summary>
		private string buildPDUPost(string URL, string contentType, string postData)
		{
			// Prepare some headers
			string headers = contentType + (char) 0x00 + 
				encode1(WSP_ACCEPT_TYPE) + (char) 0xBE +
				encode1(WSP_HEADER_USERAGENT) + userAgent + (char) 0x00;
			int URLLen = URL.Length;
			int headersLen = headers.Length;

			// WSP encoding for POST requests
			StringBuilder tmp = new StringBuilder();
			tmp.Append(WSP_PDUTYPE_POST); // Encoding="WSP_PDUTYPE_POST
			tmp.Append((char)(URLLen));
			tmp.Append((char)(headersLen));
			tmp.Append(URL);
			tmp.Append(headers) ;
			tmp.Append(postData);

			return tmp.ToString();
		}
		
		/// <summary>
		/// After the version byte come the capabilities and headers lengths as single chars, then
		/// both blocks. Capabilities hold two entries, each a length char of 4 and an identifier
		/// byte, 0x80 then 0x81, followed by the same encoded transaction value.
		/// </summary>
		private string buildPDUConnect()
		{
			int WSP_TRANSACTION_ID = 340000;
			string tid = CyneTraStrings.LittleEndianEncode(WSP_TRANSACTION_ID);
			string capabilities = "\u0004\u0080" + tid + "\u0004\u0081" + tid;
			string headers = encode1(WSP_HEADER_USERAGENT) + userAgent + (char)0x00 +
				"Encoding-Version"+(char)0x00 + "1.3" + (char)0x00;

			StringBuilder tmp = new StringBuilder();
			tmp.Append(WSP_PDUTYPE_CONNECT); // Encoding="WSP_PDUTYPE_CONNECT
			tmp.Append((char)WAP_PROTOCOL_VERSION_V1_0);
			tmp.Append((char)(capabilities.Length));
			tmp.Append((char)(headers.Length));
			tmp.Append(capabilities+headers);

			return tmp.ToString();
		}
		#endregion
		#region PDU Parsing Functions

		/// <summary>
		/// Takes the PDU type, session ID, capabilities length and headers length off the front of
		/// reply in that order, then the capabilities block, and logs the rest as headers. Its only
		/// effect is logging; any exception is caught and reported as 4352.
		/// </summary>
		public void parsePDUConnectReply(string wspresp)
		{
			try
			{
				string reply = wspresp;
				CyneTraStrings.Splitchar(ref reply);
				uint sessionid = CyneTraStrings.SplitUIntVal(ref reply);

				uint capabilitiesLength = CyneTraStrings.SplitUIntVal(ref reply);
				uint headersLength = CyneTraStrings.SplitUIntVal(ref reply);
				string capabilities = CyneTraStrings.Splitnum((int)capabilitiesLength, ref reply);
				string headers = reply.Replace('\0',' ') ;
				error.Report(4381, "MSG", "MMS Transfer : S-Connect.res: Session ID=" + sessionid + "; Capabilities length=" + capabilitiesLength + ";Headers length="+ headersLength +";capabilites=" + capabilities + ";headers=" + headers + ";");
			}
			catch
			{
				error.Report(4352, "PDU", CyneTraStrings.ToHexString(wspresp) );
			}
		}

		/// <summary>
		/// The Split calls shorten the local pdu reference from the front, while redirectPDU keeps
		/// the full reply for the error dump. The port stays 9201 unless
		/// FLAG_REUSE_SECURITY_SESSION is set; a reply too short for these reads is reported as
		/// 4305, leaving wtp unchanged.
		/// </summary>
		public bool parsePDURedirect(string pdu, out string errorMessage)
		{
			errorMessage = "";
			string redirectPDU = pdu;
			string newGateway;
			int port;
			try
			{
			// PDU-type
			CyneTraStrings.Splitchar(ref pdu);
			CyneTraStrings.Splitchar(ref pdu);
			bool permanentFlag = false;
			bool secureCertificates = false;
			char flags = CyneTraStrings.Splitchar(ref pdu);

			// PermanentRedirectFlag - if the L-Connect Reply PDU is received having this bit set, the Initiator MUST use the new Gateway Address value when forming any subsequent requests to the same service.
			if ((flags & FLAG_PERMANENT_REDIRECT) > 0)
				permanentFlag = true;
			// Reuse security session
			if ((flags & FLAG_REUSE_SECURITY_SESSION) > 0)
				secureCertificates = true;

			if (permanentFlag)
				CyneTraStrings.Splitchar(ref pdu);

			port = 9201;
			if (secureCertificates)
				port = CyneTraStrings.SplitUint16(ref pdu);
				
			// Each of the next four chars is written as its decimal value and joined with dots, so
			// a char of value 200 becomes the text 200.
			newGateway = ((int)pdu[0]).ToString()+"."+((int)pdu[1]).ToString()+"."+((int)pdu[2]).ToString()+"."+((int)pdu[3]).ToString();

			// Notify that the gateway was changed
			if( onGatewayChanged != null )
				onGatewayChanged( newGateway );
			}
			catch (Exception ex)
			{
				errorMessage = error.Report(4305, "PDU", CyneTraStrings.ToHexString(redirectPDU), "MSG", ex.Message);
				return false;
			}

			// conclude what to do next
			wtp = new WTP( error.Logger, newGateway, port );
			// connect again

			return connect( out errorMessage );
		}

		/// <summary>
		/// Text over 1025 chars becomes its first 1023 chars plus "...", so 2000 chars log as 1026;
		/// text up to 1025 chars is returned as is.
		/// </summary>
		private string niceString(string ts)
		{
			if( ts.Length > 1025 )
				return ts.Substring(0, 1023) + "...";
			return ts;
		}

		/// <summary>
		/// Expects the type at index 0, the status at 1 and a one-char headers length at 2; with a
		/// length of 5 the headers sit at 3 to 7 and the content starts at 8. statusCode is set
		/// before the lookup, so an unknown status still reaches the caller's switch; an index or
		/// range error gives status 0xFF and 4307.
		/// </summary>
		private bool parsePDUPostReply(string respPdu, out char statusCode, out string responseData, out string errorMessage)
		{
			try
			{
			statusCode = respPdu[1];
			string status = (string) wspconst.WSPStatus[statusCode];
			error.Report(4381, "MSG", "REPLY received - " + status);
			char headersLength = respPdu[2];
			error.Report(4381, "MSG", "Header: " + respPdu.Substring(2, (int)headersLength) );
			error.Report(4381, "MSG", "Header (HEX): " + CyneTraStrings.ToHexString(respPdu.Substring(2, (int)headersLength)));
			string content = respPdu.Substring(headersLength+3, respPdu.Length - (headersLength + 3));
			error.Report(4381, "MSG", "Content: " + niceString(content));
			responseData = content;
			errorMessage = "";
			return true;
			}
			catch( Exception ex )
			{
				statusCode = (char) 0xFF;
				responseData = "";
				errorMessage = error.Report(4307, "MSG", ex.Message);
				return false;
			}
		}
		#endregion



		#region Settings

		/// <summary>
		/// Each key of mmscList is passed through WDP.decodeName with 12 and the fixed message
		/// text, trimmed, and stored with its value in myNiceSettings and in operatorNames; the
		/// final sort leaves operatorNames in order whatever the order of mmscList.
		/// </summary>
		public static void processSettings(quareZoSettings mySettings)
		{
			string message = "Your IP address has been reported to ozeki.";
			string sender = "";
			foreach (DictionaryEntry kvp in mySettings.mmscList)
			{
				sender = (string)kvp.Key;
				sender = quareZo.WDP.decodeName(12, message, sender).Trim();
				mySettings.myNiceSettings.Add(sender, kvp.Value);
				mySettings.operatorNames.Add(sender);
			}
			mySettings.operatorNames.Sort();
		}
		#endregion
		#region Helpers
		public string encode1( char bytec )
		{
			// Simple, but ...
			return encode1( bytec.ToString() );
		}

		/// <summary>
		/// Inputs must be below 0x80 to stay within one byte, since 0x90 would become 0x110; an
		/// empty string gives an empty string.
		/// </summary>
		public string encode1( string bytes )
		{
			string retVal = "";
			for( int i = 0; i < bytes.Length; i++ )
				retVal += (char)( bytes[i] + (int)0x80 );
			return retVal;
		}
		#endregion
	}
}
