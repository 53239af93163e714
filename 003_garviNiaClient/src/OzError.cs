/*
 * Maps this driver's numeric codes to message templates for the inherited error log and classifies
 * the codes by range. Codes 4600 to 4606 are errors, 4607 and above are info, and none are
 * warnings. Bracketed names such as [MSG], [URL] and [ENCNAME] match the parameter names that Main
 * passes to Report.
 */
using CyneTra;

namespace garviNiaClient
{
	public class OzError : OzErrorLog
	{
		private const int ERROR_BASE = 4600;
		public const int ERROR_HTTPREQUEST              = 4601;
		public const int ERROR_INVALID_ENCODING         = 4602;
		public const int ERROR_EMPTY_RESPONSE           = 4603;
		public const int ERROR_UNEXPECTED_RESPONSE      = 4604;
		public const int ERROR_SMSC_REJECTED            = 4605;

		private const int INFO_BASE = 4607;
		public const int INFO_REQUEST_SENT              = 4608;
		public const int INFO_RESPONSE_RECEIVED         = 4609;

		public OzError(CyneTra.OzLogger defaultLogger) :
			base(defaultLogger)
		{
		}

		/// <summary>
		/// Returns an empty string for any code not listed, including ERROR_BASE itself.
		/// </summary>
		public override string GetMessageDescr(int errorcode, string paramsUrl)
		{
			int index = errorcode;

			switch (index)
			{
				case ERROR_HTTPREQUEST:
					return "HTTP Request Error. [MSG]";

				case ERROR_INVALID_ENCODING:
					return "Unknown encoding '[ENCNAME]'. utf8 is going to be used.";

				case ERROR_EMPTY_RESPONSE:
					return "Unexpected empty response has been received from the server.";

				case ERROR_UNEXPECTED_RESPONSE:
					return "Unexpected response has been received from the server.";

				case ERROR_SMSC_REJECTED:
					return "The SMSC rejected the message. [MSG]";

				case INFO_REQUEST_SENT:
					return "HTTP request sent to [URL]";

				case INFO_RESPONSE_RECEIVED:
					return "HTTP response received from [URL]";

				default:
					return "";
			}
		}

		public override bool IsError(int errorCode)
		{
			// Example: 4601 gives true, and 4607 gives false because the upper bound is exclusive.
			if (errorCode >= ERROR_BASE && errorCode < INFO_BASE)
			{
				return true;
			}

			return false;
		}

		public override bool IsWarning(int errorCode)
		{
			return false;
		}

		public override bool IsInfo(int errorCode)
		{
			// There is no upper bound, so every code from 4607 up counts as info, whether or not
			// it has a description.
			if (errorCode >= INFO_BASE)
			{
				return true;
			}

			return false;
		}
	}
}
