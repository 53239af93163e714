namespace elroDex
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    ///  The TDC driver's configuration, as OnConfigure reads it.
    /// </summary>
    public class TDCCPSConnectionSettings
    {
        public string Username;
        public string Password;

        /// <summary>
        ///  Base address of the notification service TDC calls; ServiceName is appended.
        /// </summary>
        public Uri LocalEndPoint;
        public string ServiceName;

        /// <summary>
        ///  The driver's own number; incoming messages to it are subscribed.
        /// </summary>
        public string SmsServiceActivationNumber;

        /// <summary>
        ///  Minutes between two polls.
        /// </summary>
        public int PollingPeriod;
        public string DefaultCorrelator;
        public LinkedList<string> ActiveNotificationCorrelators;

        public string SmsNotificationUserIDHash;
        public string SendSmsUserIDHash;
        public string ReceiveSmsUserIDHash;

        /// <summary>
        ///  Base addresses of TDC's three services; the user id is appended.
        /// </summary>
        public string SmsNotificationURL;
        public string SendSmsURL;
        public string ReceiveSmsURL;
    }
}
