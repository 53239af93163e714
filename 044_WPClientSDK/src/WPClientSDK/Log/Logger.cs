/*
 * Singleton that formats a numeric code and a message into one string and raises it to
 * LogMessageReceived subscribers.
 */
using System;

namespace WPClientSDK.Log
{
    public class Logger
    {
        private static Logger instance = new Logger();

        public event EventHandler<GenericEventArgs<string>>LogMessageReceived;
        private Logger()
        { }

        public static Logger Instance
        {
            get { return Logger.instance; }
        }

        internal void LogEvent(LogCodes code, string msg)
        {
            if (LogMessageReceived!=null)
            {
                // The "d" format writes the code as its number, so a code valued 3 with message
                // "x" yields "3 - x ".
                LogMessageReceived(this, new GenericEventArgs<string>(string.Format("{0} - {1} ", code.ToString("d"),msg)));
            }
        }
    }
}
