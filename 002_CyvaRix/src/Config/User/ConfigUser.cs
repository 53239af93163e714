/*
 * Holds the settings shared by every user connection type and builds the matching subclass from a
 * type name or a UserTypes value. Create(String) upper-cases the name in GetType, maps it to a
 * UserTypes member, and passes that member to Create(UserTypes), which returns a new subclass
 * instance with default field values. Unlike the driver names, every accepted name here is its
 * enum member's name in capitals, so any casing of the member name works. The KnownType list
 * covers every class that Create can return, letting DataContract serialization carry a derived
 * instance through a ConfigUser-typed reference.
 */
using System;
using System.Runtime.Serialization;
using CyvaRix.Config.Types;

namespace CyvaRix.Config.User
{
    /// <summary>
    /// If a subclass is added to Create but not listed here, DataContractSerializer throws a
    /// SerializationException when it meets that subclass where a ConfigUser is expected.
    /// </summary>
    [KnownType(typeof(ConfigUserHttpServer))]
    [KnownType(typeof(ConfigUserAppstarter))]
    [KnownType(typeof(ConfigUserAutoreply))]
    [KnownType(typeof(ConfigUserAutoreplyEasy))]
    [KnownType(typeof(ConfigUserColourSms))]
    [KnownType(typeof(ConfigUserEmail))]
    [KnownType(typeof(ConfigUserFile))]
    [KnownType(typeof(ConfigUserHttpClient))]
    [KnownType(typeof(ConfigUserRss))]
    [KnownType(typeof(ConfigUserAsp))]
    [KnownType(typeof(ConfigUserSql))]
    [KnownType(typeof(ConfigUserStandard))]
    [DataContract(Namespace = "http://www.smsgateway.example")]
    [KnownType(typeof(ConfigUserSmsToSnmpTrap))]
    [KnownType(typeof(ConfigUserSmsPdf))]
    [KnownType(typeof(ConfigUserForwarder))]
    [KnownType(typeof(ConfigUserFtp))]
    [KnownType(typeof(ConfigUserMsSql))]
    [KnownType(typeof(ConfigUserOms))]
    [KnownType(typeof(ConfigUserSmpp))]
    [KnownType(typeof(ConfigUserSmsWcf))]
    [KnownType(typeof(ConfigUserAutoreplyDatabase))]
    [KnownType(typeof(ConfigUserSmsWall))]
    [KnownType(typeof(ConfigUserSnmpQuery))]
    [KnownType(typeof(ConfigUserVoting))]
    [KnownType(typeof(ConfigUserSnmpAgent))]
    [KnownType(typeof(ConfigUserSnmpTrap))]
    public class ConfigUser
    {
        [DataMember]
        [ConfigName("LogMessages")]
        public bool LogMessages;

        [DataMember]
        [ConfigName("LogCommunication")]
        public bool LogCommunication;

        /// <summary>
        /// This field has no initializer and stays null until set. Create picks the subclass from
        /// its argument and does not fill this field.
        /// </summary>
        [DataMember]
        [ConfigName("Type")]
        public string Type;

        [DataMember]
        [ConfigName("Username")]
        public string Username;

        [DataMember]
        [ConfigName("Password")]
        public string Password;

        [DataMember]
        [ConfigName("IdOverride")]
        public bool IdOverride;

        [DataMember]
        [ConfigName("AllowRouteOverride")]
        public bool AllowRouteOverride;

        [DataMember]
        [ConfigName("Accounting")]
        public bool Accounting;

        [DataMember]
        [ConfigName("Autoconnect")]
        public bool Autoconnect;

        [DataMember]
        [ConfigName("PhoneNumber")]
        public string PhoneNumber;

        [DataMember]
        [ConfigName("Connected")]
        public bool Connected;

        [DataMember]
        [ConfigName("GUIAccess")]
        public bool GUIAccess;

        /// <summary>
        /// This enum field starts at the enum's zero value on a new instance, because no
        /// initializer sets it.
        /// </summary>
        [DataMember]
        [ConfigName("AddressbookType")]
        public Addressbook AddressbookType;

        public static ConfigUser Create(UserTypes type)
        {
            // Each case returns a new instance. For example, UserTypes.SmsWcf returns a fresh
            // ConfigUserSmsWcf with LogMessages false, Username null and every other field at its
            // default.
            switch (type)
            {
                case UserTypes.Asp:
                    return new ConfigUserAsp();
                case UserTypes.AutoreplyDatabase:
                    return new ConfigUserAutoreplyDatabase();
                case UserTypes.Forwarder:
                    return new ConfigUserForwarder();
                case UserTypes.Ftp:
                    return new ConfigUserFtp();
                case UserTypes.MsSql:
                    return new ConfigUserMsSql();
                case UserTypes.Oms:
                    return new ConfigUserOms();
                case UserTypes.Rss:
                    return new ConfigUserRss();
                case UserTypes.SmsPdf:
                    return new ConfigUserSmsPdf();
                case UserTypes.SmsToSnmpTrap:
                    return new ConfigUserSmsToSnmpTrap();
                case UserTypes.SmsWall:
                    return new ConfigUserSmsWall();
                case UserTypes.SmsWcf:
                    return new ConfigUserSmsWcf();
                case UserTypes.SnmpAgent:
                    return new ConfigUserSnmpAgent();
                case UserTypes.SnmpQuery:
                    return new ConfigUserSnmpQuery();
                case UserTypes.SnmpTrap:
                    return new ConfigUserSnmpTrap();
                case UserTypes.Voting:
                    return new ConfigUserVoting();
                case UserTypes.Appstarter:
                    return new ConfigUserAppstarter();
                case UserTypes.Autoreply:
                    return new ConfigUserAutoreply();
                case UserTypes.AutoreplyEasy:
                    return new ConfigUserAutoreplyEasy();
                case UserTypes.ColourSms:
                    return new ConfigUserColourSms();
                case UserTypes.Email:
                    return new ConfigUserEmail();
                case UserTypes.File:
                    return new ConfigUserFile();
                case UserTypes.HttpClient:
                    return new ConfigUserHttpClient();
                case UserTypes.HttpServer:
                    return new ConfigUserHttpServer();
                case UserTypes.Smpp:
                    return new ConfigUserSmpp();
                case UserTypes.Sql:
                    return new ConfigUserSql();
                case UserTypes.Standard:
                    return new ConfigUserStandard();
                // This branch is reached by any UserTypes value that has no case, such as an
                // integer cast to the enum. The exception carries no message or parameter name.
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// This chains GetType and Create(UserTypes). For example, "snmpAgent" becomes "SNMPAGENT",
        /// maps to UserTypes.SnmpAgent and yields a new ConfigUserSnmpAgent. A null name throws
        /// NullReferenceException at ToUpperInvariant, and an unknown name throws
        /// ArgumentException.
        /// </summary>
        public static ConfigUser Create(String type)
        {
            return Create(GetType(type));
        }

        internal static UserTypes GetType(String type)
        {
            switch (type.ToUpperInvariant())
            {
                case "ASP":
                    return UserTypes.Asp;
                case "AUTOREPLYDATABASE":
                    return UserTypes.AutoreplyDatabase;
                case "FORWARDER":
                    return UserTypes.Forwarder;
                case "FTP":
                    return UserTypes.Ftp;
                case "MSSQL":
                    return UserTypes.MsSql;
                case "OMS":
                    return UserTypes.Oms;
                case "RSS":
                    return UserTypes.Rss;
                case "SMSPDF":
                    return UserTypes.SmsPdf;
                case "SMSTOSNMPTRAP":
                    return UserTypes.SmsToSnmpTrap;
                case "SMSWALL":
                    return UserTypes.SmsWall;
                case "SMSWCF":
                    return UserTypes.SmsWcf;
                case "SNMPAGENT":
                    return UserTypes.SnmpAgent;
                case "SNMPQUERY":
                    return UserTypes.SnmpQuery;
                case "SNMPTRAP":
                    return UserTypes.SnmpTrap;
                case "VOTING":
                    return UserTypes.Voting;
                case "APPSTARTER":
                    return UserTypes.Appstarter;
                case "AUTOREPLY":
                    return UserTypes.Autoreply;
                case "AUTOREPLYEASY":
                    return UserTypes.AutoreplyEasy;
                case "COLOURSMS":
                    return UserTypes.ColourSms;
                case "EMAIL":
                    return UserTypes.Email;
                case "FILE":
                    return UserTypes.File;
                case "HTTPCLIENT":
                    return UserTypes.HttpClient;
                case "HTTPSERVER":
                    return UserTypes.HttpServer;
                case "SMPP":
                    return UserTypes.Smpp;
                case "SQL":
                    return UserTypes.Sql;
                case "STANDARD":
                    return UserTypes.Standard;
                // An empty string upper-cases to itself, matches nothing and lands here as well.
                default:
                    throw new ArgumentException();
            }
        }
    }
}
