using System;

namespace ozDatabase
{
    /// <summary>
    /// DatabaseError event args definition
    /// </summary>
    public class ConnectionErrorEventArgs : EventArgs
    {
        /// <summary>
        /// The code is expected to be one of the ozError constants.
        /// </summary>
        public int ErrorCode;
        public String ErrorMessage;
    }
}
