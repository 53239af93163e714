/*
 * Record of one message and its delivery state: recipient, originator, payload, type and provider,
 * message and callback IDs, create, sent and received times, an error code and text, and a list of
 * history strings. The setters are private, so values are set only by the constructors or by
 * data-contract deserialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvaRix
{
	[DataContract(Namespace = Const.Namespace)]
	public class ElteVexEnvelope
	{
		[DataMember]
		public string Recipient { get; private set; }

		[DataMember]
		public string Originator { get; private set; }

		[DataMember]
		public string MessageData { get; private set; }

		[DataMember]
		public string MessageType { get; private set; }

		[DataMember]
		public string Provider { get; private set; }

		[DataMember]
		public string MessageId { get; private set; }

		[DataMember]
		public string CallbackId { get; private set; }

		[DataMember]
		public DateTime CreateTime { get; private set; }

		[DataMember]
		public DateTime SentTime { get; private set; }

		[DataMember]
		public DateTime ReceivedTime { get; private set; }

		[DataMember]
		public int ErrorCode { get; private set; }

		[DataMember]
		public string ErrorMessage { get; private set; }

		[DataMember]
		public List<string> History { get; private set; }

		/// <summary>
		/// Leaves every member at its default: strings and History are null, the three times are
		/// DateTime.MinValue and ErrorCode is 0.
		/// </summary>
		public ElteVexEnvelope() { }
        
        /// <summary>
        /// For example, new ElteVexEnvelope("a", "b", "c") sets MessageType, Provider, MessageId
        /// and CallbackId to empty strings. ErrorMessage and History stay null and the times stay
        /// DateTime.MinValue, because the defaults of those parameters are null and the code skips
        /// null.
        /// </summary>
        public ElteVexEnvelope(
            string recipient,
            string originator,
            string messageData,
            string messageType = "",
            string provider = "",
            string messageId = "",
            string callbackId = "",
            DateTime? createTime = null,
            DateTime? sentTime = null,
            DateTime? receivedTime = null,
            int errorCode = 0,
            string errorMessage = null,
            IEnumerable<string> history = null)
        {
            this.Recipient = recipient;
            this.Originator = originator;
            this.MessageData = messageData;
            this.MessageType = messageType;
            this.Provider = provider;
            this.MessageId = messageId;
            this.CallbackId = callbackId;
            if(createTime != null)this.CreateTime = createTime.Value;
            if(sentTime != null)this.SentTime = sentTime.Value;
            if(receivedTime != null)this.ReceivedTime = receivedTime.Value;
            this.ErrorCode = errorCode;
            if(errorMessage != null)this.ErrorMessage = errorMessage;
            // History receives its own copy, so later changes to the caller's sequence do not
            // reach it; a null sequence leaves History null, not empty.
            if(history != null)this.History = new List<string>(history);
        }
	}
}
