/*
 * Maps the WAP transport's numeric message codes to text templates and sorts each code into error,
 * warning or info for the OzErrorLog base. Bracketed tokens such as [MSG] or [PDU] are left in the
 * returned text.
 */
using CyneTra;

namespace quareZo
{
    /// <summary>
    /// Messages of the WAP transport. Codes 4301 to 4349 are errors, 4350 to 4379 warnings,
    /// 4380 and up info.
    /// </summary>
    public class MMSError : OzErrorLog
    {
        private const int ERROR_BASE = 4300;
        private const int WARN_BASE = 4350;
        private const int INFO_BASE = 4380;

        public MMSError(OzLogger defaultLogger)
            : base(defaultLogger)
        {
        }

        /// <summary>
        /// Unknown codes give an empty string, and paramsUrl is read only for 4308.
        /// </summary>
        public override string GetMessageDescr(int errorcode, string paramsUrl)
        {
            switch (errorcode)
            {
                case 4301:
                    return "WSP connect failed. [MSG]";
                case 4302:
                    return "Unexpected reply to WSP connect: [PDU]";
                case 4303:
                    return "Cannot send to the WAP gateway. [MSG]";
                case 4304:
                    return "Cannot receive from the WAP gateway. [MSG]";
                case 4305:
                    return "Cannot follow the WSP redirect [PDU]. [MSG]";
                case 4306:
                    return "No response received from the WAP gateway.";
                case 4307:
                    return "Invalid WSP reply. [MSG]";
                // Without an '=', paramsUrl is appended as it stands, so "timeout" gives "WSP
                // request failed. timeout"; any '=' selects the [MSG] form, and paramsUrl must not
                // be null here.
                case 4308:
                    // Called both with a MSG parameter and with the plain text alone.
                    return "WSP request failed. " + (paramsUrl.IndexOf('=') < 0 ? paramsUrl : "[MSG]");
                case 4351:
                    return "No reply to WSP connect. Retrying.";
                case 4352:
                    return "Cannot parse the WSP connect reply: [PDU]";
                // This constant is 4353, which lies in the warning range.
                case QuareZoError.FROMWAPGATEWAYISSENDINGMESSAGESFOREIGN:
                    return "The WAP gateway sent a packet of a foreign transaction (TID [TID]). Dropped.";
                case 4381:
                    return "[MSG]";
            }

            return "";
        }

        public override bool IsError(int errorCode)
        {
            // The bound is strict, so 4301 to 4349 count as errors; 4300 itself matches none of
            // the three classes.
            return errorCode > ERROR_BASE && errorCode < WARN_BASE;
        }

        public override bool IsWarning(int errorCode)
        {
            return errorCode >= WARN_BASE && errorCode < INFO_BASE;
        }

        public override bool IsInfo(int errorCode)
        {
            // There is no upper bound, so any code from 4380 up counts as info, including codes
            // with no text.
            return errorCode >= INFO_BASE;
        }
    }
}
