/*
 * Carries a device error to event handlers as a message, a recoverable flag and a numeric code.
 * The values are set only through a constructor and are read-only afterwards.
 */
using System;

namespace Evvofen.Audio {
    public class AudioDeviceErrorEventArgs : EventArgs {
        public bool Recoverable {
            get;
            private set;
        }
        public string ErrorMessage {
            get;
            private set;
        }
        public int ErrorCode {
            get;
            private set;
        }
        /// <summary>
        /// The two-argument form stores 0 as the error code.
        /// </summary>
        public AudioDeviceErrorEventArgs(bool recoverable, string errorMessage)
            : this(recoverable, errorMessage, 0) { }
        public AudioDeviceErrorEventArgs(bool recoverable, string errorMessage, int errorCode) {
            Recoverable = recoverable;
            ErrorMessage = errorMessage;
            ErrorCode = errorCode;
        }
    }
}
