/*
 * Maps the numeric codes of the database layer to message templates and sorts each code into
 * error, warning or info. Error codes sit just above 6000 and info codes just above 6020. IsError
 * and IsInfo judge only by these ranges, so the two base values and the gap between them decide
 * how every code is classified. GetMessageDescr returns a template whose bracketed names are left
 * unfilled.
 */
namespace ozDatabase
{
    public class ozError : CyneTra.OzErrorLog
    {

        // database errors
        private const int ERROR_BASE = 6000;
        /// <summary>
        /// Error codes run from 6001 to 6009. Any new code from 6020 upward would be classified as
        /// info rather than as an error.
        /// </summary>
        public const int ERROR_CONNECTION_ERROR = ERROR_BASE + 1;
        public const int ERROR_CANNOT_DISCONNECT = ERROR_BASE + 2;
        public const int ERROR_CANNOT_EXECUTE_SQL = ERROR_BASE + 3;
        public const int ERROR_SQLLOGGER_CANNOTDELETE_QUEUEFILE = ERROR_BASE + 4;
        public const int ERROR_SQLLOGGER_CANNOTWRITE_QUEUEFILE = ERROR_BASE + 5;
        public const int ERROR_SQLLOGGER_CANNOTREAD_QUEUEFILE = ERROR_BASE + 6;
        public const int SQL_IDDUPLICATE = ERROR_BASE + 7;
        public const int SQL_IDNOTFOUND = ERROR_BASE + 8;
        public const int SQL_EXECERROR = ERROR_BASE + 9;
        // informational messages
        private const int INFO_BASE = 6020;
        /// <summary>
        /// Info codes start at 6021 and must stay at 6020 or above to be recognised by IsInfo.
        /// </summary>
        public const int INFO_CONNECTING = INFO_BASE + 1;
        public const int INFO_CONNECTION_SUCCESSFUL = INFO_BASE + 2;
        public const int INFO_DISCONNECTED = INFO_BASE + 3;
        public const int INFO_USER_TCP_REGISTERED = INFO_BASE + 4;
        public const int INFO_USER_TCP_UNREGISTERED = INFO_BASE + 5;
        public const int INFO_SQLLOGGER_DB_RECONNECTINPROGRESS = INFO_BASE + 6;
        public const int INFO_SQL_QUERY = INFO_BASE + 7;
        public const int INFO_SQL_DISCONNECTED = INFO_BASE + 8;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="defaultLogger"></param>
        public ozError(CyneTra.OzLogger defaultLogger)
            : base(defaultLogger)
        {

        }

        /// <summary>
        /// Method to get the messages given the code and the parameters
        /// </summary>
        /// <param name="errorcode"></param>
        /// <param name="paramsUrl"></param>
        /// <returns></returns>
        public override string GetMessageDescr(int errorcode, string paramsUrl)
        {
            // Each returned text keeps placeholders such as [MSG], [SQL] or [CONNSTRING] exactly
            // as written; paramsUrl is not substituted into them here.
            switch (errorcode)
            {
                // database errors
                case INFO_CONNECTING:
                    return "Connecting to database [CONNTYPE], [CONNSTRING].";
                case INFO_CONNECTION_SUCCESSFUL:
                    return "Database connection successful.";
                case ERROR_CONNECTION_ERROR:
                    return "Database connection error: [MSG]. [CONNSTRING]";
                case INFO_DISCONNECTED:
                    return "Disconnected from database";
                case ERROR_CANNOT_DISCONNECT:
                    return "Cannot disconnect from database: [MSG]. [CONNSTRING]";
                case ERROR_CANNOT_EXECUTE_SQL:
                    return "Cannot execute SQL command. [MSG]. SQL command: [SQL] ";
                case INFO_SQLLOGGER_DB_RECONNECTINPROGRESS:
                    return "Will try to reconnect to database in [INTERVAL] seconds.";
                case ERROR_SQLLOGGER_CANNOTDELETE_QUEUEFILE:
                    return "Cannot delete SQL queue file [FILENAME]. [MSG]";
                case ERROR_SQLLOGGER_CANNOTWRITE_QUEUEFILE:
                    return "Cannot write SQL queue file [FILENAME]. [MSG]";
                case ERROR_SQLLOGGER_CANNOTREAD_QUEUEFILE:
                    return "Cannot read SQL queue file [FILENAME]. [MSG]";
                case INFO_SQL_QUERY:
                    return "[SQL]";
                case SQL_IDDUPLICATE:
                    return "Error in database: duplicate ids ([ID]). SQL Command: [COMMAND]";
                case SQL_IDNOTFOUND:
                    return "Error in database: id ([ID]) not found. SQL Command: [COMMAND]";
                case SQL_EXECERROR:
                    return "Cannot execute SQL query. [REASON]. Query: [SQL] ";
                case INFO_SQL_DISCONNECTED:
                    return "Database connection closed.";
            }
            // Codes with no case, including 6000 and 6020 themselves, get an empty message.
            return "";
        }


        public override bool IsError(int errorCode)
        {
            // For example, 6003 (ERROR_CANNOT_EXECUTE_SQL) passes both bounds and is an error,
            // while 6021 fails the upper bound. 6000 itself also counts as an error.
            if ((errorCode >= ERROR_BASE) && (errorCode < INFO_BASE))
            {
                return true;
            }
            return false;
        }

        public override bool IsWarning(int errorCode)
        {
            // No code is ever treated as a warning by this class.
            return false;
        }

        public override bool IsInfo(int errorCode)
        {
            // There is no upper bound, so any code of 6020 or more counts as info. Codes below
            // 6000 are neither error nor info.
            if (errorCode >= INFO_BASE)
            {
                return true;
            }
            return false;
        }
    }
}
