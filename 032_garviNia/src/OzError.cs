/*
 * Defines the numeric message codes for a service provider and the text that goes with each code.
 * The codes fall into three bands: errors from 5541, warnings from 5581 and info messages from
 * 5621. GetMessageDescr turns a code into a text template that may hold [MSG] or [MSGID]
 * placeholders, which this class does not fill in. The three Is* overrides sort a code into a band
 * by comparing it with the band bases, so a new code must stay inside its band to be classed
 * correctly.
 */
namespace garviNia
{
    public class OzError : CyneTra.OzErrorLog
    {
        /// <summary>
        /// Defined codes start at ERROR_BASE + 1. ERROR_BASE itself still passes IsError, but it
        /// has no text.
        /// </summary>
        const int ERROR_BASE = 5540;

        public const int GARVINIASP_ERROR_COULDNOTSTARTLISTENER            = ERROR_BASE + 1;
        public const int GARVINIASP_ERROR_COULDNOTSTOPLISTENER             = ERROR_BASE + 2;
        public const int GARVINIASP_ERROR_NONESCHEMASELECTED                = ERROR_BASE + 3;
        public const int GARVINIASP_ERROR_ERRORWHILESENDING                 = ERROR_BASE + 4;
        public const int GARVINIASP_ERROR_PARSEORFAILERROR                  = ERROR_BASE + 5;
        public const int GARVINIASP_ERROR_BODYPARSINGFAILED                 = ERROR_BASE + 6;
        public const int GARVINIASP_ERROR_INCOMINGPARSINGFAILED             = ERROR_BASE + 7;
        public const int GARVINIASP_ERROR_NOMMSATTACHMENT                   = ERROR_BASE + 8;
        public const int GARVINIASP_ERROR_HTTPHOSTCONFIG                    = ERROR_BASE + 9;
        public const int GARVINIASP_ERROR_ERRORWHILELOGIN                   = ERROR_BASE + 10;
        public const int GARVINIASP_ERROR_NOLOGINURL                        = ERROR_BASE + 11;

        /// <summary>
        /// WARN_BASE is also the exclusive upper limit of the error band. Any value from 5540 to
        /// 5579 counts as an error, even if no constant names it.
        /// </summary>
        const int WARN_BASE = 5580;

        public const int GARVINIASP_WARN_NONESCHEMASELECTED                 = WARN_BASE + 1;
        public const int GARVINIASP_WARN_BASICAUTHNOCREDENTIAL              = WARN_BASE + 2;
        public const int GARVINIASP_WARN_PROXYNOCREDENTIAL                  = WARN_BASE + 3;

        /// <summary>
        /// INFO_BASE ends the warning band. The info band has no upper limit, so a code added above
        /// 5620 is always treated as info.
        /// </summary>
        const int INFO_BASE = 5620;

        public const int GARVINIASP_INFO_LISTENERSTARTED                    = INFO_BASE + 1;
        public const int GARVINIASP_INFO_LISTENERSTOPPED                    = INFO_BASE + 2;
        public const int GARVINIASP_INFO_SENDINGSUCCESSFULL                 = INFO_BASE + 3;
        public const int GARVINIASP_INFO_ISSUEINGLOGIN                      = INFO_BASE + 4;

        public OzError(CyneTra.OzLogger defaultLogger)
            : base(defaultLogger)
        {
        }

        override public string GetMessageDescr(int errorcode, string paramsUrl)
        {
            switch (errorcode)
            {
                case GARVINIASP_INFO_LISTENERSTARTED: return "The listener has been started and is listening on [MSG].";
                case GARVINIASP_INFO_LISTENERSTOPPED: return "The listener has been stopped.";
                case GARVINIASP_INFO_SENDINGSUCCESSFULL: return "Message sending successfull. Message returned from Server: [MSG]";
                case GARVINIASP_INFO_ISSUEINGLOGIN: return "Issueing login request to [MSG].";

                // The warning 5581 and the error 5543 both cover a missing template but have
                // different texts. Whoever logs the condition chooses which code, and so which
                // severity, applies.
                case GARVINIASP_WARN_NONESCHEMASELECTED: return "No template selected. The Service provider will not function without a template.";
                case GARVINIASP_WARN_BASICAUTHNOCREDENTIAL: return "Basic authentication is selected but no username or password is given. Message sending will not function properly.";
                case GARVINIASP_WARN_PROXYNOCREDENTIAL: return "A Proxy address has been configured but there are other necessary proxy credentials missing. Message sending will not function properly.";

                case GARVINIASP_ERROR_COULDNOTSTARTLISTENER: return "Error occured while starting the HTTP listener: [MSG]. The listener will not function properly.";
                case GARVINIASP_ERROR_COULDNOTSTOPLISTENER: return "Error occured while stopping the HTTP listener: [MSG].";
                case GARVINIASP_ERROR_NONESCHEMASELECTED: return "No template selected, message sending cannot be performed.";
                case GARVINIASP_ERROR_ERRORWHILESENDING: return "Error occured while sending the HTTP request: [MSG]. The message will not be sent.";
                case GARVINIASP_ERROR_PARSEORFAILERROR: return "Message sending failed due to unknown response or response indicating send failure: [MSG]";
                case GARVINIASP_ERROR_BODYPARSINGFAILED: return "Error occured while creating the body of the HTTP request: The request body is empty.";
                case GARVINIASP_ERROR_INCOMINGPARSINGFAILED: return "Error occured while parsing the incoming request: [MSG]";
                case GARVINIASP_ERROR_NOMMSATTACHMENT: return "No MMS Attachment found in the outgoing message. Sending aborted.";
                case GARVINIASP_ERROR_HTTPHOSTCONFIG: return "Error occured during the configuration of the HTTP host: [MSG]. Message receiving will not work properly.";
                case GARVINIASP_ERROR_ERRORWHILELOGIN: return "Error occured while issueing a login request to [MSGID]: [MSG]. Message sending might not work properly.";
                case GARVINIASP_ERROR_NOLOGINURL: return "Could not issue a login request: No Login URL specified.";

                // Unknown codes, including the three base values, get an empty string instead of
                // an exception.
                default: return "";
            }
        }

        override public bool IsError(int errorCode)
        {
            // For example, 5545 gives true and 5580 gives false, because 5580 falls in the warning
            // band.
            return errorCode >= ERROR_BASE && errorCode < WARN_BASE;
        }

        override public bool IsInfo(int errorCode)
        {
            // Any value of 5620 or more counts, for example 5700. A code below 5540 is none of
            // error, warning or info.
            return errorCode >= INFO_BASE;
        }

        override public bool IsWarning(int errorCode)
        {
            // For example, 5582 (the basic-auth credential warning) gives true, and 5620 gives
            // false.
            return errorCode >= WARN_BASE && errorCode < INFO_BASE;
        }
    }
}
