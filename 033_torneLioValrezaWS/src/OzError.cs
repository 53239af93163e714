/*
 * Maps this module's numeric log codes to message templates with bracketed placeholders, and sorts
 * each code into error or info by numeric range for the OzErrorLog base it extends.
 */
using CyneTra;

namespace torneLioValrezaWS
{
    internal class OzError  : OzErrorLog
    {
        const int ERROR_BASE = 4700;
        public const int ERROR_WS_CONNECT = 4701;
        public const int ERROR_WS_CANNOTSEND = 4702;

        const int INFO_BASE = 4704;
        public const int INFO_WS_CONNECT = 4705;

        public OzError(OzLogger defaultLogger) : base(defaultLogger)
        {
        }

        public override string GetMessageDescr(int errorcode, string paramsUrl)
        {
            switch (errorcode)
            {
                case ERROR_WS_CONNECT: return "Cannot connect to webservice. [MSG]";
	            case ERROR_WS_CANNOTSEND: return "Cannot send message. [MSG]";
	            case INFO_WS_CONNECT: return "Successfully connected to webservice. SK: [SK] FN: [FN] UID: [UID]";
	            // Codes with no entry, including 4700 and 4704, get an empty template.
	            default: return "";
            }
        }
        
        public override bool IsError(int errorCode)
        {
            // Errors span 4700 through 4703, so 4701 and 4702 count and 4704 does not.
            return (errorCode >= ERROR_BASE &  errorCode < INFO_BASE);
        }

        public override bool IsWarning(int errorCode)
        {
            return false;
        }

        public override bool IsInfo(int errorCode)
        {
            // There is no upper bound, so any code from 4704 upward counts as info, even one with
            // no template.
            return (errorCode >= INFO_BASE);
        }
       
    }

    
}
