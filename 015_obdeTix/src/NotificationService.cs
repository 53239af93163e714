/*
 * Receives inbound message notifications over SOAP, logs them, and passes each one to a connection
 * instance as either a delivery report or an ordinary SMS. notifyMessageReception first logs a
 * summary built by RequestToString. It then picks the instance from the digits of the registration
 * identifier, falling back to the default connection, and tests the body for the ID:<id>
 * STAT:<status> form. Matching bodies become delivery reports and all other bodies become SMS
 * objects, and both are handed to the chosen instance's SMS server.
 */
using System;
using CyneTra;
using ozConnectionAPI;
using System.Text;
using System.Text.RegularExpressions;

namespace obdeTix
{

    public  class NotificationService : NotificationServiceSoap
    {

        /// <summary>
        /// Builds a one-line log summary that skips every null part, so it can run before any field
        /// is checked; a null request gives an empty string.
        /// </summary>
        private static string RequestToString(notifyMessageReceptionRequest request)
        {
            StringBuilder MyRequest = new StringBuilder("");
            if (request != null)
            {
                if (request.registrationIdentifier != null)
                    MyRequest.Append("Regid: " + request.registrationIdentifier);
                
                if (request.messageRef != null)
                {

                    // Priority is an enum, so it is appended whenever messageRef exists, even when
                    // the sender did not set it.
                    MyRequest.Append(" Priority: " + request.messageRef.priority.ToString());
                    if (request.messageRef.senderAddress !=null)
                        MyRequest.Append(" Sender: " + request.messageRef.senderAddress.value);

                    if (request.messageRef.messageRefIdentifier !=null)
                        MyRequest.Append(" RefID: " + request.messageRef.messageRefIdentifier);

                    if (request.messageRef.messageServiceActivationNumber !=null)
                        MyRequest.Append(" Service number: " + request.messageRef.messageServiceActivationNumber);
                
                    if (request.messageRef.subject !=null)
                        MyRequest.Append(" Subject: " + request.messageRef.subject);

                    if (request.messageRef.message != null)
                        MyRequest.Append(" Message: " + request.messageRef.message);
                    
                }
                    
            }
            return MyRequest.ToString();
        }
        #region NotificationServiceSoap Members

        
        
        public notifyMessageReceptionResponse notifyMessageReception(notifyMessageReceptionRequest request)
        {

            /* 
                notifyMessageReceptionRequest request
                string registrationIdentifier
                messageRef
                string messageRefIdentifier
                string messageServiceActivationNumber
                EndUserIdentifier senderAddress
                    string value
                string subject
                enum priority {default, low, normal, high}
                string message
             */
			Main instance = Main.DefaultConnection;
             
			notifyMessageReceptionResponse myResponse=null;
             try
             {
                 instance.MyError.Report(OzError.INFO_VIP_INBOUNDMESSAGE, "MSG",RequestToString(request));
                 
                 String Message = request.messageRef.message;
                 // Removes the tel: prefix and puts a plus sign in front, so tel:4912345 becomes
                 // +4912345; a missing messageRef or senderAddress throws here and ends in the
                 // warning below.
                 String sender = "+" + request.messageRef.senderAddress.value.Replace("tel:", "");
                 string service = "";
                 if (request.messageRef.messageServiceActivationNumber != null)
                 {
                    service = request.messageRef.messageServiceActivationNumber.Replace("tel:", "");
                 }
                 // Keeps only the digits, so reg-12 gives the key 12; an empty key or one not
                 // found in Main.Instances leaves the default connection in charge.
                 string instancekey = Regex.Replace(request.registrationIdentifier, "[^0-9]", "");
                 if (instancekey != null && instancekey.Length > 0 && Main.Instances.ContainsKey(instancekey))
                     instance = Main.Instances[instancekey];

                 // Delivery report processing
                 Match m = Regex.Match(Message, "^ID:([^ ][^ ]*) STAT:(.*)");
                                  
                // For ID:a1b2 STAT:Delivered the first group is a1b2 and the second is Delivered;
                // a body that does not start with ID: is treated as a normal message.
                if (m.Success)
                {
                    // this is a delivery notification
                    GroupCollection g = m.Groups;
                    string messageid = g[1].ToString();
                    string status = g[2].ToString();

                    OzConnectionDeliveryReport d = new OzConnectionDeliveryReport();
                    // The report's receiver is the handset that sent the notification, and its
                    // sender is this instance's own number.
                    d.Receiver = sender;
                    d.Sender = instance.SmsServer.PhoneNum;
                    d.ReferenceMessageId = messageid;
                    d.StatusCode = ozConnectionAPI.DeliveryStatus.Unknown;
                    // Only Delivered and DeliveryImpossible change the status; every other text
                    // stays Unknown, and such a report is then not forwarded.
                    switch (status)
                    {
                        case "Delivered":
                            d.StatusCode = ozConnectionAPI.DeliveryStatus.Delivered;
                            break;
                        case "DeliveryImpossible":
                            d.StatusCode = ozConnectionAPI.DeliveryStatus.Failed;
                            break;
                        case "DeliveryUncertain":
                        case "MessageWaiting":
                            d.StatusCode = ozConnectionAPI.DeliveryStatus.Unknown;
                            break;
                    }
                    d.StatusMessage = Message;
                    d.ReceivedTime = DateTime.Now;
                    d.SentTime = DateTime.Now;
                    

					// send to appropriate connection
					if (d.StatusCode != ozConnectionAPI.DeliveryStatus.Unknown)
					{
						instance.SmsServer.DeliveryReportReceived(d);
					}


                }
                else
                {
                    // normal message
                    OzConnectionSMS sms = new OzConnectionSMS();

                    sms.Sender = sender;
                    // The receiver is the service number without its tel: prefix, or an empty
                    // string when the request has none.
                    sms.Receiver = service;
                    sms.MessageData = Message;

					instance.SmsServer.MessageReceived(sms);

                }

            }
            catch (Exception e)
            {
                // Failures, including a null request, are logged as warnings on whichever instance
                // had been chosen by then and are not passed back to the SOAP caller.
                instance.MyError.Report(OzError.WARN_VIP_INVALIDMESSAGE_RECEIVED, "MSG", e.Message);
            }
            // The caller gets the same empty response whether or not processing succeeded.
            myResponse  = new notifyMessageReceptionResponse();
            return myResponse;
        }


        #endregion

    }
}
