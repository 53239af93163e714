namespace elroDex.Conversion
{
    using System;
    using ozConnectionAPI;

    /// <summary>
    ///  Converts TDC's messages to the server's and tells which messages TDC can take.
    /// </summary>
    public static class SmsConverter
    {
        /// <summary>
        ///  Why a message cannot be sent on TDC; Sendable (0) when it can.
        /// </summary>
        public enum SendableResult
        {
            Sendable = 0,
            NoReceiver = 1,
            NoBinaryContent = 2,
        }

        /// <summary>
        ///  A message needs a receiver, and a binary one its user data.
        /// </summary>
        public static SendableResult IsSendableOnTDC(OzConnectionSMS ozSms)
        {
            if (string.IsNullOrEmpty(ozSms.Receiver))
            {
                return SendableResult.NoReceiver;
            }

            if (ozSms.Encoded && string.IsNullOrEmpty(ozSms.Ud))
            {
                return SendableResult.NoBinaryContent;
            }

            return SendableResult.Sendable;
        }

        /// <summary>
        ///  A polled message. Addresses lose their "tel:" scheme.
        /// </summary>
        public static OzConnectionSMS ToOzConnectionSMS(CPS.ReveiceSmsService.SmsMessage tdcSms)
        {
            OzConnectionSMS ozSms = new OzConnectionSMS();
            ozSms.Sender = WithoutScheme(tdcSms.senderAddress);
            ozSms.Receiver = WithoutScheme(tdcSms.smsServiceActivationNumber);
            ozSms.MessageData = tdcSms.message;
            ozSms.MessageType = "SMS:TEXT";
            ozSms.SentTime = tdcSms.dateTimeSpecified ? tdcSms.dateTime : DateTime.Now;
            return ozSms;
        }

        /// <summary>
        ///  A message TDC pushed to the notification service.
        /// </summary>
        public static OzConnectionSMS ToOzConnectionSMS(CPS.notifySmsReception tdcSms)
        {
            return ToOzConnectionSMS(tdcSms.message);
        }

        internal static string WithoutScheme(string address)
        {
            if (address == null)
            {
                return string.Empty;
            }

            return address.StartsWith("tel:") ? address.Substring(4) : address;
        }
    }

    /// <summary>
    ///  Converts TDC's delivery receipts to the server's delivery reports.
    /// </summary>
    public static class DeliveryReportConverter
    {
        /// <summary>
        ///  The receipt names the message by the correlator it was sent with.
        /// </summary>
        public static OzConnectionDeliveryReport ToOzConnectionDeliveryReport(CPS.notifySmsDeliveryReceipt tdcDlr)
        {
            OzConnectionDeliveryReport dlr = new OzConnectionDeliveryReport();
            dlr.ReferenceMessageId = tdcDlr.correlator;
            dlr.ReceivedTime = DateTime.Now;
            dlr.SentTime = DateTime.Now;
            if (tdcDlr.deliveryStatus == null)
            {
                dlr.StatusCode = DeliveryStatus.Unknown;
                return dlr;
            }

            dlr.Receiver = SmsConverter.WithoutScheme(tdcDlr.deliveryStatus.address);
            dlr.StatusMessage = tdcDlr.deliveryStatus.deliveryStatus.ToString();
            switch (tdcDlr.deliveryStatus.deliveryStatus)
            {
                case CPS.DeliveryStatus.DeliveredToTerminal:
                    dlr.StatusCode = DeliveryStatus.Delivered;
                    break;
                case CPS.DeliveryStatus.DeliveryImpossible:
                    dlr.StatusCode = DeliveryStatus.Failed;
                    break;
                case CPS.DeliveryStatus.DeliveredToNetwork:
                    dlr.StatusCode = DeliveryStatus.WAITING;
                    break;
                case CPS.DeliveryStatus.MessageWaiting:
                    dlr.StatusCode = DeliveryStatus.Buffered;
                    break;
                default:
                    dlr.StatusCode = DeliveryStatus.Unknown;
                    break;
            }

            return dlr;
        }
    }
}
