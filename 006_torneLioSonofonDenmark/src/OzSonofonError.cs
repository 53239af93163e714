using CyneTra;

using garviNiaClient;

namespace torneLioSonofonDenmark
{
    /// <summary>
	///  Describes the possible error codes in a Sonofon connection.
	/// </summary>
    public class OzSonofonError : OzError
	{
		/// <summary>
		/// Errors are 4910–4914, warnings start at 4915, and INFO_BASE_SONOFON is 4916.
		/// </summary>
		private const int ERROR_BASE_SONOFON = 4910;
        public const int ERROR_SONOFON_UNEXPECTED_REQUEST = ERROR_BASE_SONOFON + 0;
		public const int ERROR_DRIVER_CONNECTIONERROR = ERROR_BASE_SONOFON + 1;
		public const int ERROR_SONOFON_TCPERROR = ERROR_BASE_SONOFON + 2;
		public const int ERROR_SONOFON_OPERATORERROR = ERROR_BASE_SONOFON + 3;
		public const int ERROR_SONOFON_HTTPREQUEST = ERROR_BASE_SONOFON + 4;

		private const int WARN_BASE_SONOFON = ERROR_BASE_SONOFON + 5;
		public const int WARN_DRIVER_TCPCONNECTIONLOST = WARN_BASE_SONOFON + 0;
		public const int WARN_TCP_CONNECTIONERROR = WARN_BASE_SONOFON + 1;

		/// <summary>
		/// INFO_BASE_SONOFON is 4916, the same value as WARN_TCP_CONNECTIONERROR. The info codes
		/// start one above it, at 4917–4919.
		/// </summary>
		private const int INFO_BASE_SONOFON = WARN_BASE_SONOFON + 1;
		public const int INFO_DRIVER_TCPCONNECTING = INFO_BASE_SONOFON + 1;
		public const int INFO_DRIVER_TCPCONNECTED = INFO_BASE_SONOFON + 2;
		public const int INFO_DRIVER_TCDISCONNECTED = INFO_BASE_SONOFON + 3;
        /// <summary>
        /// ctor.
        /// </summary>
        public OzSonofonError(OzLogger defaultLogger)
            : base(defaultLogger)
        {
        }
		/// <summary>
		/// A case of case-switch, which provides the error code messages.
		/// </summary>
		public override string GetMessageDescr(int errorcode, string paramsUrl)
		{
			// Bracketed names are placeholders filled by the caller, as in GetMessage(code, "MSG",
			// text). ERROR_DRIVER_CONNECTIONERROR (4911) has no case and falls through to the base
			// text.
			switch (errorcode)
			{
				case ERROR_SONOFON_HTTPREQUEST:
					return "Unexpected HTTP request received. Returning empty response.";
				case ERROR_SONOFON_TCPERROR:
					return "TCP link error [MSG]";
				case ERROR_SONOFON_UNEXPECTED_REQUEST:
					return "Unexpected HTTP request received. [URL]";
				case WARN_DRIVER_TCPCONNECTIONLOST:
					return "The connection has been lost";
				case ERROR_SONOFON_OPERATORERROR:
					return "Operator returned an error. [MSG]";
				case WARN_TCP_CONNECTIONERROR:
					return "There was an error in the TCP link. [MSG]";
				case INFO_DRIVER_TCPCONNECTING:
					return "Connecting to [IP]";
				case INFO_DRIVER_TCPCONNECTED:
					return "Connection established to [TOIP]";
				case INFO_DRIVER_TCDISCONNECTED:
					return "The TCP link is now disconnected.";
                default:
                    return base.GetMessageDescr(errorcode, paramsUrl);
			}
		}

		/// <summary>
		///  Returns whether given code is an error or not.
		/// </summary>
		/// <param name="errorCode">Error code to look at.
		/// </param>
		public override bool IsError(int errorCode)
		{
			// Covers 4910–4914.
			return (errorCode >= ERROR_BASE_SONOFON && errorCode < WARN_BASE_SONOFON) || base.IsError(errorCode);
		}


		/// <summary>
		///  Returns whether given code is a warning or not.
		/// </summary>
		/// <param name="errorCode">Error code to look at.
		/// </param>
		public override bool IsWarning(int errorCode)
		{
			// Covers 4915–4916, because the upper bound INFO_DRIVER_TCPCONNECTING is 4917.
			return (errorCode >= WARN_BASE_SONOFON && errorCode < INFO_DRIVER_TCPCONNECTING) || base.IsWarning(errorCode);
		}


		/// <summary>
		///  Returns whether given code is information or not.
		/// </summary>
		/// <param name="errorCode">Error code to look at.
		/// </param>
        public override bool IsInfo(int errorCode)
        {
            // There is no upper bound: every code from 4917 upward counts as info here.
            return (errorCode >= INFO_DRIVER_TCPCONNECTING) || base.IsInfo(errorCode);
        }
	}
}
