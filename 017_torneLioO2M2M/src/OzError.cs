/*
 * Defines the numeric codes for this driver's log messages and maps each code to an English
 * template. Callers are expected to fill in the template's bracketed tokens, such as [MSG] or
 * [URL]. Codes fall into three numeric bands, and the Is... methods test only which band a code
 * lies in, so the range decides whether a code counts as an error, a warning or info.
 */
using CyneTra;
using System;

namespace torneLioO2M2M
{
    class OzError : OzErrorLog
    {
        /// <summary>
        /// Errors run from 4820 up to but not including WARN_BASE; the base value itself counts as
        /// an error but has no template.
        /// </summary>
        private const int ERROR_BASE = 4820;
        public const int ERROR_HTTP_CANNOTCONNECT = 4821;
        public const int ERROR_CLIENT_CERTIFICATE = 4822;
        public const int ERROR_CLIENT_REQUEST = 4823;
        public const int ERROR_UNKNOWN_MT = 4824;
        public const int ERROR_HTTP_CONNECTION_OFFLINE = 4825;

        /// <summary>
        /// Warnings run from 4830 to 4839. A new code at 4840 or above would be classed as info
        /// instead.
        /// </summary>
        private const int WARN_BASE = 4830;
        public const int WARN_UNSUPPORTED_CHARSET = 4831;
        public const int WARN_AUTHTYPE_NOTSUPPORTED = 4832;
        public const int WARN_CANNOTPARSE_XML = 4833;
        public const int WARN_INVALID_DCS = 4834;
        public const int WARN_INVALID_DATEFORMAT = 4835;
        public const int WARN_INVALIDPASSWORD = 4836;
        public const int WARN_INVALID_PID = 4837;
        public const int WARN_REUSEDFROMID = 4838;
        
        /// <summary>
        /// Info has no upper bound: IsInfo accepts any code from 4840 upward, including codes with
        /// no template.
        /// </summary>
        private const int INFO_BASE = 4840;
        public const int INFO_SENDINGMESSAGE = 4841;
        public const int INFO_SERVICEPOINT = 4842;

        public OzError(OzLogger defaultLogger) : base(defaultLogger) { }

        /// <summary>
        /// Returns the raw template only; substituting the placeholders is left to the caller. Any
        /// code without a case falls through to an empty string.
        /// </summary>
        public override String GetMessageDescr(int errorcode, String paramsUrl)
        {
            switch (errorcode)
            {
                case ERROR_CLIENT_CERTIFICATE: return "Cannot load X509 client certificate from file '[FILENAME]' using password 'PASSWORD'. Message: [MSG]";
                case ERROR_CLIENT_REQUEST: return "Connection offline. HTTP Error: [MSG]. URL: [URL]. ";
                case ERROR_HTTP_CANNOTCONNECT: return "Cannot connect to HTTP server. [MSG]";
                case ERROR_HTTP_CONNECTION_OFFLINE: return "Connection offline. The HTTP request was unsuccessful.";

                case WARN_UNSUPPORTED_CHARSET: return "Unsupported characters set. [CHARSET]";
                case WARN_AUTHTYPE_NOTSUPPORTED: return "Authentication type '[TYPE]' is not supported.";
                case WARN_CANNOTPARSE_XML: return "Cannot parse received XML. [MSG]";
                case WARN_INVALID_DCS: return "Invalid data coding scheme (DCS) value. [DCS]";
                case WARN_INVALID_DATEFORMAT: return "Invalid date format [TIMESTR], expected format is [FORMAT]";
                case WARN_INVALIDPASSWORD: return "Invalid hash password with data: from-client: [CLIENT], from-id: [ID], built hash: [BUILT], received hash: [RECEIVED]";
                case WARN_INVALID_PID: return "Invalid protocol identifier (PID) value. [PID]";
                case WARN_REUSEDFROMID: return "This from-id '[FROMID]' has already been used previously at [FIRSTUSE].";

                case INFO_SENDINGMESSAGE: return "Sending xml data to [URL]. [DATA].";
                case INFO_SERVICEPOINT: return "Using HTTP service point: [SERVICEPOINT]";
            }
            return "";
        }

        public override Boolean IsError(int errorCode)
        {
            // Example: 4825 satisfies 4820 <= 4825 < 4830 and is an error, while 4831 fails the
            // upper bound. The non-short-circuit & evaluates both comparisons but gives the same
            // result as &&.
            if (errorCode >= ERROR_BASE & errorCode < WARN_BASE) return true;
            return false;
        }
        public override Boolean IsWarning(int errorCode)
        {
            if (errorCode >= WARN_BASE & errorCode < INFO_BASE) return true;
            return false;
        }
        public override Boolean IsInfo(int errorCode)
        {
            if (errorCode >= INFO_BASE) return true;
            return false;
        }
    }
}
