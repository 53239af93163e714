/*
 * Receives ParlayX SMS notifications and turns each one into either a delivery report or an
 * inbound message for the matching Main connection. notifySmsReception logs the request as text
 * and picks the connection by the digits of the registration identifier. A regex then separates a
 * status text of the form "ID:<id> STAT:<status>" from ordinary message text. The method answers
 * each request with an empty notifySmsReceptionResponse, including requests that fail.
 */
using System;
using System.Text;

namespace prireFen
{
    public class ParlayXImplReceiveSms : SmsNotificationBinding
    {
        /// <summary>
        /// Appends only the fields that are not null, so a null request yields an empty string and
        /// is never dereferenced.
        /// </summary>
        private static string RequestToString(notifySmsReceptionRequest request)
        {
            StringBuilder sb = new StringBuilder("");
            if (request != null)
            {
                if (request.registrationIdentifier != null)
                {
                    sb.Append("Regid: " + request.registrationIdentifier);
                }
                if (request.senderAddress != null)
                {
                    sb.Append(" Sender: " + request.senderAddress.value);
                }
                if (request.smsServiceActivationNumber != null)
                {
                    sb.Append(" Service number: " + request.smsServiceActivationNumber);
                }
                if (request.message != null)
                {
                    sb.Append(" Message: " + request.message);
                }
            }
            return sb.ToString();
        }

        public notifySmsReceptionResponse notifySmsReception(notifySmsReceptionRequest request)
        {
            // Starts with the default connection so the log call and the catch block have a
            // connection before the registration identifier is resolved.
            Main theConnection = Main.DefaultConnection;
            try
            {
                theConnection.MyError.Report(OzError.INFO_VIP_INBOUNDMESSAGE, "MSG", RequestToString(request));
                string registrationIdentifier = request.registrationIdentifier;
                string message = request.message;
                // Strips the "tel:" scheme and prefixes "+": "tel:15551234" becomes "+15551234".
                string senderPhone = "+" + request.senderAddress.value.Replace("tel:", "");
                string receivingPhone = "";
                if (request.smsServiceActivationNumber != null)
                {
                    // Unlike the sender, the receiving number gets no "+", and it stays empty when
                    // the field is absent.
                    receivingPhone = request.smsServiceActivationNumber.Replace("tel:", "");
                }
                // Keeps only digits, so "reg-42" gives "42"; an empty or unknown result leaves the
                // default connection in use.
                string digitOnlyRegid = System.Text.RegularExpressions.Regex.Replace(request.registrationIdentifier, "[^0-9]", "");
                if (!String.IsNullOrEmpty(digitOnlyRegid) && Main.Instances.ContainsKey(digitOnlyRegid))
                {
                    theConnection = Main.Instances[digitOnlyRegid];
                }


                // "ID:abc123 STAT:Delivered" gives id "abc123" and status "Delivered"; the id must
                // be non-empty without spaces, and any other text is treated as an ordinary
                // inbound SMS.
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(message, @"^ID:([^ ][^ ]*) STAT:(.*)");
                if (m.Success)
                {

                    var gc = m.Groups;
                    String msgid = gc[1].ToString();
                    String stat = gc[2].ToString();

                    ozConnectionAPI.OzConnectionDeliveryReport dr = new ozConnectionAPI.OzConnectionDeliveryReport();
                    dr.Receiver = senderPhone;
                    dr.Sender = theConnection.SmsServer.PhoneNum;
                    dr.ReferenceMessageId = msgid;
                    // Statuses not listed below keep this WAITING default.
                    ozConnectionAPI.DeliveryStatus statusCode = ozConnectionAPI.DeliveryStatus.WAITING;
                    switch (stat)
                    {
                        case "Delivered": statusCode = ozConnectionAPI.DeliveryStatus.DELIVERED; break;
                        case "DeliveryImpossible": statusCode = ozConnectionAPI.DeliveryStatus.FAILED; break;
                        case "DeliveryUncertain": statusCode = ozConnectionAPI.DeliveryStatus.WAITING; break;
                        case "MessageWaiting": statusCode = ozConnectionAPI.DeliveryStatus.WAITING; break;
                        default: break;
                    }
                    dr.StatusCode = statusCode;
                    dr.StatusMessage = message;
                    dr.ReceivedTime = DateTime.Now;
                    dr.SentTime = DateTime.Now;
                    // Only final results, DELIVERED or FAILED, are forwarded, so waiting and
                    // unrecognised statuses are dropped.
                    if (statusCode != ozConnectionAPI.DeliveryStatus.WAITING)
                    {
                        theConnection.SmsServer.DeliveryReportReceived(dr);
                    }
                }
                else
                {
                    ozConnectionAPI.OzConnectionSMS sms = new ozConnectionAPI.OzConnectionSMS();
                    sms.Sender = senderPhone;
                    sms.Receiver = receivingPhone;
                    sms.MessageData = message;
                    theConnection.SmsServer.MessageReceived(sms);
                }
            }
            catch (Exception e)
            {
                // Any exception while parsing or forwarding, such as from a missing sender
                // address, is logged as a warning instead of reaching the caller, and the reply
                // below is still returned.
                theConnection.MyError.Report(OzError.WARN_VIP_INVALIDMESSAGE_RECEIVED, "MSG", e.Message);
            }
            notifySmsReceptionResponse rep = new notifySmsReceptionResponse();
            return rep;
        }

    }
}
