/*
 * Holds the settings shared by every gateway driver and builds the matching driver-specific
 * subclass from a type name or a DriverTypes value. Create(String) upper-cases the name in
 * GetType, maps it to a DriverTypes member, and passes that member to Create(DriverTypes), which
 * returns a new subclass instance whose fields are all at their defaults. The KnownType list names
 * every class that Create can return, so DataContract serialization can carry a derived instance
 * through a ConfigDriver-typed reference. Each field has a ConfigName key beside its DataMember,
 * and for a few fields that key is spelled differently from the field name.
 */
using System;
using System.Runtime.Serialization;
using CyvaRix.Config.Types;

namespace CyvaRix.Config.Driver
{
    /// <summary>
    /// If a subclass is added to Create but not listed here, DataContractSerializer throws a
    /// SerializationException when it meets that subclass where a ConfigDriver is expected.
    /// </summary>
    [KnownType(typeof(ConfigDriverVoip))]
    [KnownType(typeof(ConfigDriverSonofonDenmark))]
    [KnownType(typeof(ConfigDriverEaif))]
    [KnownType(typeof(ConfigDriverEgg))]
    [KnownType(typeof(ConfigDriverHttpClient))]
    [KnownType(typeof(ConfigDriverValrezaWs))]
    [KnownType(typeof(ConfigDriverMm7))]
    [KnownType(typeof(ConfigDriverO2M2M))]
    [KnownType(typeof(ConfigDriverPannon))]
    [KnownType(typeof(ConfigDriverSmtp))]
    [KnownType(typeof(ConfigDriverGsmModem))]
    [DataContract(Namespace = "http://www.smsgateway.example")]
    [KnownType(typeof(ConfigDriverMelriVia))]
    [KnownType(typeof(ConfigDriverVip))]
    [KnownType(typeof(ConfigDriverCimd2))]
    [KnownType(typeof(ConfigDriverTdcCps))]
    [KnownType(typeof(ConfigDriverHttpServer))]
    [KnownType(typeof(ConfigDriverLoopback))]
    [KnownType(typeof(ConfigDriverSmpp))]
    [KnownType(typeof(ConfigDriverUcp))]
    public class ConfigDriver
    {
        /// <summary>
        /// This field has no initializer, so it is null until set. Create chooses the subclass from
        /// its own argument and never reads or fills this field.
        /// </summary>
        [DataMember]
        [ConfigName("Protocol")]
        public string Protocol;

        [DataMember]
        [ConfigName("LogCommunication")]
        public bool LogCommunication;

        [DataMember]
        [ConfigName("LogMessages")]
        public bool LogMessages;

        [DataMember]
        [ConfigName("Operator")]
        public string Operator;

        [DataMember]
        [ConfigName("Send")]
        public bool Send;

        [DataMember]
        [ConfigName("Receive")]
        public bool Receive;

        [DataMember]
        [ConfigName("DeliveryReport")]
        public bool DeliveryReport;

        [DataMember]
        [ConfigName("PhoneNumber")]
        public string PhoneNumber;

        [DataMember]
        [ConfigName("Autoconnect")]
        public bool Autoconnect;

        [DataMember]
        [ConfigName("Connected")]
        public bool Connected;

        /// <summary>
        /// This class enforces no unit or range. On a new instance it is 0, as are KeepalivePeriod,
        /// WindowSize and LimitToMpm.
        /// </summary>
        [DataMember]
        [ConfigName("SubmitTimeout")]
        public int SubmitTimeout;

        [DataMember]
        [ConfigName("SubmitTimeoutAction")]
        public TimeoutAction SubmitTimeoutAction;

        [DataMember]
        [ConfigName("KeepalivePeriod")]
        public int KeepalivePeriod;

        [DataMember]
        [ConfigName("KeepaliveRequest")]
        public bool KeepaliveRequest;

        [DataMember]
        [ConfigName("WindowSize")]
        public int WindowSize;

        /// <summary>
        /// The ConfigName key is cbSlowCommunication, which differs from the field name. DataMember
        /// has no Name, so renaming the field changes its serialized member name but leaves this
        /// key unchanged.
        /// </summary>
        [DataMember]
        [ConfigName("cbSlowCommunication")]
        public bool SlowCommunication;

        [DataMember]
        [ConfigName("limitToMPM")]
        public int LimitToMpm;

        [DataMember]
        [ConfigName("CharsetHandling")]
        public CharsetMode CharsetHandling;

        [DataMember]
        [ConfigName("PreferedCharset")]
        public Charset PreferedCharset;

        [DataMember]
        [ConfigName("IdOverride")]
        public bool IdOverride;

        /// <summary>
        /// Loopback builds ConfigDriverLoopback, the subclass registered as a known type.
        /// Unmapped values throw ArgumentException.
        /// </summary>
        public static ConfigDriver Create(DriverTypes type)
        {
            // Each case returns a new instance, so no two calls share an object. For example,
            // DriverTypes.Smpp returns a fresh ConfigDriverSmpp with Protocol null, Send false and
            // SubmitTimeout 0.
            switch (type)
            {
                case DriverTypes.Eaif:
                    return new ConfigDriverEaif();
                case DriverTypes.Egg:
                    return new ConfigDriverEgg();
                case DriverTypes.HttpClient:
                    return new ConfigDriverHttpClient();
                case DriverTypes.ValrezaWs:
                    return new ConfigDriverValrezaWs();
                case DriverTypes.Mm7:
                    return new ConfigDriverMm7();
                case DriverTypes.O2M2M:
                    return new ConfigDriverO2M2M();
                case DriverTypes.Pannon:
                    return new ConfigDriverPannon();
                case DriverTypes.Smtp:
                    return new ConfigDriverSmtp();
                case DriverTypes.SonofonDenmark:
                    return new ConfigDriverSonofonDenmark();
                case DriverTypes.TdcCps:
                    return new ConfigDriverTdcCps();
                case DriverTypes.MelriVia:
                    return new ConfigDriverMelriVia();
                case DriverTypes.Vip:
                    return new ConfigDriverVip();
                case DriverTypes.Voip:
                    return new ConfigDriverVoip();
                case DriverTypes.Cimd2:
                    return new ConfigDriverCimd2();
                case DriverTypes.GsmModem:
                    return new ConfigDriverGsmModem();
                case DriverTypes.HttpServer:
                    return new ConfigDriverHttpServer();
                case DriverTypes.Loopback:
                    return new ConfigDriverLoopback();
                case DriverTypes.Smpp:
                    return new ConfigDriverSmpp();
                case DriverTypes.Ucp:
                    return new ConfigDriverUcp();
                // This branch is reached by any DriverTypes value that has no case, such as an
                // integer cast to the enum. The exception carries no message or parameter name.
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// This chains GetType and Create(DriverTypes). For example, "MadarWs" becomes "MADARWS",
        /// maps to DriverTypes.ValrezaWs and yields a new ConfigDriverValrezaWs. Exceptions from
        /// GetType pass through unchanged.
        /// </summary>
        public static ConfigDriver Create(String type)
        {
            return Create(GetType(type));
        }

        /// <summary>
        /// Several names differ from their enum members: "EAIFMMS" gives Eaif, "MM7MMS" gives Mm7,
        /// "SONOFON" gives SonofonDenmark, "TDC" gives TdcCps, "TMOBILE" gives MelriVia and
        /// "OZVOIP" gives Voip. Matching is case-insensitive; null throws and unknown names throw
        /// ArgumentException.
        /// </summary>
        internal static DriverTypes GetType(String type)
        {
            switch (type.ToUpperInvariant())
            {
                case "EAIFMMS":
                    return DriverTypes.Eaif;
                case "EGG":
                    return DriverTypes.Egg;
                case "HTTPCLIENT":
                    return DriverTypes.HttpClient;
                // The name MADARWS maps to ValrezaWs, so this is another name that does not match
                // its enum member.
                case "MADARWS":
                    return DriverTypes.ValrezaWs;
                case "MM7MMS":
                    return DriverTypes.Mm7;
                case "O2M2M":
                    return DriverTypes.O2M2M;
                case "PANNON":
                    return DriverTypes.Pannon;
                case "SMTP":
                    return DriverTypes.Smtp;
                case "SONOFON":
                    return DriverTypes.SonofonDenmark;
                case "TDC":
                    return DriverTypes.TdcCps;
                case "TMOBILE":
                    return DriverTypes.MelriVia;
                case "VIP":
                    return DriverTypes.Vip;
                case "OZVOIP":
                    return DriverTypes.Voip;
                case "CIMD2":
                    return DriverTypes.Cimd2;
                case "GSMMODEM":
                    return DriverTypes.GsmModem;
                case "HTTPSERVER":
                    return DriverTypes.HttpServer;
                case "LOOPBACK":
                    return DriverTypes.Loopback;
                case "SMPP":
                    return DriverTypes.Smpp;
                case "UCP":
                    return DriverTypes.Ucp;
                default:
                    throw new ArgumentException();
            }
        }
    }
}
