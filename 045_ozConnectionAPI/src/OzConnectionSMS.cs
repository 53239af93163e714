using System;

namespace ozConnectionAPI
{
    /// <summary>
    /// A message between the server and a connection, sent or received. Udh, Ud and UdhPlusUd are
    /// binary strings (one byte per char), valid when Encoded is set.
    /// </summary>
    public class OzConnectionSMS
    {
        public enum ValidityPeriodFormat { None, RelativeTime, AbsolteTime }

        public string MessageId;
        public string MessageType;
        public string Sender;
        public string Receiver;
        public string MessageData;
        /// <summary>
        /// The operator's id of the message; delivery reports refer to it.
        /// </summary>
        public string CallbackId;
        public bool Encoded;
        public string Udh;
        public string Ud;
        public string UdhPlusUd;
        public char Udl;
        public char Dcs;
        public char Pid;
        /// <summary>
        /// Readable text of a multipart GSM message.
        /// </summary>
        public string Udtext;
        public string Username;
        public string Userpassword;
        public string Userstr;
        public bool Deliveryreportrequest;
        public bool Tpmms;
        public bool Tprp;
        public ValidityPeriodFormat Validityperiodformat;
        public TimeSpan Validityperiodrel;
        public DateTime Validityperiodabs;
        public TimeSpan Firstdeliveryrel;
        public DateTime Firstdeliveryabs;
        public DateTime SentTime;
        public string TagOptional;
        /// <summary>
        /// The server numbers each connection's submits from 1.
        /// </summary>
        public int SequenceNumber;
        public int ErrorCode;
        public string ErrorMessage;

        public override string ToString()
        {
            return string.Format("{0} {1} -> {2}: {3}", MessageId, Sender, Receiver, Encoded ? "(binary)" : MessageData);
        }
    }
}
