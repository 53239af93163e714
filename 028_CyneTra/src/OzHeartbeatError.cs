/*
 * Maps heartbeat-related numeric codes to message templates and overrides the OzErrorLog
 * classifiers, sorting each code by range. Codes from 6050 up to 6069 count as errors, 6070 to
 * 6079 as warnings, and 6080 or above as info.
 */
namespace CyneTra
{
    public class OzHeartbeatError : OzErrorLog
    {
        /// <summary>
        /// Error codes run from ERROR_BASE up to just below WARN_BASE, which is the range IsError
        /// tests; HEARTBEAT_TIMESPAN_NEGATIVEERROR is 6051 and WARN_HEARTBEAT_TIMESPAN_ZERO is
        /// 6072.
        /// </summary>
        private const int ERROR_BASE                       = 6050;
        public const int  HEARTBEAT_TIMESPAN_NEGATIVEERROR = ERROR_BASE + 1;

        private const int WARN_BASE = 6070;
        public const int WARN_HEARTBEAT_TIMESPAN_ZERO = WARN_BASE + 2;

        private const int INFO_BASE = 6080;

        public OzHeartbeatError( OzLogger defaultLogger )
            : base( defaultLogger )
        {
        }

        public override string GetMessageDescr( int errorcode, string paramsUrl )
        {
            switch ( errorcode )
            {
                // The templates keep [OBJECT] and [VALUE] as literal placeholders, and this method
                // does not fill them in.
                case HEARTBEAT_TIMESPAN_NEGATIVEERROR:
                    return "Invalid HeartBeat entry set by '[OBJECT]', TimeSpan value is '[VALUE]' but TimeSpan cannot be negative.";
                case WARN_HEARTBEAT_TIMESPAN_ZERO:
                    return "Invalid HeartBeat entry set by '[OBJECT]' which will never happen, TimeSpan is Zero and endTime is at MaxValue";
            }

            // A code with no template gives an empty string.
            return "";
        }

        public override bool IsError( int errorCode )
        {
            if ( errorCode >= ERROR_BASE & errorCode < WARN_BASE )
            {
                return true;
            }

            return false;
        }

        public override bool IsWarning( int errorCode )
        {
            if ( errorCode >= WARN_BASE & errorCode < INFO_BASE )
            {
                return true;
            }

            return false;
        }

        public override bool IsInfo( int errorCode )
        {
            // There is no upper bound, so any code from 6080 upward is info, while codes below
            // 6050 are neither error, warning nor info here.
            return errorCode >= INFO_BASE;
        }
    }
}
