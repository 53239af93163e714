// Stand-in for the message types of the gateway client library (mgw-client) that 015_obdeTix
// uses: a message is its attachments, sent with sendMessage, and its delivery status comes back
// from getMessageDeliveryStatus.
using System.Text;

namespace hr.tis.mgw.client.message
{
	/// <summary>
	/// What sendMessage sends: each attachment becomes one MIME part after the SOAP part.
	/// </summary>
	public interface Message
	{
		Attachment[] Attachments { get; }
		string Subject { get; }
	}

	public class Attachment
	{
		public readonly byte[] Data;
		public readonly string ContentType;

		public Attachment(byte[] data, string contentType)
		{
			Data = data;
			ContentType = contentType;
		}
	}

	/// <summary>
	/// A text message: its text as one text/plain attachment in UTF-8.
	/// </summary>
	public class SmsMessage : Message
	{
		readonly Attachment[] attachments;

		public SmsMessage(string text)
		{
			attachments = new[] { new Attachment(Encoding.UTF8.GetBytes(text ?? ""), "text/plain; charset=UTF-8") };
		}

		public Attachment[] Attachments
		{
			get { return attachments; }
		}

		public string Subject
		{
			get { return null; }
		}
	}

	/// <summary>
	/// ParlayX MessagePriority as sent; NORMAL is "Normal" on the wire.
	/// </summary>
	public enum Priority
	{
		NORMAL
	}

	/// <summary>
	/// The delivery status of one receiver. The service's Delivered is SUCCESS, DeliveryImpossible
	/// DELIVERY_IMPOSSIBLE, MessageWaiting and DeliveryUncertain PENDING_DELIVERY; anything else FAILED.
	/// </summary>
	public enum Status
	{
		SUCCESS,
		DELIVERY_IMPOSSIBLE,
		PENDING_DELIVERY,
		FAILED
	}

	public class DeliveryStatusInfo
	{
		public Status Status;
		public string EndUserAddress;
	}
}
