using System;

namespace ozConnectionAPI
{
    /// <summary>
    /// The state of a sent message as the operator reports it. Failed/FAILED and
    /// Delivered/DELIVERED are the same values under two spellings. Sended is delivered to the destination too.
    /// </summary>
    public enum DeliveryStatus
    {
        NoStatus,
        Unknown,
        WAITING,
        Buffered,
        Sended,
        Success,
        Delivered,
        DELIVERED = Delivered,
        NotDelivered,
        Failed,
        FAILED = Failed,
        FailedAndNoMoreRetried,
        Expired,
        Rejected
    }

    /// <summary>
    /// A delivery report; ReferenceMessageId is the CallbackId of the message it reports on.
    /// </summary>
    public class OzConnectionDeliveryReport
    {
        public string ReferenceMessageId;
        public string Sender;
        public string Receiver;
        public DateTime SentTime;
        public DateTime ReceivedTime;
        public DeliveryStatus StatusCode;
        public string StatusMessage;

        public override string ToString()
        {
            return string.Format("{0} {1} -> {2}: {3} {4}", ReferenceMessageId, Sender, Receiver, StatusCode, StatusMessage);
        }
    }
}
