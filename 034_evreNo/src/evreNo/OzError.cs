/*
 * Defines this connection's message codes and texts on top of OzErrorLog: errors 5681 to 5685,
 * info 5696 to 5699 and no warnings. GetMessageDescr maps each code to a template whose [MSGID]
 * and [MSG] placeholders Main fills through Report, passing other codes to the base class.
 * IsError, IsWarning and IsInfo classify codes by the three base values.
 */
using CyneTra;

namespace evreNo
{
    public class OzError : OzErrorLog
    {
        #region Errors

        /// <summary>
        /// Error codes are ERROR_BASE plus 1 to 5; IsError accepts everything from here up to
        /// WARN_BASE.
        /// </summary>
        private const int ERROR_BASE = 5680;
        public const int EVRENO_ERROR_NEGATIVERESULT = ERROR_BASE + 1; //5681
        public const int EVRENO_ERROR_ERRORWHILESENDING = ERROR_BASE + 2; //5682
        public const int EVRENO_ERROR_ERRORSTARTINGSERVICEHOST = ERROR_BASE + 3; //5683
        public const int EVRENO_ERROR_ERRORSTOPPINGSERVICEHOST = ERROR_BASE + 4; //5684
        public const int EVRENO_ERROR_NORESULT = ERROR_BASE + 5; //5685

        #endregion

        #region Warnings

        /// <summary>
        /// No warning codes are defined; the range 5690 to 5694 exists only for IsWarning.
        /// </summary>
        private const int WARN_BASE = 5690;

        #endregion

        #region Info

        private const int INFO_BASE = 5695;
        public const int EVRENO_INFO_MSGSENDING = INFO_BASE + 1; //5696
        public const int EVRENO_INFO_MSGSENDINGSUCCESS = INFO_BASE + 2; //5697
        public const int EVRENO_INFO_SERVICEHOSTSTARTED = INFO_BASE + 3; //5698
        public const int EVRENO_INFO_SERVICEHOSTSTOPPED = INFO_BASE + 4; //5699

        #endregion

        public OzError(OzLogger defaultLogger) : base(defaultLogger) {}

        /// <summary>
        /// Unknown codes, ERROR_BASE itself included, go to the base implementation; paramsUrl is
        /// not used in the switch.
        /// </summary>
        public override string GetMessageDescr(int errorcode, string paramsUrl)
        {
            switch (errorcode)
            {
                case EVRENO_ERROR_NEGATIVERESULT:
                    return "Message sending failed. SMSC Responsed with negative Response value [MSGID]. Returned status is [MSG]";
                case EVRENO_ERROR_ERRORWHILESENDING:
                    return "Message sending failed. Error occured while sending message: [MSG]";
                case EVRENO_ERROR_ERRORSTARTINGSERVICEHOST:
                    return "Error occured while starting the Service Host: [MSG]. The Service Host will not function properly.";
                case EVRENO_ERROR_ERRORSTOPPINGSERVICEHOST:
                    return "Error occured while stopping the Service Host: [MSG].";
                case EVRENO_ERROR_NORESULT:
                    return "Message sending failed. No Status result returned in response from SMSC.";
                case EVRENO_INFO_MSGSENDINGSUCCESS:
                    return "Message sending successfull. SMSC Responded with Response value [MSGID]. Returned status is [MSG]";
                case EVRENO_INFO_MSGSENDING:
                    return "Sending Message [MSGID];[MSG]";
                case EVRENO_INFO_SERVICEHOSTSTARTED:
                    return "Service Host successfully started and is listening on [MSG]";
                case EVRENO_INFO_SERVICEHOSTSTOPPED:
                    return "Service Host stopped.";
            }
            return base.GetMessageDescr(errorcode, paramsUrl);
        }


        public override bool IsError(int errorCode)
        {
            // Example: 5685 is an error, 5690 is not.
            return errorCode >= ERROR_BASE && errorCode < WARN_BASE;
        }

        public override bool IsInfo(int errorCode)
        {
            // Has no upper bound, so any code from 5695 upward, including ones this class never
            // defines, counts as info.
            return errorCode >= INFO_BASE;
        }

        public override bool IsWarning(int errorCode)
        {
            // 5690 to 5694 count as warnings even though none are defined.
            return errorCode >= WARN_BASE && errorCode < INFO_BASE;
        }
    }
}
