/*
 * Holds error codes built from one base, plus a log subclass whose three checks return false for
 * any code.
 */
using CyneTra;

namespace torneLioEAIF
{
    class OzError : OzErrorLog
    {
        /// <summary>
        /// Each code adds an offset to this base, so the connect error is 4853 and the request
        /// error is 4854.
        /// </summary>
        private const int ERROR_BASE = 4850;

        //ERRORS
        public const int ERROR_HTTP_CANNOTCONNECT = ERROR_BASE + 3;
        public const int ERROR_CLIENT_REQUEST = ERROR_BASE + 4;

        public OzError(OzLogger defaultLogger)
            : base(defaultLogger)
        {

        }

        public override bool IsError(int errorCode)
        {
            return false;
        }

        public override bool IsWarning(int errorCode)
        {
            return false;
        }

        public override bool IsInfo(int errorCode)
        {
            return false;
        }
    }
}
