/*
 * Holds the numeric codes used when building or reading WSP headers: one-byte field name codes,
 * parameter codes, charset numbers, and a table that turns WSP status bytes into HTTP status
 * lines. The field, parameter and charset values are compile-time constants, so they can be read
 * without an instance. Only the status table needs construction: each new WSPConstants fills its
 * own WSPStatus in the constructor, so a status lookup must go through an instance. The code sets
 * overlap in value, so the same byte means different things depending on which set the caller
 * decodes against.
 */
namespace quareZo
{

    using System;
    using System.Collections;
 
/**
 * Constants for Wap/Wsp/Mms - well known values, response codes.
 * identiers, field names, parameter names etc..
 */
    public class WSPConstants
    {
        // field name assignments - note: not all WSP value assignments
        // are displayed since they are generated when required.
        // As these are agreed to be different than concrete Http entries.
        public const char FN_ACCEPT = (char) 0x00;
        public const char FN_ACCEPT_CHARSET_DEP = (char) 0x01;
        public const char FN_ACCEPT_ENCODING_DEP = (char) 0x02;
        public const char FN_ACCEPT_LANGUAGE = (char) 0x03;
        public const char FN_ACCEPT_RANGES = (char) 0x04;
        public const char FN_AGE = (char) 0x05;
        public const char FN_ALLOW = (char) 0x06;
        public const char FN_AUTHORIZATION = (char) 0x07;
        public const char FN_CACHE_CONTROL_DEP = (char) 0x08;
        public const char FN_CONNECTION = (char) 0x09;
        public const char FN_CONTENT_BASE = (char) 0x0a;
        public const char FN_CONTENT_ENCODING = (char) 0x0b;
        public const char FN_CONTENT_LANGUAGE = (char) 0x0c;
        public const char FN_CONTENT_LENGTH = (char) 0x0d;
        public const char FN_CONTENT_LOCATION = (char) 0x0e;
        public const char FN_CONTENT_MD5 = (char) 0x0f;
        /// <summary>
        /// Written as 0x010 but equal to 0x10; the extra leading zero here and in the lines below
        /// does not change the value, so the field codes still run one by one from 0x00 to 0x4a
        /// with no gaps.
        /// </summary>
        public const char FN_CONTENT_RANGE_DEP = (char) 0x010;
        public const char FN_CONTENT_TYPE = (char) 0x011;
        public const char FN_DATE = (char) 0x012;
        public const char FN_ETAG = (char) 0x013;
        public const char FN_EXPIRES = (char) 0x014;
        public const char FN_FROM = (char) 0x015;
        public const char FN_HOST = (char) 0x016;
        public const char FN_IF_MODIFIED_SINCE = (char) 0x017;
        public const char FN_IF_MATCH = (char) 0x018;
        public const char FN_IF_NONE_MATCH = (char) 0x019;
        public const char FN_IF_RANGE = (char) 0x01a;
        public const char FN_IF_UNMODIFIED_SINCE = (char) 0x01b;
        public const char FN_LOCATION = (char) 0x01c;
        public const char FN_LAST_MODIFIED = (char) 0x01d;
        public const char FN_MAX_FORWARDS = (char) 0x01e;
        public const char FN_PRAGMA = (char) 0x01f;
        public const char FN_PROXY_AUTHENTICATE = (char) 0x020;
        public const char FN_PROXY_AUTHORIZATION = (char) 0x021;
        public const char FN_PUBLIC = (char) 0x022;
        public const char FN_RANGE = (char) 0x023;
        public const char FN_REFERER = (char) 0x024;
        public const char FN_RETRY_AFTER = (char) 0x025;
        public const char FN_SERVER = (char) 0x026;
        public const char FN_TRANSFER_ENCODING = (char) 0x027;
        public const char FN_UPGRADE = (char) 0x028;
        public const char FN_USER_AGENT = (char) 0x029;
        public const char FN_VARY = (char) 0x02a;
        public const char FN_VIA = (char) 0x02b;
        public const char FN_WARNING = (char) 0x02c;
        public const char FN_WWW_AUTHENTICATE = (char) 0x02d;
        public const char FN_CONTENT_DISPOSITION = (char) 0x02e;
        public const char FN_X_WAP_APPLICATION_ID = (char) 0x02f;
        public const char FN_X_WAP_CONTENT_URI = (char) 0x030;
        public const char FN_X_WAP_INITIATOR_URI = (char) 0x031;
        public const char FN_ACCEPT_APPLICATION = (char) 0x032;
        public const char FN_BEARER_INDICATION = (char) 0x033;
        public const char FN_PUSH_FLAG = (char) 0x034;
        public const char FN_PROFILE = (char) 0x035;
        public const char FN_PROFILE_DIFF = (char) 0x036;
        public const char FN_PROFILE_WARNING = (char) 0x037;
        public const char FN_EXPECT = (char) 0x038;
        public const char FN_TE = (char) 0x039;
        public const char FN_TRAILER = (char) 0x03a;
        /// <summary>
        /// FN_ACCEPT_CHARSET here at 0x3b and FN_ACCEPT_CHARSET_DEP at 0x01 share a header name in
        /// their constant names but are distinct byte values, so matching on one never matches the
        /// other; the same holds for the encoding, cache control and content range pairs that
        /// follow.
        /// </summary>
        public const char FN_ACCEPT_CHARSET = (char) 0x03b;
        public const char FN_ACCEPT_ENCODING = (char) 0x03c;
        public const char FN_CACHE_CONTROL = (char) 0x03d;
        public const char FN_CONTENT_RANGE = (char) 0x03e;
        public const char FN_X_WAP_TOD = (char) 0x03f;
        public const char FN_CONTENT_ID = (char) 0x040;
        public const char FN_SET_COOKIE = (char) 0x041;
        public const char FN_COOKIE = (char) 0x042;
        public const char FN_ENCODING_VERSION = (char) 0x043;
        /// <summary>
        /// The codes from 0x44 on repeat header names that already have lower codes (profile
        /// warning, content disposition, cache control, expect) under suffixed constant names, each
        /// with its own byte.
        /// </summary>
        public const char FN_PROFILE_WARNING14 = (char) 0x044;
        public const char FN_CONTENT_DISPOSITION14 = (char) 0x045;
        public const char FN_X_WAP_SECURITY = (char) 0x046;
        public const char FN_CACHE_CONTROL14 = (char) 0x047;
        public const char FN_EXPECT15 = (char) 0x048;
        public const char FN_X_WAP_LOC_INVOCATION = (char) 0x049;
        /// <summary>
        /// Highest field name code in this set; no FN_ constant goes above 0x4a.
        /// </summary>
        public const char FN_X_WAP_LOC_DELIVERY = (char) 0x04a;

        // WSP parameter assignments - Note:
        // some of these are not WSP parameters
        public const char WSP_PARAMETER_Q = (char) 0x00;
        /// <summary>
        /// Parameter codes are not contiguous: 0x04, 0x07 and 0x09 have no constant. They also
        /// overlap the field name codes, e.g. 0x01 is both WSP_PARAMETER_Charset and
        /// FN_ACCEPT_CHARSET_DEP.
        /// </summary>
        public const char WSP_PARAMETER_Charset = (char) 0x01;
        public const char WSP_PARAMETER_Level = (char) 0x02;
        public const char WSP_PARAMETER_Type = (char) 0x03;
        public const char WSP_PARAMETER_Name = (char) 0x05;
        public const char WSP_PARAMETER_Filename = (char) 0x06;
        public const char WSP_PARAMETER_Padding = (char) 0x08;
        public const char WSP_PARAMETER_Start = (char) 0x0a;
        public const char WSP_PARAMETER_Start_info = (char) 0x0b;
        public const char WSP_PARAMETER_Comment = (char) 0x0c;
        public const char WSP_PARAMETER_Domain = (char) 0x0d;
        public const char WSP_PARAMETER_Max_Age = (char) 0x0e;
        public const char WSP_PARAMETER_Path = (char) 0x0f;
        public const char WSP_PARAMETER_Secure = (char) 0x10;
        public const char WSP_PARAMETER_SEC = (char) 0x11;
        public const char WSP_PARAMETER_MAC = (char) 0x12;
        public const char WSP_PARAMETER_Creation_date = (char) 0x13;
        public const char WSP_PARAMETER_Modification_date = (char) 0x14;
        public const char WSP_PARAMETER_Read_date = (char) 0x15;
        /// <summary>
        /// Highest parameter code in this set, 0x16; everything from 0x10 up is contiguous.
        /// </summary>
        public const char WSP_PARAMETER_Size = (char) 0x16;

        // Constants representing the charset values in WSP - refer to
        // WSP spec for clarification.
        public const int WSP_CHARSET_default= 0x00;
        /// <summary>
        /// Charset numbers are ints and are not listed in order; some exceed one byte, e.g. big5
        /// 0x7ea is 2026 and ucs-2 0x3e8 is 1000, while utf-8 0x6a is 106 and the ISO 8859 series
        /// runs 0x04 to 0x0c.
        /// </summary>
        public const int WSP_CHARSET_big5 = 0x7ea;
        public const int WSP_CHARSET_iso_10646_ucs_2 = 0x3e8;
        public const int WSP_CHARSET_iso_8859_1 = 0x04;
        public const int WSP_CHARSET_iso_8859_2 = 0x05;
        public const int WSP_CHARSET_iso_8859_3 = 0x06;
        public const int WSP_CHARSET_iso_8859_4 = 0x07;
        public const int WSP_CHARSET_iso_8859_5 = 0x08;
        public const int WSP_CHARSET_iso_8859_6 = 0x09;
        public const int WSP_CHARSET_iso_8859_7 = 0x0a;
        public const int WSP_CHARSET_iso_8859_8 = 0x0b;
        public const int WSP_CHARSET_iso_8859_9 = 0x0c;
        public const int WSP_CHARSET_shift_JIS = 0x11;
        public const int WSP_CHARSET_us_ascii = 0x03;
        public const int WSP_CHARSET_utf_8 = 0x6a;

        /// <summary>
        /// Maps a boxed char status code to its HTTP status line. Keys are added as char, so a
        /// lookup with an int such as 0x20 finds nothing, because a boxed int never equals a boxed
        /// char; (char)0x20 returns "200 OK". A code with no entry yields null from the indexer.
        /// </summary>
        public Hashtable WSPStatus = new Hashtable();

        /// <summary>
        /// The status table is built here, so each instance holds its own separate copy of the
        /// entries.
        /// </summary>
        public WSPConstants()
        {
            // Hashtable.Add throws on a repeated key, so this filler works only on an empty table.
            init_WSPStatus();
        }

        // Provides a mapping between looked up WSP/WAP values and that used by the
        // same values in the Http headers.
        private void init_WSPStatus()
        {
            // The high hex digit of each key picks the HTTP class and the low part counts up
            // inside it: 0x10 becomes 100, 0x11 becomes 101.
            WSPStatus.Add(((char)0x10), "100 Continue");
            WSPStatus.Add(((char)0x11), "101 Switching Protocols");
            WSPStatus.Add(((char)0x20), "200 OK");
            WSPStatus.Add(((char)0x21), "201 Created");
            WSPStatus.Add(((char)0x22), "202 Accepted");
            WSPStatus.Add(((char)0x23), "203 Non-Authoritative Information");
            WSPStatus.Add(((char)0x24), "204 No Content");
            WSPStatus.Add(((char)0x25), "205 Reset Content");
            WSPStatus.Add(((char)0x26), "206 Partial Content");
            WSPStatus.Add(((char)0x30), "300 Multiple Choices");
            WSPStatus.Add(((char)0x31), "301 Moved Permanently");
            WSPStatus.Add(((char)0x32), "302 Moved Temporarily");
            WSPStatus.Add(((char)0x33), "303 See Other");
            WSPStatus.Add(((char)0x34), "304 Not Modified");
            WSPStatus.Add(((char)0x35), "305 Use Proxy");
            // 0x36 has no entry, so 306 has no WSP code here and a lookup of (char)0x36 returns
            // null.
            WSPStatus.Add(((char)0x37), "307 Temporary Redirect");
            // The 4xx class spans two high digits: keys 0x40 through 0x51 map in order to 400
            // through 417.
            WSPStatus.Add(((char)0x40), "400 Bad Request");
            WSPStatus.Add(((char)0x41), "401 Unauthorised");
            WSPStatus.Add(((char)0x42), "402 Payment Required");
            WSPStatus.Add(((char)0x43), "403 Forbidden");
            WSPStatus.Add(((char)0x44), "404 Not Found");
            WSPStatus.Add(((char)0x45), "405 Method Not Allowed");
            WSPStatus.Add(((char)0x46), "406 Not Acceptable");
            WSPStatus.Add(((char)0x47), "407 Proxy Authentication Required");
            WSPStatus.Add(((char)0x48), "408 Request Timeout");
            WSPStatus.Add(((char)0x49), "409 Conflict");
            WSPStatus.Add(((char)0x4a), "410 Gone");
            WSPStatus.Add(((char)0x4b), "411 Length Required");
            WSPStatus.Add(((char)0x4c), "412 Precondition Failed");
            WSPStatus.Add(((char)0x4d), "413 Request Entity Too Large");
            WSPStatus.Add(((char)0x4e), "414 Request-URI Too Large");
            WSPStatus.Add(((char)0x4f), "415 Unsupported Media Type");
            // 0x50 is 0x40 plus 16, hence 416 rather than a 5xx code.
            WSPStatus.Add(((char)0x50), "416 Requested Range Not Satisfiable");
            WSPStatus.Add(((char)0x51), "417 Expectation Failed");
            // With 0x50 and 0x51 taken by the last 4xx codes, the 5xx class begins at 0x60, so
            // 0x60 maps to 500.
            WSPStatus.Add(((char)0x60), "500 Internal Server Error");
            WSPStatus.Add(((char)0x61), "501 Not Implemented");
            WSPStatus.Add(((char)0x62), "502 Bad Gateway");
            WSPStatus.Add(((char)0x63), "503 Service Unavailable");
            WSPStatus.Add(((char)0x64), "504 Gateway Timeout");
            // Last entry; any key above 0x65 has no status line and looks up as null.
            WSPStatus.Add(((char)0x65), "505 WSP/HTTP Version Not Supported");
        }


    }
}
