using System;
using System.Globalization;
using ozConnectionAPI;

namespace evreNo
{
    /// <summary>
    /// Hands each EMX status notification to the connection (Main.Instance) as a delivery report on
    /// the message whose CallbackId is its mtMessageId. deliveryStatus "Delivered" is delivered;
    /// "Failed", "Expired" and "Rejected" are final failures; any other value is not final.
    /// </summary>
    public class SmsNotificationService : SmsNotification
    {
        public void ReceiveSMSNotification(EmxSendSMSNotification receiveSMSNotification)
        {
            EmxTextMessageStatus status = receiveSMSNotification.txtMessageStatus;
            Main connection = Main.Instance;
            DeliveryStatus code;
            switch ((status.deliveryStatus ?? "").ToUpperInvariant())
            {
                case "DELIVERED": code = DeliveryStatus.Delivered; break;
                case "FAILED": code = DeliveryStatus.Failed; break;
                case "EXPIRED": code = DeliveryStatus.Expired; break;
                case "REJECTED": code = DeliveryStatus.Rejected; break;
                default: code = DeliveryStatus.NoStatus; break;
            }
            connection.SmsServer.DeliveryReportReceived(new OzConnectionDeliveryReport {
                ReferenceMessageId = status.mtMessageId.ToString(CultureInfo.InvariantCulture),
                Receiver = status.numericDestination,
                Sender = status.smsMmsOriginator == null ? null : status.smsMmsOriginator.internationalPhoneNumber,
                StatusCode = code,
                StatusMessage = String.Concat(status.deliveryStatus, " ", status.deliveryErrorCode, " ", status.completionText).Trim(),
                SentTime = DateTime.Now,
                ReceivedTime = DateTime.Now
            });
        }
    }
}

// SmsNotification.cs imports this namespace; nothing in it is used.
namespace Code
{
}
