/*
 * Defines the numeric codes this Twilio driver logs and maps each code to a message template and a
 * severity. The three severity checks classify a code only by which numeric band it falls in, not
 * by its constant's name. GetMessageDescr and the severity checks use the same constants, so a new
 * code needs both a value in the right band and a matching case.
 */
using CyneTra;

namespace torneLioTwilio
{
    class Logger: OzErrorLog
    {
        /// <summary>
        /// Error codes start above 4950, so ERROR_TWILIO_SENDING is 4951 and
        /// ERROR_TWILIO_REQUESTPROCESS is 4952.
        /// </summary>
        const int ERROR_BASE = 4950;
        public const int ERROR_TWILIO_SENDING = ERROR_BASE + 1;
        public const int ERROR_TWILIO_REQUESTPROCESS = ERROR_BASE + 2;

        /// <summary>
        /// Warnings work out to 4899 through 4902, so WARN_TMO_SMSCERROR equals INFO_BASE and the
        /// range checks classify it as info.
        /// </summary>
        const int WARN_BASE = 4898;
        public const int WARN_DRIVER_CANNOTCONNECT_UNCONFIGURED = WARN_BASE + 1;
        public const int WARN_VIP_STATUSEMPTY = WARN_BASE + 2;
        public const int WARN_VIP_INVALIDMESSAGE_RECEIVED = WARN_BASE + 3;
        public const int WARN_TMO_SMSCERROR = WARN_BASE + 4;

        /// <summary>
        /// Info codes run from 4903 (INFO_TWILIO_CONNECTION_FAILED) to 4908
        /// (INFO_TWILIO_WEBSERVERSTART_FAILED), all below ERROR_BASE.
        /// </summary>
        const int INFO_BASE = 4902;
        public const int INFO_TWILIO_CONNECTION_FAILED = INFO_BASE + 1;
        public const int INFO_TWILIO_NOT_SUPPORTED_TYPE = INFO_BASE + 2;
        public const int INFO_TWILIO_DELIVERY_PENDING = INFO_BASE + 3;
        public const int INFO_TWILIO_INBOUNDMESSAGE_NOT_SMS = INFO_BASE + 4;
        public const int INFO_DISCONNECT = INFO_BASE + 5;
        public const int INFO_TWILIO_WEBSERVERSTART_FAILED = INFO_BASE + 6;
        
        public Logger(OzLogger defaultLogger) : base(defaultLogger) { }

        /// <summary>
        /// Returns a fixed template per code; bracketed tokens such as [MSG], [MINFO], [MSGID] and
        /// [STATUS] are left in the text as they are, and paramsUrl is not read.
        /// </summary>
        public override string GetMessageDescr(int errorcode, string paramsUrl)
        {
            switch (errorcode)
            {
                case WARN_VIP_INVALIDMESSAGE_RECEIVED:
                    return "Error while processing incoming messages. [MSG]";
                case ERROR_TWILIO_SENDING:
                    return "Error while sending outgoing message. Error Message: '[MSG]' More info: '[MINFO]'";
                case WARN_DRIVER_CANNOTCONNECT_UNCONFIGURED:
                    return "Cannot connect with default parameters. Please configure this connection first!";
                case WARN_VIP_STATUSEMPTY:
                    return "Empty status information received for message [MSGID].";
                case INFO_TWILIO_CONNECTION_FAILED:
                    return "Cannot connect to your Twilio account. Message: '[MSG]' More info: '[MINFO]'";
                case INFO_TWILIO_NOT_SUPPORTED_TYPE:
                    return "Trying to send an envelope what not supported by Twilio. Only supported type is sms text that contains maximum 160 characters.";
                case INFO_TWILIO_DELIVERY_PENDING:
                    return "Message '[MSGID]' is accepted by Twilio. Message status: [STATUS]";
                case INFO_TWILIO_INBOUNDMESSAGE_NOT_SMS:
                    return "Web Service request received, but without the required format for incoming messages. ([MSG])";
                case INFO_TWILIO_WEBSERVERSTART_FAILED:
                    return "Webserver cannot start. Error: [MSG]";
                case INFO_DISCONNECT:
                    return "Disconnect.";
                case ERROR_TWILIO_REQUESTPROCESS:
                    return "Error while trying to process incoming request. Execption message: '[MSG]'";

                // Any code without a case, including WARN_TMO_SMSCERROR, gets an empty string.
                default: return "";
            }
        }
        public override bool IsError(int errorCode)
        {
            // There is no upper bound, so every code of 4950 or more counts as an error.
            if (errorCode >= ERROR_BASE)
                return true;
            return false;
        }

        public override bool IsWarning(int errorCode)
        {
            // Half-open band from 4898 up to but not including 4902.
            if (errorCode >= WARN_BASE && errorCode < INFO_BASE)
                return true;
            return false;
        }

        public override bool IsInfo(int errorCode)
        {
            // Half-open band from 4902 up to but not including 4950, so 4902 is info here.
            if (errorCode >= INFO_BASE && errorCode < ERROR_BASE)
                return true;
            return false;
        }

    }
}
