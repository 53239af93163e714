/*
 * Carries one SMS through the server and converts it between the folder record, the service
 * envelope and the application and connection plugins' message classes. ToRecord and FromRecord
 * round-trip every field as text, and Submit and Receive use that round trip to make independent
 * copies. The other From methods copy only addresses, data and type, leaving id, times and status
 * at their defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CyneTra;
using CyvaRix;
using ozApplicationAPI;
using ozConnectionAPI;
using ozDatabase;

namespace ozSMSServer
{
    /// <summary>
    /// A message as the server keeps it in a user's folder; converts to the folder record, the service's
    /// envelope and the plugins' message classes. A binary SMS is of type SMS:BINARY, its MessageData the
    /// user data header and the user data in hex, header first.
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Strings start empty rather than null, and the type starts as plain text.
        /// </summary>
        public string MessageId = "", Recipient = "", Originator = "", MessageData = "", MessageType = "SMS:TEXT";
        public string Provider = "", CallbackId = "", ErrorMessage = "";
        /// <summary>
        /// Unset times keep DateTime's default value; Submit sets CreateTime.
        /// </summary>
        public DateTime CreateTime, SentTime, ReceivedTime;
        public int ErrorCode;
        /// <summary>
        /// Each entry should be one line: ToRecord joins entries with '\n' and FromRecord splits on
        /// it, so an entry holding a newline comes back as several.
        /// </summary>
        public List<string> History = new List<string>();

        public static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        public ozRecord ToRecord()
        {
            ozRecord rec = new ozRecord();
            rec["MessageId"] = MessageId;
            rec["Recipient"] = Recipient;
            rec["Originator"] = Originator;
            rec["MessageData"] = MessageData;
            rec["MessageType"] = MessageType;
            rec["Provider"] = Provider;
            rec["CallbackId"] = CallbackId;
            rec["ErrorMessage"] = ErrorMessage;
            // Times use the round-trip "o" format and the code the invariant culture, so
            // FromRecord reads them back unchanged whatever the machine's culture.
            rec["ErrorCode"] = ErrorCode.ToString(CultureInfo.InvariantCulture);
            rec["CreateTime"] = CreateTime.ToString("o");
            rec["SentTime"] = SentTime.ToString("o");
            rec["ReceivedTime"] = ReceivedTime.ToString("o");
            rec["History"] = string.Join("\n", History);
            return rec;
        }

        public static Message FromRecord(ozRecord rec)
        {
            // A key that is absent or holds null reads as an empty string.
            Func<string, string> get = key => rec.items.ContainsKey(key) ? rec[key] ?? "" : "";
            // RoundtripKind keeps the Local or Utc kind that "o" wrote; text that does not parse
            // leaves the default DateTime.
            Func<string, DateTime> time = key => { DateTime t; DateTime.TryParse(get(key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out t); return t; };
            int code;
            // A missing or non-numeric code becomes 0.
            int.TryParse(get("ErrorCode"), out code);
            return new Message
            {
                MessageId = get("MessageId"), Recipient = get("Recipient"), Originator = get("Originator"),
                MessageData = get("MessageData"), MessageType = get("MessageType"), Provider = get("Provider"),
                CallbackId = get("CallbackId"), ErrorMessage = get("ErrorMessage"), ErrorCode = code,
                CreateTime = time("CreateTime"), SentTime = time("SentTime"), ReceivedTime = time("ReceivedTime"),
                History = get("History").Length > 0 ? new List<string>(get("History").Split('\n')) : new List<string>()
            };
        }

        public static Message FromEnvelope(ElteVexEnvelope env)
        {
            return new Message
            {
                Recipient = env.Recipient ?? "", Originator = env.Originator ?? "", MessageData = env.MessageData ?? "",
                MessageType = string.IsNullOrEmpty(env.MessageType) ? "SMS:TEXT" : env.MessageType
            };
        }

        public ElteVexEnvelope ToEnvelope()
        {
            return new ElteVexEnvelope(Recipient, Originator, MessageData, MessageType, Provider, MessageId, CallbackId,
                CreateTime, SentTime, ReceivedTime, ErrorCode, ErrorMessage, History);
        }

        public static Message FromApplication(OzApplicationSMS sms)
        {
            return new Message
            {
                Recipient = sms.Receiver ?? "", Originator = sms.Sender ?? "", MessageData = sms.MessageData ?? "",
                MessageType = string.IsNullOrEmpty(sms.MessageType) ? "SMS:TEXT" : sms.MessageType
            };
        }

        /// <summary>
        /// The user's plugin sees the server's message id as the CallbackId that SendMessage returned.
        /// </summary>
        public OzApplicationSMS ToApplication()
        {
            return new OzApplicationSMS
            {
                MessageId = MessageId, MessageType = MessageType, Sender = Originator, Receiver = Recipient,
                MessageData = MessageData, SentTime = SentTime, ReceivedTime = ReceivedTime, OperatorNames = Provider,
                CallbackId = MessageId, ErrorMessage = ErrorMessage
            };
        }

        public static Message FromConnection(OzConnectionSMS sms)
        {
            return new Message
            {
                Recipient = sms.Receiver ?? "", Originator = sms.Sender ?? "",
                MessageData = sms.Encoded ? CyneTraStrings.ToHexString(sms.Udh + sms.Ud) : sms.MessageData ?? "",
                MessageType = sms.Encoded ? "SMS:BINARY" : string.IsNullOrEmpty(sms.MessageType) ? "SMS:TEXT" : sms.MessageType,
                CallbackId = sms.CallbackId ?? ""
            };
        }

        /// <summary>
        /// An SMS:BINARY message goes Encoded as 8-bit data: its header is the bytes its first byte counts, and that byte.
        /// </summary>
        public OzConnectionSMS ToConnection(bool deliveryReportRequest)
        {
            bool binary = MessageType == "SMS:BINARY";
            // Text messages get empty data, so header and data are empty and Encoded is false.
            string data = binary ? CyneTraStrings.FromHexString(MessageData) : "";
            // The first byte plus one, capped at the data length so Substring cannot run past the
            // end: for hex 0500030A02014849 the first byte is 5, so the header is 6 bytes and the
            // data 2; three bytes starting with 5 are all header.
            int headerLength = data.Length > 0 ? Math.Min(data.Length, data[0] + 1) : 0;
            return new OzConnectionSMS
            {
                MessageId = MessageId, MessageType = MessageType, Sender = Originator, Receiver = Recipient,
                MessageData = MessageData, CallbackId = "", Udtext = "", Udh = data.Substring(0, headerLength), Ud = data.Substring(headerLength),
                UdhPlusUd = data, Encoded = binary, Dcs = binary ? '\x04' : '\0',
                Username = "", Userpassword = "", Userstr = "", Deliveryreportrequest = deliveryReportRequest
            };
        }
    }
}
