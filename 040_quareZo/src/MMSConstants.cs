/*
 * Defines the byte codes of the MMS encapsulation and the WSP well-known content types, each held
 * as a char whose value is one byte, plus matching int and string constants. Field names are
 * stored as plain 7-bit numbers, and WSP.encode1 sets the high bit before they are written, so
 * FN_MESSAGE_TYPE 0x0C goes out as 0x8C. Value codes such as MESSAGE_TYPE_M_NOTIFYRESP_IND are
 * already 0x80 or above and are appended as they stand. The static constructor fills the three
 * Hashtables once, on first use of a static field; const fields are compiled into callers and do
 * not run it.
 */
using System;
using System.Collections ;
namespace quareZo
{
	/// <summary>
	/// Being static, its Hashtables are shared by every caller in the process; they are public and
	/// writable, so a change made by one caller is seen by all.
	/// </summary>
	public static class MMSConstants
	{
		/// <summary>
		/// Read with the high bit cleared, 0x10 holds major version 1 in the upper nibble and minor
		/// 0 in the lower; buildPDUAck writes it after FN_MMS_VERSION.
		/// </summary>
		public const char		MMS_VERSION_10				= (char)0x90;

		// PDU header FIELD NAME code values
		public const char		FN_BCC						= (char)0x01;
		/// <summary>
		/// The field name codes run from 0x01 to 0x3F with no gaps and no repeats, so each fits in
		/// seven bits and encode1 can add 0x80 without leaving a single byte.
		/// </summary>
		public const char		FN_CC						= (char)0x02;
		public const char		FN_X_MMS_CONTENT_LOCATION	= (char)0x03;
		public const char		FN_CONTENT_TYPE				= (char)0x04;
		public const char		FN_DATE						= (char)0x05;
		public const char		FN_DELIVERY_REPORT			= (char)0x06;
		public const char		FN_DELIVERY_TIME			= (char)0x07;
		public const char		FN_EXPIRY					= (char)0x08;
		public const char		FN_FROM						= (char)0x09;
		public const char		FN_MESSAGE_CLASS			= (char)0x0A;
		public const char		FN_MESSAGE_ID				= (char)0x0B;
		/// <summary>
		/// buildPDUAck writes this first, as 0x8C, followed by a MESSAGE_TYPE_ value.
		/// </summary>
		public const char		FN_MESSAGE_TYPE				= (char)0x0C;
		public const char		FN_MMS_VERSION				= (char)0x0D;
		public const char		FN_X_Mms_Message_Size		= (char)0x0E;
		public const char		FN_PRIORITY					= (char)0x0F;
		public const char		FN_READ_REPLY				= (char)0x10;
		/// <summary>
		/// buildPDUAck sends this as 0x91 with encode1((char)0x00), which is 0x80, as its value.
		/// </summary>
		public const char		FN_X_Mms_Report_Allowed		= (char)0x11;
		/// <summary>
		/// Its values are the RESPONSE_STATUS_ codes further down.
		/// </summary>
		public const char		FN_X_Mms_Response_Status	= (char)0x12;
		public const char		FN_X_Mms_Response_Text		= (char)0x13;
		public const char		FN_SENDER_VISIBILITY		= (char)0x14;
		/// <summary>
		/// buildPDUAck follows this with REPORT_REQUEST_OFF, 0x81.
		/// </summary>
		public const char		FN_STATUS					= (char)0x15;
		public const char		FN_SUBJECT					= (char)0x16;
		public const char		FN_TO						= (char)0x17;
		/// <summary>
		/// In buildPDUAck its value is the transaction ID as text ended by a 0x00 char.
		/// </summary>
		public const char		FN_TRANSACTION_ID			= (char)0x18;
		/// <summary>
		/// Names for this field's values are held in X_Mms_Retrieve_Status_field_values, keyed by
		/// hex text.
		/// </summary>
		public const char		FN_X_Mms_Retrieve_Status	= (char)0x19;
		public const char		FN_X_Mms_Retrieve_Text		= (char)0x1A;
		public const char		FN_X_Mms_Read_Status		= (char)0x1B;
		public const char 		FN_X_Mms_Reply_Charging		= (char)0x1C;
		public const char		FN_X_Mms_Reply_Charging_Deadline	= (char)0x1D;
		public const char		FN_X_Mms_Reply_Charging_ID	= (char)0x1E;
		public const char		FN_X_Mms_Reply_Charging_Size	= (char)0x1F;
		public const char		FN_X_Mms_Previously_Sent_By	= (char)0x20;
		public const char		FN_X_Mms_Previously_Sent_Date	= (char)0x21;
		public const char		FN_X_Mms_Store				= (char)0x22;
		public const char		FN_X_Mms_MM_State			= (char)0x23;
		public const char		FN_X_Mms_MM_Flags			= (char)0x24;
		public const char		FN_X_Mms_Store_Status		= (char)0x25;
		public const char		FN_X_Mms_Store_Status_Text	= (char)0x26;
		public const char		FN_X_Mms_Stored				= (char)0x27;
		public const char		FN_X_Mms_Attributes			= (char)0x28;
		public const char		FN_X_Mms_Totals				= (char)0x29;
		public const char		FN_X_Mms_Mbox_Totals		= (char)0x2A;
		public const char		FN_X_Mms_Quotas				= (char)0x2B;
		public const char		FN_X_Mms_Mbox_Quotas		= (char)0x2C;
		public const char		FN_X_Mms_Message_Count		= (char)0x2D;
		public const char		FN_Content					= (char)0x2E;
		public const char		FN_X_Mms_Start				= (char)0x2F;
		public const char		FN_Additional_headers		= (char)0x30;
		public const char		FN_X_Mms_Distribution_Indicator	= (char)0x31;
		public const char		FN_X_Mms_Element_Descriptor	= (char)0x32;
		public const char		FN_X_Mms_Limit				= (char)0x33;			
		public const char		FN_mmsX_Mms_Recommended_Retrieval_Mode	= (char)0x34;
		public const char		FN_mmsX_Mms_Recommended_Retrieval_Mode_Text	= (char)0x35;
		public const char		FN_mmsX_Mms_Status_Text		= (char)0x36;
		public const char		FN_mmsX_Mms_Applic_ID		= (char)0x37;
		public const char		FN_mmsX_Mms_Reply_Applic_ID	= (char)0x38;
		public const char		FN_mmsX_Mms_Aux_Applic_Info	= (char)0x39;
		public const char		FN_mmsX_Mms_Content_Class	= (char)0x3A;
		public const char		FN_mmsX_Mms_DRM_Content		= (char)0x3B;
		public const char		FN_mmsX_Mms_Adaptation_Allowed	= (char)0x3C;
		public const char		FN_mmsX_Mms_Replace_ID		= (char)0x3D;
		public const char		FN_mmsX_Mms_Cancel_ID		= (char)0x3E;
		public const char		FN_mmsX_Mms_Cancel_Status	= (char)0x3F;

		/// <summary>
		/// Keyed by the status byte written as two uppercase hex digits, not by a char, so looking
		/// up (char)0xC0 or "c0" finds no entry and the Hashtable indexer returns null.
		/// </summary>
		public static Hashtable X_Mms_Retrieve_Status_field_values = new Hashtable();

		// Address Type codes
		public const char		ADDRESS_TYPE_UNKNOWN		= (char)0x00;
		public const char		ADDRESS_TYPE_PLMN			= (char)0x01; // Telephone nunmer
		/// <summary>
		/// ADDRESS_TYPE_ codes use the same numbers, 0 to 4, as the int MMS_ADDRTYPE_ constants
		/// further down, so a value can be cast between the two sets.
		/// </summary>
		public const char		ADDRESS_TYPE_IPV4			= (char)0x02;
		public const char		ADDRESS_TYPE_IPV6			= (char)0x03;
		public const char		ADDRESS_TYPE_EMAIL			= (char)0x04;


		// MESSAGE_TYPE code values
		public const char		MESSAGE_TYPE_M_SEND_REQ					= (char)0x80;
		public const char		MESSAGE_TYPE_M_SEND_CONF				= (char)0x81;
		public const char		MESSAGE_TYPE_M_NOTIFICATION_IND			= (char)0x82;
		/// <summary>
		/// Message types start at 0x80; this one, 0x83, is the value buildPDUAck sends after
		/// FN_MESSAGE_TYPE.
		/// </summary>
		public const char		MESSAGE_TYPE_M_NOTIFYRESP_IND			= (char)0x83;
		public const char		MESSAGE_TYPE_M_RETRIEVE_CONF			= (char)0x84;
		public const char		MESSAGE_TYPE_M_ACKNOWLEDGE_IND			= (char)0x85;
		public const char		MESSAGE_TYPE_M_DELIVERY_IND				= (char)0x86;

		// X_Mms_Response_Status and X_Mms_Retrieve_Status code values
		public const char		RESPONSE_STATUS_ERROR_CONTENT_NOT_ACCEPTED	= (char)0x87;
		/// <summary>
		/// Listed out of numeric order: RESPONSE_STATUS_OK is 0x80 and the error codes fill 0x81 to
		/// 0x88, each value used once.
		/// </summary>
		public const char		RESPONSE_STATUS_ERROR_MESSAGE_FORMAT_CORRUPT	= (char)0x83;
		public const char		RESPONSE_STATUS_ERROR_MESSAGE_NOT_FOUND			= (char)0x85;
		public const char		RESPONSE_STATUS_ERROR_NETWORK_PROBLEM			= (char)0x86;
		public const char		RESPONSE_STATUS_ERROR_SENDING_ADDRESS_UNSPECIFIED	= (char)0x84;
		public const char		RESPONSE_STATUS_ERROR_SERVICE_DENIED			= (char)0x82;
		public const char		RESPONSE_STATUS_ERROR_UNSPECIFIED				= (char)0x81;
		public const char		RESPONSE_STATUS_ERROR_UNSUPPORTED_MESSAGE		= (char)0x88;
		public const char		RESPONSE_STATUS_OK								= (char)0x80;

		// STATUS code values
		public const char		MESSAGE_STATUS_EXPIRED		= (char)0x80;
		/// <summary>
		/// These share numbers with other groups, e.g. 0x81 is both MESSAGE_STATUS_RETRIEVED and
		/// REPORT_REQUEST_OFF, so a value byte only has meaning together with the field name
		/// written before it.
		/// </summary>
		public const char		MESSAGE_STATUS_RETRIEVED	= (char)0x81;
		public const char		MESSAGE_STATUS_REJECTED		= (char)0x82;
		public const char		MESSAGE_STATUS_DEFERRED		= (char)0x83;
		public const char		MESSAGE_STATUS_UNRECOGNISED = (char)0x84;

		// SENDER_VISIBILITY code values
		public const char		SENDER_VISIBILITY_SHOW		= (char)0x81;
		/// <summary>
		/// Here 0x80 means hide, while for REPORT_REQUEST_ON 0x80 means on; each field's own
		/// constants must be used rather than a shared on/off pair.
		/// </summary>
		public const char		SENDER_VISIBILITY_HIDE		= (char)0x80;

		// DELIVERY_REPORT and READ_REPLY code values
		public const char		REPORT_REQUEST_ON			= (char)0x80;
		/// <summary>
		/// Both values are non-zero, 0x80 for yes and 0x81 for no, so a flag read from a PDU must
		/// be compared with these constants, not tested for zero.
		/// </summary>
		public const char		REPORT_REQUEST_OFF			= (char)0x81;

		// MESSAGE_CLASS code values
		public const char		MESSAGE_CLASS_PERSONAL		= (char)0x80;
		public const char		MESSAGE_CLASS_ADVERTISEMENT	= (char)0x81;
		public const char		MESSAGE_CLASS_INFORMATIONAL	= (char)0x82;
		public const char		MESSAGE_CLASS_AUTO			= (char)0x83;

		// PRIORITY code values
		public const char		PRIORITY_LOW				= (char)0x80;
		public const char		PRIORITY_NORMAL				= (char)0x81;
		public const char		PRIORITY_HIGH				= (char)0x82;

		// HEADER FIELD NAME code values
		public const char		HFN_CONTENT_LOCATION		= (char)0x0E;
		/// <summary>
		/// Part header names are a separate code set from the FN_ PDU header names, so 0x0E here is
		/// Content-Location although FN_X_Mms_Message_Size has the same number.
		/// </summary>
		public const char		HFN_CONTENT_ID				= (char)0x40;

		// CONTENT_TYPE values
		public static Hashtable contentType = new Hashtable();
		/// <summary>
		/// contentType maps a MIME type string to its well-known code as a one- or two-char string,
		/// and contentTypeRev maps that code string back. Both use the default Hashtable string
		/// comparison, which is case-sensitive, so "Image/GIF" finds no code.
		/// </summary>
		public static Hashtable contentTypeRev = new Hashtable();

		// WELL KNOWN PARAMETER ASSIGNMENTS
		public const char		WKPA_TYPE					= (char)0x09;
		/// <summary>
		/// Parameter codes within a Content-Type value, numbered apart from the FN_ names, so
		/// WKPA_TYPE sharing 0x09 with FN_FROM is no clash.
		/// </summary>
		public const char		WKPA_START					= (char)0x0A;

		// MIME content types
		public const string		CT_TEXT_HTML				= "text/html";
		/// <summary>
		/// These strings are also keys in contentType: text/html maps to 0x02 and text/plain to
		/// 0x03.
		/// </summary>
		public const string		CT_TEXT_PLAIN				= "text/plain";
		public const string		CT_TEXT_WML					= "text/vnd.wap.wml";

		public const string		CT_IMAGE_GIF				= "image/gif";
		public const string		CT_IMAGE_JPEG				= "image/jpeg";
		public const string		CT_IMAGE_TIFF				= "image/tiff";
		public const string		CT_IMAGE_PNG				= "image/png";
		public const string		CT_IMAGE_WBMP				= "image/vnd.wap.wbmp";

		/// <summary>
		/// In contentType the mixed type maps to 0x23 and the related type to 0x33.
		/// </summary>
		public const string		CT_APPLICATION_MULTIPART_MIXED	= "application/vnd.wap.multipart.mixed";
		public const string		CT_APPLICATION_MULTIPART_RELATED = "application/vnd.wap.multipart.related";
		/// <summary>
		/// application/smil is not a key in contentType, so looking up its code returns null.
		/// </summary>
		public const string		CT_APPLICATION_SMIL				= "application/smil";

		// QuareZoAccounts addresstype
		public const int MMS_ADDRTYPE_UNKNOWN = 0;
		public const int MMS_ADDRTYPE_PLMN = 1;
		public const int MMS_ADDRTYPE_IP4 = 2;
		public const int MMS_ADDRTYPE_IP6 = 3;
		public const int MMS_ADDRTYPE_EMAIL = 4;

		/// <summary>
		/// Runs once, before the first access to any static field. Hashtable.Add throws on a key
		/// already present, so a repeated MIME type or code string here makes the constructor fail,
		/// and every later use of the class then throws TypeInitializationException.
		/// </summary>
		static MMSConstants()
		{
			// 0x80 is the success value; keys from C0 carry transient errors and keys from E0
			// permanent ones, as their texts state.
			X_Mms_Retrieve_Status_field_values.Add("80", "Ok");
			X_Mms_Retrieve_Status_field_values.Add("C0", "Error-transient-failure");
			X_Mms_Retrieve_Status_field_values.Add("C1", "Error-transient-message-not-found");
			X_Mms_Retrieve_Status_field_values.Add("C2", "Error-transient-network-problem");
			X_Mms_Retrieve_Status_field_values.Add("E0", "Error-permanent-failure");
			X_Mms_Retrieve_Status_field_values.Add("E1", "Error-permanent-service-denied");
			X_Mms_Retrieve_Status_field_values.Add("E2", "Error-permanent-message-not-found");
			X_Mms_Retrieve_Status_field_values.Add("E3", "Error-permanent-content-unsupported");

			contentType.Add("*/*",								"\u0000");
			contentType.Add("text/*",							"\u0001");
			contentType.Add(CT_TEXT_HTML,						"\u0002");
			contentType.Add(CT_TEXT_PLAIN,						"\u0003");
			contentType.Add("text/x-hdml",						"\u0004");
			contentType.Add("text/x-ttml",						"\u0005");
			contentType.Add("text/x-vCalendar",					"\u0006");
			contentType.Add("text/x-vCard",						"\u0007");
			contentType.Add(CT_TEXT_WML,						"\u0008");
			contentType.Add("text/vnd.wap.wmlscript",			"\u0009");
			contentType.Add("text/vnd.wap.wta-event",			"\u000A");
			contentType.Add("multipart/*",						"\u000B");
			contentType.Add("multipart/mixed",					"\u000C");
			contentType.Add("multipart/form-data",				"\u000D");
			contentType.Add("multipart/byterantes",				"\u000E");
			contentType.Add("multipart/alternative",			"\u000F");
			contentType.Add("application/*",					"\u0010");
			contentType.Add("application/java-vm",				"\u0011");
			contentType.Add("application/x-www-form-urlencoded","\u0012");
			contentType.Add("application/x-hdmlc",				"\u0013");
			contentType.Add("application/vnd.wap.wmlc",			"\u0014");
			contentType.Add("application/vnd.wap.wmlscriptc",	"\u0015");
			contentType.Add("application/vnd.wap.wta-eventc",	"\u0016");
			contentType.Add("application/vnd.wap.uaprof",		"\u0017");
			contentType.Add("application/vnd.wap.wtls-ca-certificate",	"\u0018");
			contentType.Add("application/vnd.wap.wtls-user-certificate",	"\u0019");
			contentType.Add("application/x-x509-ca-cert",		"\u001A");
			contentType.Add("application/x-x509-user-cert",		"\u001B");
			contentType.Add("image/*",							"\u001C");
			contentType.Add(CT_IMAGE_GIF,						"\u001D");
			contentType.Add(CT_IMAGE_JPEG,						"\u001E");
			contentType.Add(CT_IMAGE_TIFF,						"\u001F");
			contentType.Add(CT_IMAGE_PNG,						"\u0020");
			contentType.Add(CT_IMAGE_WBMP,						"\u0021");
			contentType.Add("application/vnd.wap.multipart.*", "\u0022");
			contentType.Add(CT_APPLICATION_MULTIPART_MIXED,		"\u0023");
			contentType.Add("application/vnd.wap.multipart.form-data",	"\u0024");
			contentType.Add("application/vnd.wap.multipart.byteranges",	"\u0025");
			contentType.Add("application/vnd.wap.multipart.alternative","\u0026");
			contentType.Add("application/xml",					"\u0027");
			contentType.Add("text/xml",							"\u0028");
			contentType.Add("application/vnd.wap.wbxml",		"\u0029");
			contentType.Add("application/x-x968-cross-cert",	"\u002A");
			contentType.Add("application/x-x968-ca-cert",		"\u002B");
			contentType.Add("application/x-x968-user-cert",	"\u002C");
			contentType.Add("text/vnd.wap.si",					"\u002D");
			contentType.Add("application/vnd.wap.sic",			"\u002E");
			contentType.Add("text/vnd.wap.sl",					"\u002F");
			contentType.Add("application/vnd.wap.slc",			"\u0030");
			contentType.Add("text/vnd.wap.co",					"\u0031");
			contentType.Add("application/vnd.wap.coc",			"\u0032");
			contentType.Add(CT_APPLICATION_MULTIPART_RELATED,	"\u0033");
			contentType.Add("application/vnd.wap.sia",			"\u0034");
			contentType.Add("text/vnd.wap.connectivity-xml",	"\u0035");
			contentType.Add("application/vnd.wap.connectivity-wbxml",	"\u0036");
			contentType.Add("application/pkcs7-mime",			"\u0037");
			contentType.Add("application/vnd.wap.hashed-certificate",	"\u0038");
			contentType.Add("application/vnd.wap.signed-certificate",	"\u0039");
			contentType.Add("application/vnd.wap.cert-response","\u003A");
			contentType.Add("application/xhtml+xml",			"\u003B");
			contentType.Add("application/wml+xml",				"\u003C");
			contentType.Add("text/css",							"\u003D");
			// WSP writes this code as 0xBE, 0x3E plus the high bit, for the Content-Type and
			// Accept headers of its POST PDUs.
			contentType.Add("application/vnd.wap.mms-message",	"\u003E");
			contentType.Add("application/vnd.wap.rollover-certificate","\u003F");
			contentType.Add("application/vnd.wap.locc+wbxml",	"\u0040");
			contentType.Add("application/vnd.wap.loc+xml",		"\u0041");
			contentType.Add("application/vnd.syncml.dm+wbxml",	"\u0042");
			contentType.Add("application/vnd.syncml.dm+xml",	"\u0043");
			contentType.Add("application/vnd.syncml.notification",	"\u0044");
			contentType.Add("application/vnd.wap.xhtml+xml",	"\u0045");
			contentType.Add("application/vnd.wv.csp.cir",		"\u0046");
			contentType.Add("application/vnd.oma.dd+xml",		"\u0047");
			contentType.Add("application/vnd.oma.drm.message",	"\u0048");
			contentType.Add("application/vnd.oma.drm.content",	"\u0049");
			contentType.Add("application/vnd.oma.drm.rights+xml","\u004A");
			contentType.Add("application/vnd.oma.drm.rights+wbxml","\u004B");
			// From here each code is two chars, the high byte then the low byte of the assigned
			// number, e.g. 0x02 then 0x01. These do not fit in seven bits, and because their
			// strings are two chars long they stay distinct from the one-char codes 0x02 and 0x03
			// used by text/html and text/plain.
			contentType.Add("application/vnd.uplanet.cacheop-wbxml","\u0002"+"\u0001");              // WAP 2.0  
			contentType.Add("application/vnd.uplanet.signal",		"\u0002"+"\u0002");              // WAP 2.0  
			contentType.Add("application/vnd.uplanet.alert-wbxml",	"\u0002"+"\u0003");              // WAP 2.0  
			contentType.Add("application/vnd.uplanet.list-wbxml",	"\u0002"+"\u0004");              // WAP 2.0  
			contentType.Add("application/vnd.uplanet.listcmd-wbxml","\u0002"+"\u0005");              // WAP 2.0  
			contentType.Add("application/vnd.uplanet.channel-wbxml","\u0002"+"\u0006");              // WAP 2.0  
			contentType.Add("application/vnd.uplanet.provisioning-status-uri",	"\u0002"+"\u0007");  // WAP 2.0  
			contentType.Add("x-wap.multipart/vnd.uplanet.header-set","\u0002"+"\u0008");             // WAP 2.0  
			contentType.Add("application/vnd.uplanet.bearer-choice-wbxml",	"\u0002"+"\u0009");      // WAP 2.0  
			contentType.Add("application/vnd.phonecom.mmc-wbxml",	"\u0002"+"\u000A");              // WAP 2.0  
			contentType.Add("application/vnd.nokia.syncset+wbxml",	"\u0002"+"\u000B");              // WAP 2.0  
			contentType.Add("image/x-up-wpng",						"\u0002"+"\u000C"); // WAP 2.0  
			contentType.Add("application/iota.mmc-wbxml",				"\u0003"+"\u0000");              // WAP 2.0  
			contentType.Add("application/iota.mmc-xml",					"\u0003"+"\u0001");              // WAP 2.0   
			contentType.Add("application/vnd.syncml+xml",				"\u0003"+"\u0002");              // WAP 2.0  
			contentType.Add("application/vnd.syncml+wbxml",				"\u0003"+"\u0003");              // WAP 2.0  
			contentType.Add("text/vnd.wap.emn+xml",						"\u0003"+"\u0004");              // WAP 2.0  
			contentType.Add("text/calendar",							"\u0003"+"\u0005");              // WAP 2.0  
			contentType.Add("application/vnd.omads-email+xml",			"\u0003"+"\u0006");              // WAP 2.0   
			contentType.Add("application/vnd.omads-file+xml",		"\u0003"+"\u0007");              // WAP 2.0  
			contentType.Add("application/vnd.omads-folder+xml",		"\u0003"+"\u0008");              // WAP 2.0  
			// The key includes a parameter, so only this exact text, with ;profile=vCard and no
			// spaces, matches.
			contentType.Add("text/directory;profile=vCard",			"\u0003"+"\u0009");              // WAP 2.0  
			contentType.Add("application/vnd.wap.emn+wbxml",			"\u0003"+"\u000A");              // WAP 2.0  
			contentType.Add("application/vnd.nokia.ipdc-purchase-response",	"\u0003"+"\u000B"); // WAP 2.0  
			contentType.Add("application/vnd.motorola.screen3+xml",	"\u0003"+"\u000C"); // WAP 2.0  
			contentType.Add("application/vnd.motorola.screen3+gzip",	"\u0003"+"\u000D"); // WAP 2.0  
			contentType.Add("application/vnd.cmcc.setting+wbxml",		"\u0003"+"\u000E"); // WAP 2.0     
			contentType.Add("application/vnd.cmcc.bombing+wbxml",		"\u0003"+"\u000F"); // WAP 2.0  
			
			// Runs after every Add above, so contentTypeRev gets exactly the same pairs swapped;
			// enumerating contentType while adding to the other table leaves the enumeration
			// valid.
			foreach( string key in contentType.Keys )
				contentTypeRev.Add( contentType[key], key );
		}
	}
}
