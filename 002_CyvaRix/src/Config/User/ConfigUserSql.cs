/*
 * Extends the shared user settings with the fields for the Sql type, which ConfigUser.Create
 * returns for UserTypes.Sql. The fields hold a connection string and provider name, a select for
 * messages to send, and update statements for the sending, sent, not sent, delivered and
 * undelivered states. They also hold an insert for received messages and limits for poll message
 * count, queue size, command timeout and poll interval. Three from/to pairs of replacement strings
 * and several logging and connection flags complete it, all starting at their defaults.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.User
{
    [DataContract(Namespace = "http://www.smsgateway.example")]
    public class ConfigUserSql : ConfigUser
    {
        [DataMember]
        [ConfigName("DatabaseConnectionString")]
        public string DatabaseConnectionString;

        [DataMember]
        [ConfigName("DatabaseProviderType")]
        public string DatabaseProviderType;
        
        [DataMember]
        [ConfigName("SQLSelectSendString")]
        public string SqlSelectSendString;

        [DataMember]
        [ConfigName("SQLPollMessageNum")]
        public int SqlPollMessageNum;

        [DataMember]
        [ConfigName("MaxQueueSize")]
        public int MaxQueueSize;

        /// <summary>
        /// The key is SQLCOMMANDTIMEOUT in capitals, while the DataMember name follows the field
        /// name, SqlCommandTimeout.
        /// </summary>
        [DataMember]
        [ConfigName("SQLCOMMANDTIMEOUT")]
        public int SqlCommandTimeout;

        [DataMember]
        [ConfigName("SQLUpdateSendingString")]
        public string SqlUpdateSendingString;

        [DataMember]
        [ConfigName("SQLUpdateSentString")]
        public string SqlUpdateSentString;

        [DataMember]
        [ConfigName("SQLUpdateNotSentString")]
        public string SqlUpdateNotSentString;

        [DataMember]
        [ConfigName("SQLUpdateDeliveredString")]
        public string SqlUpdateDeliveredString;

        [DataMember]
        [ConfigName("SQLUpdateUndeliveredString")]
        public string SqlUpdateUndeliveredString;

        [DataMember]
        [ConfigName("SQLInsertReceivedString")]
        public string SqlInsertReceivedString;

        [DataMember]
        [ConfigName("SQLDateTimeFormat")]
        public string SqlDateTimeFormat;

        [DataMember]
        [ConfigName("LogSelects")]
        public bool LogSelects;

        [DataMember]
        [ConfigName("AllowUnicodeTemplates")]
        public bool AllowUnicodeTemplates;

        [DataMember]
        [ConfigName("LogUpdates")]
        public bool LogUpdates;

        [DataMember]
        [ConfigName("UseDailySQL")]
        public bool UseDailySql;

        [DataMember]
        [ConfigName("ConnectionSending")]
        public bool ConnectionSending;

        [DataMember]
        [ConfigName("ConnectionReceiving")]
        public bool ConnectionReceiving;

        /// <summary>
        /// The pairs share a number suffix: From1 goes with To1, and so on up to 3. Nothing in this
        /// class enforces that both halves of a pair are set.
        /// </summary>
        [DataMember]
        [ConfigName("SQLValueReplaceFrom1")]
        public string SqlValueReplaceFrom1;

        [DataMember]
        [ConfigName("SQLValueReplaceTo1")]
        public string SqlValueReplaceTo1;

        [DataMember]
        [ConfigName("SQLValueReplaceFrom2")]
        public string SqlValueReplaceFrom2;

        [DataMember]
        [ConfigName("SQLValueReplaceTo2")]
        public string SqlValueReplaceTo2;

        [DataMember]
        [ConfigName("SQLValueReplaceFrom3")]
        public string SqlValueReplaceFrom3;

        [DataMember]
        [ConfigName("SQLValueReplaceTo3")]
        public string SqlValueReplaceTo3;

        [DataMember]
        [ConfigName("PollInterval")]
        public int PollInterval;

    }
}
