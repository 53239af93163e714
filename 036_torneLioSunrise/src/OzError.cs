/*
 * Turns this connection's numeric log codes into message templates and sorts each code into error,
 * warning or info by which numeric band it falls in. GetMessageDescr answers for the eight codes
 * defined here and hands any other code to the base class. IsError, IsWarning and IsInfo share the
 * three base constants as band edges, so moving one base moves two bands.
 */
using CyneTra;

namespace torneLioSunrise
{
    public class OzError : OzErrorLog
    {
        /// <summary>
        /// Codes 5500–5514 are errors, 5515–5524 warnings and 5525 and up info.
        /// </summary>
        private const int ERROR_BASE = 5500;
        /// <summary>
        /// The only error code defined here. IsError counts every code from 5500 to 5514 as an
        /// error, so new errors must stay below WARN_BASE.
        /// </summary>
        public const int SUNRISE_ERROR_SENDING = ERROR_BASE + 6; //5506

        /// <summary>
        /// Also the exclusive upper bound in IsError, so changing it shifts the error/warning
        /// boundary as well.
        /// </summary>
        private const int WARN_BASE = 5515;
        public const int SUNRISE_WARN_SMPPPARAMETERS = WARN_BASE + 1; //5516
        public const int SUNRISE_WARN_SMPPPARAMETER = WARN_BASE + 2; //5517
        public const int SUNRISE_WARN_CHARGING = WARN_BASE + 3; //5518
        public const int SUNRISE_WARN_NOACCOUNT = WARN_BASE + 4; //5519

        /// <summary>
        /// Closes the warning band and opens the info band; IsInfo has no upper bound.
        /// </summary>
        private const int INFO_BASE = 5525;
        public const int SUNRISE_INFO_MSGSENDING = INFO_BASE + 1; //5526
        public const int SUNRISE_INFO_MSGSENT = INFO_BASE + 2; //5527
        public const int SUNRISE_INFO_MSGNOTSENT = INFO_BASE + 3; //5528

        public OzError(OzLogger defaultLogger) : base(defaultLogger) {}

        /// <summary>
        /// paramsUrl is not used for the codes listed here; it only reaches the base class for
        /// codes that are not.
        /// </summary>
        public override string GetMessageDescr(int errorcode, string paramsUrl)
        {
            switch (errorcode)
            {
                case SUNRISE_ERROR_SENDING:
                    return "Message [MSGID] sending failed. Error occured while sending message: [MSG]";
                case SUNRISE_WARN_SMPPPARAMETERS:
                    return "The additional SMPP parameters cannot be read; they are not sent.";
                case SUNRISE_WARN_SMPPPARAMETER:
                    return "An additional SMPP parameter is not in the form key:value; it is not sent.";
                case SUNRISE_WARN_CHARGING:
                    return "The charging amount is not a number ([MSG]); the message is sent without charging.";
                case SUNRISE_WARN_NOACCOUNT:
                    return "Username or password is missing.";
                case SUNRISE_INFO_MSGSENDING:
                    return "Sending Message [MSGID];[MSG]";
                case SUNRISE_INFO_MSGSENT:
                    return "Message [MSGID] accepted: [MSG]";
                case SUNRISE_INFO_MSGNOTSENT:
                    return "Message [MSGID] not accepted: [MSG]";
            }
            return base.GetMessageDescr(errorcode, paramsUrl);
        }

        public override bool IsError(int errorCode)
        {
            // Example: 5506 gives 5500 <= 5506 < 5515, so true; 5516 gives false and counts as a
            // warning.
            return errorCode >= ERROR_BASE && errorCode < WARN_BASE;
        }

        public override bool IsWarning(int errorCode)
        {
            return errorCode >= WARN_BASE && errorCode < INFO_BASE;
        }

        public override bool IsInfo(int errorCode)
        {
            // Any code from 5525 up counts as info, for example 9000. A code below 5500 is none of
            // the three here.
            return errorCode >= INFO_BASE;
        }
    }
}
