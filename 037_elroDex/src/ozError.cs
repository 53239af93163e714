/*
 * Defines the driver's report codes, split into an error band starting at 4600 and an information
 * band starting at 4620, and an error log that gives each code a text template. Report hands the
 * free text to the base log under the name MSG, which matches the [MSG] placeholder in the
 * templates. IsError and IsInfo add the error band to whatever the base log already counts, so a
 * code in that band is never counted as information.
 */
namespace elroDex
{
    using CyneTra;

    /// <summary>
    ///  What the TDC driver reports. Errors are 4600-4619, the rest is information.
    /// </summary>
    public enum ReportType
    {
        OZ_EXCEPTION = 4600,
        OZ_UNKNOWNEXCEPTION = 4601,
        OZ_NULLPOINTEREXCEPTION = 4602,
        OZ_DISPOSEDEXCEPTION = 4603,
        OZ_CONFIGURATIONEXCEPTION = 4604,
        OZ_INPUTOUTPUTEXCEPTION = 4605,
        OZ_SERVICEEXCEPTION = 4606,
        OZ_WEBEXCEPTION = 4607,
        /// <summary>
        ///  Also reported as 4608 by the service host manager for a correlator no connection owns.
        /// </summary>
        OZ_ARGUMENTEXCEPTION = 4608,

        /// <summary>
        /// First information code, equal to INFO_BASE. An error code added here at 4620 or above
        /// would fall outside this class's error range in IsError.
        /// </summary>
        OZ_COM = 4620,
        OZ_CONFIGURATION = 4621,
        OZ_TODO = 4622,
        OZ_WEBSERVICE = 4623,
        OZ_SUBSCRIPTION = 4624,
        OZ_UNSUBSCRIPTION = 4625,
        OZ_POLLING = 4626,
        OZ_POLLRESULT = 4627,
        OZ_NOTIFICATION = 4628,
        OZ_DISCONNECT = 4629,
        OZ_SHUTDOWN = 4630,
    }

    /// <summary>
    ///  The result OnSubmit gives the server.
    /// </summary>
    public enum ReturnType
    {
        OK = 0,
        FAILED = 1,
    }

    /// <summary>
    ///  Error log of the TDC driver: the codes of ReportType, each with a free text.
    /// </summary>
    public class ozError : OzErrorLog
    {
        /// <summary>
        /// ERROR_BASE is inclusive and INFO_BASE exclusive: 4600 and 4619 are errors here, and 4620
        /// is not.
        /// </summary>
        private const int ERROR_BASE = 4600;
        private const int INFO_BASE = 4620;
        private const int INFO_END = 4650;

        public ozError(OzLogger defaultLogger)
            : base(defaultLogger)
        {
        }

        public string Report(int errorcode, string message)
        {
            return this.Report(errorcode, "MSG", message);
        }

        /// <summary>
        /// OZ_WEBSERVICE and OZ_SHUTDOWN get fixed texts without [MSG], so free text reported with
        /// them has no place in the template. The other information codes use [MSG] alone, so their
        /// free text is the whole message.
        /// </summary>
        public override string GetMessageDescr(int errorcode, string paramsUrl)
        {
            switch ((ReportType)errorcode)
            {
                case ReportType.OZ_EXCEPTION:
                    return "Error in [MSG]";
                case ReportType.OZ_UNKNOWNEXCEPTION:
                    return "Unknown message received: [MSG]";
                case ReportType.OZ_NULLPOINTEREXCEPTION:
                    return "Missing object: [MSG]";
                case ReportType.OZ_DISPOSEDEXCEPTION:
                    return "Object not usable: [MSG]";
                case ReportType.OZ_CONFIGURATIONEXCEPTION:
                    return "Configuration error: [MSG]";
                case ReportType.OZ_INPUTOUTPUTEXCEPTION:
                    return "Cannot [MSG]";
                case ReportType.OZ_SERVICEEXCEPTION:
                    return "TDC service error: [MSG]";
                case ReportType.OZ_WEBEXCEPTION:
                    return "Network error: [MSG]";
                case ReportType.OZ_ARGUMENTEXCEPTION:
                    return "Invalid value: [MSG]";
                case ReportType.OZ_WEBSERVICE:
                    return "Notification web service started.";
                case ReportType.OZ_SHUTDOWN:
                    return "TDC provider shut down.";
                case ReportType.OZ_COM:
                case ReportType.OZ_CONFIGURATION:
                case ReportType.OZ_TODO:
                case ReportType.OZ_SUBSCRIPTION:
                case ReportType.OZ_UNSUBSCRIPTION:
                case ReportType.OZ_POLLING:
                case ReportType.OZ_POLLRESULT:
                case ReportType.OZ_NOTIFICATION:
                case ReportType.OZ_DISCONNECT:
                    return "[MSG]";
            }
            // Codes with no case, such as 4609 to 4619 or 4631, fall through to an empty template.
            return "";
        }

        public override bool IsError(int errorCode)
        {
            // Example: 4608 lies in the band and counts as an error; 4620 counts only if the base
            // log says so.
            return base.IsError(errorCode) || (errorCode >= ERROR_BASE && errorCode < INFO_BASE);
        }

        public override bool IsInfo(int errorCode)
        {
            // A code the base calls information is dropped here whenever IsError claims it, e.g.
            // any code from 4600 to 4619.
            return base.IsInfo(errorCode) && !this.IsError(errorCode);
        }
    }
}
