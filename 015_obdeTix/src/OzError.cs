/*
 * Defines this connection's numeric log codes and attaches a message template and a severity to
 * each, on top of the shared error log class. Codes are offsets from three bases. The severity
 * checks classify a code only by the base range it falls in, so the bases must stay in ascending
 * order.
 */
using CyneTra;

namespace obdeTix
{
	public class OzError : OzErrorLog 
	{
		/// <summary>
		/// Error codes are this base plus 1 to 5, giving 4871 to 4875.
		/// </summary>
		private const int ERROR_BASE = 4870;
		public const int ERROR_VIP_NOTACCEPTED  =	ERROR_BASE + 1;        
		public const int ERROR_VIP_NOTIFICATIONSERVER_CANNOTSTART  =	ERROR_BASE + 2;        
		public const int ERROR_VIP_CANNOTADDCGI =	ERROR_BASE + 3;        
		public const int ERROR_VIP_WEBSERVER    =	ERROR_BASE + 4;        
		public const int ERROR_VIP_INVALIDURLEND =	ERROR_BASE + 5;        
		
		/// <summary>
		/// IsError counts 4870 through 4877 as errors, so new error codes must stay below this
		/// base.
		/// </summary>
		private const int WARN_BASE = 4878;    
		public const int WARN_VIP_STATUSPOLL    =	WARN_BASE + 1 ;
		public const int WARN_VIP_STATUSEMPTY   =	WARN_BASE + 2 ;
		public const int WARN_VIP_INVALIDMESSAGE_RECEIVED =	WARN_BASE + 3 ;
		public const int WARN_VIP_SMSCERROR =	WARN_BASE + 4 ;
		
		/// <summary>
		/// Informational codes run from 4883 to 4887.
		/// </summary>
		private const int INFO_BASE = 4882;     
		public const int INFO_VIP_MESSAGEREMOVED_TIMEOUT  =	INFO_BASE + 1 ;
		public const int INFO_VIP_QUERY_STATUS =	INFO_BASE + 2 ;
		public const  int INFO_VIP_DELIVERY_PENDING  =	INFO_BASE + 3 ;
		public const int INFO_VIP_PREREQUISITES  =	INFO_BASE + 4 ;
		public const int INFO_VIP_INBOUNDMESSAGE =	INFO_BASE + 5;
		
		public OzError(OzLogger defaultLogger) : base(defaultLogger)
		{
		}

		/// <summary>
		/// Returns the template for a code. The bracketed placeholders such as [MSG] or [URL] match
		/// the parameter names that callers in this program pass to Report. An unknown code yields
		/// an empty string.
		/// </summary>
		public override string GetMessageDescr(int errorcode, string paramsUrl)
		{
			switch (errorcode)
			{
				case WARN_VIP_INVALIDMESSAGE_RECEIVED:
				return "Error while processing incoming messages. [MSG]";
				
				case ERROR_VIP_INVALIDURLEND:
				return "Invalid URL. It does not end with .asmx. [URL]";
					
				case INFO_VIP_PREREQUISITES:
				return "Microsoft Web Services Enhancements 2.0 Service Pack 3 must be installed on your system to have this connection working";
					
				case ERROR_VIP_WEBSERVER:
					return "Cannot serve HTTP request. [MSG]";
				
				case ERROR_VIP_CANNOTADDCGI:
				return "Cannot add extension dll [PATH] to WWW root directory. [MSG]";
				
				case ERROR_VIP_NOTIFICATIONSERVER_CANNOTSTART:
				return "Cannot start notification server to accept incoming messages. [MSG]";

				case ERROR_VIP_NOTACCEPTED:
				return "Cannnot submit message. [MSG]";
				
				case WARN_VIP_STATUSPOLL:
				return "Cannot download status information for message [MSGID]. [MSG]";
				
				case WARN_VIP_SMSCERROR:
				return "SMSC returned the followign response: [MSG]";
				
				case WARN_VIP_STATUSEMPTY:
				return "Empty status information received for message [MSGID].";

				case INFO_VIP_MESSAGEREMOVED_TIMEOUT:
				return "Message ID removed from status polling. No final status has been received and the message has expired. [MSGID]";

				case INFO_VIP_QUERY_STATUS:
				return "Downloading status information for message [MSGID].";
				
				case INFO_VIP_DELIVERY_PENDING:
				return "Final status information is not yet available for message [MSGID]. Temporary status: [MSG]";
				
				case INFO_VIP_INBOUNDMESSAGE:
				return "Webservice request received for inbound message. [MSG]";

				default:
				return "";
			}
		}

		public override bool IsError(int errorCode)
		{
			// Half-open range: 4870 through 4877 are errors.
			if ((errorCode >= ERROR_BASE) && ( errorCode < WARN_BASE))
				return true;
			else 
				return false;				
		}
        
		public override bool IsWarning(int errorCode)
		{
			// Half-open range: 4878 through 4881 are warnings.
			if ((errorCode >= WARN_BASE) && ( errorCode < INFO_BASE))
				return true;
			else 
				return false;
		}
        
		public override bool IsInfo(int errorCode)
		{			
			// There is no upper bound, so any code of 4882 or more counts as information,
			// including codes this class does not list.
			if (errorCode >= INFO_BASE)
				return true;
			else 
				return false;			
		}
	}
}
