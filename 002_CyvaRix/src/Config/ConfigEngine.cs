/*
 * Carries the engine-wide settings as one WCF data contract, which IWebserviceAPI.EngineConfig
 * accepts and EngineGetConfig returns. The settings cover database connections and SQL statement
 * text, SQL logging, feature switches, SMTP, POP3 and delivery-report options, listening ports and
 * message lifetime. Every field is public, has no initializer and pairs a DataMember with a
 * ConfigName key, so an instance only holds values and has no logic of its own. No member sets an
 * Order, so DataContractSerializer writes the members alphabetically, and moving fields around in
 * this class does not change the wire layout.
 */
using System.Runtime.Serialization;
using CyvaRix.Config.Types;

namespace CyvaRix.Config
{
    /// <summary>
    /// All data contracts here use the same namespace text. A peer that serializes these types must
    /// use identical text, or the serializer will not recognize the elements.
    /// </summary>
    [DataContract(Namespace = "http://www.ozekisms.com")]
    public class ConfigEngine
    {
        /// <summary>
        /// Each field has two names. DataMember sets no Name, so the field name is what goes over
        /// the wire, while ConfigName holds a separate key string. The two often differ, as with
        /// Language and its key cbLanguage, so renaming a field changes the contract even though
        /// its key stays the same.
        /// </summary>
        [ConfigName("SystemDbConnectionString")]
        [DataMember]
        public string SystemDbConnectionString;

        [ConfigName("cbLanguage")] [DataMember] public string Language;

        /// <summary>
        /// Both provider types, this one and DbProviderType, are plain strings rather than the
        /// DatabaseProviderType enum, so any text is accepted. This connection string and provider
        /// pair is separate from the DbConnectionString and DbProviderType pair further down, and
        /// this one sits next to UseSystemDb.
        /// </summary>
        [ConfigName("SystemDbProviderType")]
        [DataMember]
        public string SystemDbProviderType;

        [ConfigName("UseSystemDb")] [DataMember] public bool UseSystemDb;

        /// <summary>
        /// The nine fields from here to UpdateMessageSql hold SQL statement text under keys that
        /// start with SE. Each is null when the incoming data leaves it out.
        /// </summary>
        [ConfigName("SECreateTable")]
        [DataMember]
        public string CreateTableSql;

        [ConfigName("SELoadIndex")]
        [DataMember]
        public string LoadIndexSql;

        [ConfigName("SELoadMessages")]
        [DataMember]
        public string LoadMessagesSql;

        [ConfigName("SESaveMessages")]
        [DataMember]
        public string SaveMessagesSql;

        [ConfigName("SEDelOld")] [DataMember] public string DelOldMessagesSql;

        [ConfigName("SELoadOld")]
        [DataMember]
        public string LoadOldMessagesSql;

        [ConfigName("SEDelMessages")]
        [DataMember]
        public string DelMessagesSql;

        [ConfigName("SEMoveMessages")]
        [DataMember]
        public string MoveMessagesSql;

        [ConfigName("SEUpdateMessage")]
        [DataMember]
        public string UpdateMessageSql;

        [ConfigName("DbConnectionString")] [DataMember] public string DbConnectionString;

        [ConfigName("DbProviderType")] [DataMember] public string DbProviderType;

        /// <summary>
        /// These five SQL statements each have a key naming a message outcome: received, outbox,
        /// sent, delivered or failed. CanSqlLog sits further down as a separate switch.
        /// </summary>
        [ConfigName("SQLLogReceived")]
        [DataMember]
        public string SqlLogReceived;

        [ConfigName("SQLLogOutbox")]
        [DataMember]
        public string SqlLogOutbox;

        [ConfigName("SQLLogSent")]
        [DataMember]
        public string SqlLogSent;

        [ConfigName("SQLLogDelivered")]
        [DataMember]
        public string SqlLogDelivered;

        [ConfigName("SQLLogFailed")]
        [DataMember]
        public string SqlLogFailed;

        [ConfigName("SQLDateTimeFormat")]
        [DataMember]
        public string SqlDateTimeFormat;

        /// <summary>
        /// The three From/To pairs are numbered, and From1 belongs with To1, From2 with To2, and so
        /// on. A fourth pair would need two new fields and two new keys.
        /// </summary>
        [ConfigName("SQLValueReplaceFrom1")]
        [DataMember]
        public string SqlValueReplaceFrom1;

        [ConfigName("SQLValueReplaceTo1")]
        [DataMember]
        public string SqlValueReplaceTo1;

        [ConfigName("SQLValueReplaceFrom2")]
        [DataMember]
        public string SqlValueReplaceFrom2;

        [ConfigName("SQLValueReplaceTo2")]
        [DataMember]
        public string SqlValueReplaceTo2;

        [ConfigName("SQLValueReplaceFrom3")]
        [DataMember]
        public string SqlValueReplaceFrom3;

        [ConfigName("SQLValueReplaceTo3")]
        [DataMember]
        public string SqlValueReplaceTo3;

        [ConfigName("CanSQLLog")] [DataMember] public bool CanSqlLog;

        [ConfigName("UsePersistentQueues")]
        [DataMember]
        public bool UsePersistentQueues;

        [ConfigName("UseWindowsEventLog")]
        [DataMember]
        public bool UseWindowsEventLog;

        [ConfigName("UseHTTPSGUI")] [DataMember] public bool UseHttpsGUI;

        [ConfigName("AddressBookFile")] [DataMember] public string AddressBookFile;

        [ConfigName("MessageTemplateFile")]
        [DataMember]
        public string MessageTemplateFile;

        [ConfigName("DisplayStackTraceOnErrors")]
        [DataMember]
        public bool DisplayStackTraceOnErrors;

        [ConfigName("CopyStatusReports")]
        [DataMember]
        public bool CopyStatusReports;

        [ConfigName("MatchStatusReports")]
        [DataMember]
        public bool MatchStatusReports;

        [ConfigName("LogRoutingDecisions")]
        [DataMember]
        public bool LogRoutingDecisions;

        [ConfigName("DelForwardedMessages")]
        [DataMember]
        public bool DelForwardedMessages;

        [ConfigName("LogReceivedForEachUser")]
        [DataMember]
        public bool LogReceivedForEachUser;

        [ConfigName("APISecure")] [DataMember] public bool APISecure;

        [ConfigName("LogHTTPAPICommunication")]
        [DataMember]
        public bool LogHttpApiCommunication;

        /// <summary>
        /// No member is IsRequired, so a payload that omits an int or bool leaves it at 0 or false.
        /// This class stores whatever value arrives, including a negative UserQueueSize.
        /// </summary>
        [ConfigName("UserQueueSize")] [DataMember] public int UserQueueSize;

        [ConfigName("ResendTryCount")] [DataMember] public int ResendTryCount;

        [ConfigName("Listen")] [DataMember] public int Listen;

        [ConfigName("useSMTPAuth")]
        [DataMember]
        public bool UseSmtpAuth;

        [ConfigName("usePOP3")] [DataMember] public bool UsePop3;

        [ConfigName("useSMTP")] [DataMember] public bool UseSmtp;

        [ConfigName("useSMPP")] [DataMember] public bool UseSmpp;

        [ConfigName("useSMTPLog")]
        [DataMember]
        public bool UseSmtpLog;

        [ConfigName("useSMTPDeliveredToHandsetReporting")]
        [DataMember]
        public bool UseSmtpDeliveredToHandsetReporting;

        [ConfigName("useSMTPDeliveredToNetworkReporting")]
        [DataMember]
        public bool UseSmtpDeliveredToNetworkReporting;

        [ConfigName("useSMTPResponseRouting")]
        [DataMember]
        public bool UseSmtpResponseRouting;

        /// <summary>
        /// The SMTP delivery-report server group has a host string, an int port, username and
        /// password strings, and bool switches for using credentials and SSL. The client
        /// certificate is held as a string.
        /// </summary>
        [ConfigName("SMTPDeliveryReportServer")]
        [DataMember]
        public string SmtpDeliveryReportServer;

        [ConfigName("SMTPDeliveryReportServerPort")]
        [DataMember]
        public int SmtpDeliveryReportServerPort;

        [ConfigName("SMTPDeliveryReportServerUsername")]
        [DataMember]
        public string SmtpDeliveryReportServerUsername;

        [ConfigName("SMTPDeliveryReportServerPassword")]
        [DataMember]
        public string SmtpDeliveryReportServerPassword;

        [ConfigName("SMTPDeliveryReportServerUseCredential")]
        [DataMember]
        public bool SmtpDeliveryReportServerUseCredential;

        [ConfigName("SMTPDeliveryReportServerUseSSL")]
        [DataMember]
        public bool SmtpDeliveryReportServerUseSsl;

        [ConfigName("SMTPDeliveryReportServerClientCertificate")]
        [DataMember]
        public string SmtpDeliveryReportServerClientCertificate;

        [ConfigName("SMTPDNSHostName")]
        [DataMember]
        public string SmtpDnsHostName;

        [ConfigName("SMTPEMAILSUBJECT")]
        [DataMember]
        public string SmtpEmailSubject;

        [ConfigName("SMTPEMAILBODY")]
        [DataMember]
        public string SmtpEmailBody;

        [ConfigName("usePOP3Log")]
        [DataMember]
        public bool UsePop3Log;

        [ConfigName("useSQLFile")] [DataMember] public bool UseSqlFile;

        [ConfigName("useSMTPMessageTextLimit")]
        [DataMember]
        public bool UseSMmtpMessageTextLimit;

        [ConfigName("createDefaultRouteForNewUsers")]
        [DataMember]
        public bool CreateDefaultRouteForNewUsers;

        [ConfigName("SMTPMessageTextLimit")]
        [DataMember]
        public int SmtpMessageTextLimit;

        [ConfigName("SMTPPort")] [DataMember] public int SmtpPort;

        /// <summary>
        /// SmtpContent is the MailContent enum, serialized by member name (Subject, Body,
        /// SubjectAndBody). Renaming an enum member breaks existing data, while reordering the
        /// members only changes their ordinals.
        /// </summary>
        [ConfigName("SMTPContent")]
        [DataMember]
        public MailContent SmtpContent;

        [ConfigName("POP3Port")] [DataMember] public int Pop3Port;

        [ConfigName("POP3Domain")] [DataMember] public string Pop3Domain;

        [ConfigName("ListenGUI")] [DataMember] public int ListenGUI;

        [ConfigName("HTTPSGUI")] [DataMember] public int HttpsGUI;

        [ConfigName("APIHost")] [DataMember] public string ApiHost;

        [ConfigName("APIPort")] [DataMember] public int ApiPort;

        [ConfigName("CBLogReportingQueries")]
        [DataMember]
        public bool LogReportingQueries;

        [ConfigName("CBMessageLoopProtection")]
        [DataMember]
        public bool MessageLoopProtection;

        [ConfigName("MaxLifeSpanOfMessagesInDays")]
        [DataMember]
        public int MaxLifeSpanOfMessagesInDays;
    }
}
