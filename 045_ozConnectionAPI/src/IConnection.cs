using System.Collections.Generic;
using CyneTra;

namespace ozConnectionAPI
{
    /// <summary>
    /// What the SMS server offers one connection (a driver): the plugin reaches it as SmsServer.
    /// The server implements it, one object per connection instance.
    /// </summary>
    public interface IConnection
    {
        /// <summary>
        /// The connection's logger, configured and started by the server.
        /// </summary>
        OzLogger Logwriter { get; }

        /// <summary>
        /// Whether the communication with the operator is to be logged.
        /// </summary>
        bool CanLogComm { get; }

        /// <summary>
        /// Whether the messages sent and received are to be logged.
        /// </summary>
        bool CanLogMsgs { get; }

        string NiceName { get; }

        /// <summary>
        /// The connection's own phone number.
        /// </summary>
        string PhoneNum { get; }

        string ProductName { get; }
        string ProductVersion { get; }
        string ProductUrl { get; }

        /// <summary>
        /// The server's program directory.
        /// </summary>
        string ExeDir { get; }

        /// <summary>
        /// The directory this connection keeps its data in.
        /// </summary>
        string InstanceDir { get; }

        /// <summary>
        /// Unique id of this connection instance.
        /// </summary>
        string InstanceId { get; }

        /// <summary>
        /// Whether delivery reports are requested for the messages sent; a connection may change it
        /// while it is configured.
        /// </summary>
        bool DeliveryReportRequest { get; set; }

        /// <summary>
        /// Seconds a submit may take; a pending one (OnSubmit returned 2) unanswered by then ends as SubmitTimeoutAct.
        /// </summary>
        int SubmitTimeout { get; set; }

        /// <summary>
        /// The OnSubmit result to give when a submit timed out (0 sent, 1 failed).
        /// </summary>
        int SubmitTimeoutAct { get; }

        /// <summary>
        /// How many submits may be pending (OnSubmit returned 2) at once.
        /// </summary>
        int WindowSize { get; set; }

        bool PollingEnabled { get; }

        /// <summary>
        /// Calls the connection's OnPoll every intervalSeconds until StopPolling.
        /// </summary>
        void StartPolling(int intervalSeconds);
        void StopPolling();

        /// <summary>
        /// Hands an incoming message to the server.
        /// </summary>
        void MessageReceived(OzConnectionSMS sms);

        /// <summary>
        /// Hands a delivery report to the server; its ReferenceMessageId is the CallbackId the
        /// connection gave the sent message.
        /// </summary>
        void DeliveryReportReceived(OzConnectionDeliveryReport report);

        /// <summary>
        /// Completes a submit for which OnSubmit returned 2: accepted by the operator.
        /// </summary>
        void OnSubmitAccepted(OzConnectionSMS sms);

        /// <summary>
        /// Completes a submit for which OnSubmit returned 2: rejected, with sms.ErrorCode and
        /// sms.ErrorMessage set.
        /// </summary>
        void OnSubmitRejected(OzConnectionSMS sms);

        /// <summary>
        /// Asks the server to disconnect the connection.
        /// </summary>
        void RequestDisconnection();

        /// <summary>
        /// Tells the server the link broke and asks it to connect again.
        /// </summary>
        void ConnectionBrokenRequestReconnect();

        /// <summary>
        /// Whether the server holds the connection as connected.
        /// </summary>
        bool ConnectionStateConnnected();

        /// <summary>
        /// Hides a secret for the settings; the same as OzCypher.Encrypt(plainText, true).
        /// </summary>
        string Encrypt(string plainText);

        /// <summary>
        /// The same as OzCypher.Decrypt(cipherText, true).
        /// </summary>
        string Decrypt(string cipherText);

        /// <summary>
        /// Ids of the messages sent that still wait for a delivery report.
        /// </summary>
        IEnumerable<string> SentMessageId { get; }
    }
}
