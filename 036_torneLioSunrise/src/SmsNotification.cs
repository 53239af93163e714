using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using ozConnectionAPI;
using torneLioSunrise;

// The Parlay X 3.1 SMS notification interface: the operator calls notifySmsReception for an
// incoming SMS and notifySmsDeliveryReceipt for the receipt of a sent one. Child elements are
// unqualified, as in the Parlay X schemas.

public interface SmsNotification
{
    notifySmsReceptionResponse notifySmsReception(notifySmsReceptionRequest request);

    notifySmsDeliveryReceiptResponse1 notifySmsDeliveryReceipt(notifySmsDeliveryReceiptRequest request);
}

[XmlRoot("notifySmsReception", Namespace = "http://www.csapi.org/schema/parlayx/sms/notification/v3_1/local")]
public class notifySmsReceptionRequest
{
    [XmlElement(Form = XmlSchemaForm.Unqualified)] public string correlator;
    [XmlElement(Form = XmlSchemaForm.Unqualified)] public SmsMessage message;
}

public class SmsMessage
{
    [XmlElement(Form = XmlSchemaForm.Unqualified)] public string message;
    [XmlElement(Form = XmlSchemaForm.Unqualified)] public string senderAddress;
    [XmlElement(Form = XmlSchemaForm.Unqualified)] public string smsServiceActivationNumber;
}

[XmlRoot("notifySmsReceptionResponse", Namespace = "http://www.csapi.org/schema/parlayx/sms/notification/v3_1/local")]
public class notifySmsReceptionResponse
{
}

[XmlRoot("notifySmsDeliveryReceipt", Namespace = "http://www.csapi.org/schema/parlayx/sms/notification/v3_1/local")]
public class notifySmsDeliveryReceiptRequest
{
    [XmlElement(Form = XmlSchemaForm.Unqualified)] public string correlator;
    [XmlElement(Form = XmlSchemaForm.Unqualified)] public DeliveryInformation deliveryStatus;
}

/// <summary>
/// deliveryStatus: DeliveredToTerminal, DeliveredToNetwork, DeliveryUncertain, DeliveryImpossible,
/// MessageWaiting or DeliveryNotificationNotSupported.
/// </summary>
public class DeliveryInformation
{
    [XmlElement(Form = XmlSchemaForm.Unqualified)] public string address;
    [XmlElement(Form = XmlSchemaForm.Unqualified)] public string deliveryStatus;
}

[XmlRoot("notifySmsDeliveryReceiptResponse", Namespace = "http://www.csapi.org/schema/parlayx/sms/notification/v3_1/local")]
public class notifySmsDeliveryReceiptResponse
{
}

namespace torneLioSunrise
{
    /// <summary>
    /// Hands the operator's notifications to the connection they are for: an incoming SMS to the
    /// one registered under its service number (else Main.Instance), a receipt to Main.Instance as
    /// a report on the message sent to its address (the CallbackId OnSubmit sets).
    /// </summary>
    public class SmsNotificationService : SmsNotification
    {
        public notifySmsReceptionResponse notifySmsReception(notifySmsReceptionRequest request)
        {
            string receiver = Number(request.message.smsServiceActivationNumber);
            Main connection;
            if (Main.Instances == null || !Main.Instances.TryGetValue(receiver.TrimStart('+'), out connection) && !Main.Instances.TryGetValue(receiver, out connection))
            {
                connection = Main.Instance;
            }
            connection.SmsServer.MessageReceived(new OzConnectionSMS {
                Sender = Number(request.message.senderAddress),
                Receiver = receiver,
                MessageData = request.message.message,
                MessageType = "SMS:TEXT"
            });
            return new notifySmsReceptionResponse();
        }

        public notifySmsDeliveryReceiptResponse1 notifySmsDeliveryReceipt(notifySmsDeliveryReceiptRequest request)
        {
            DeliveryStatus status;
            switch (request.deliveryStatus.deliveryStatus)
            {
                case "DeliveredToTerminal": status = DeliveryStatus.Delivered; break;
                case "DeliveryImpossible": status = DeliveryStatus.Failed; break;
                case "DeliveredToNetwork": status = DeliveryStatus.Buffered; break;
                default: status = DeliveryStatus.Unknown; break;
            }
            Main.Instance.SmsServer.DeliveryReportReceived(new OzConnectionDeliveryReport {
                ReferenceMessageId = Number(request.deliveryStatus.address),
                Receiver = Number(request.deliveryStatus.address),
                StatusCode = status,
                StatusMessage = request.deliveryStatus.deliveryStatus,
                ReceivedTime = DateTime.Now
            });
            return new notifySmsDeliveryReceiptResponse1(new notifySmsDeliveryReceiptResponse());
        }

        /// <summary>
        /// "tel:+41..." is "+41...".
        /// </summary>
        private static string Number(string address)
        {
            return (address ?? "").Replace("tel:", "");
        }
    }
}
