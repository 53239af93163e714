/*
 * Extends the shared driver settings with the fields for the Mm7 type, which ConfigDriver.Create
 * returns for DriverTypes.Mm7 and GetType reaches from the name MM7MMS. The fields cover submit
 * and listener URLs, identifiers, number-format and custom XML options, and MMS version and
 * schema. They also cover HTTP credentials with an authorization method, proxy settings, and a
 * certificate file with its password. No field has an initializer, so a fresh instance holds
 * nulls, false, zero and each enum's zero value.
 */
using System.Runtime.Serialization;
using CyvaRix.Config.Types;

namespace CyvaRix.Config.Driver
{
    [DataContract(Namespace = "http://www.smsgateway.example")]
    public class ConfigDriverMm7 : ConfigDriver
    {
        [DataMember]
        [ConfigName("MM7SubmitURL")]
        public string Mm7SubmitUrl;

        [DataMember]
        [ConfigName("MM7ListenerUrl")]
        public string Mm7ListenerUrl;

        [DataMember]
        [ConfigName("VASID")]
        public string Vasid;

        [DataMember]
        [ConfigName("VASPID")]
        public string Vaspid;

        [DataMember]
        [ConfigName("ServiceCode")]
        public string ServiceCode;

        [DataMember]
        [ConfigName("LinkedID")]
        public string LinkedId;

        [DataMember]
        [ConfigName("useSimpleNumberFormat")]
        public bool UseSimpleNumberFormat;

        [DataMember]
        [ConfigName("CUSTOMXML")]
        public string CustomXml;

        [DataMember]
        [ConfigName("MMSVersion")]
        public MmsVersion MmsVersion;

        [DataMember]
        [ConfigName("MM7schema")]
        public Mm7Schema Mm7Schema;

        [DataMember]
        [ConfigName("HTTPUserName")]
        public string HttpUserName;

        [DataMember]
        [ConfigName("PasswordHTTP")]
        public string HttpPassword;

        [DataMember]
        [ConfigName("HTTPAuthorizationMethod")]
        public WebAuthMethod HttpAuthorizationMethod;

        [DataMember]
        [ConfigName("Proxy")]
        public string Proxy;

        /// <summary>
        /// On a new instance this is 0, and this class checks no port range.
        /// </summary>
        [DataMember]
        [ConfigName("ProxyPort")]
        public int ProxyPort;

        [DataMember]
        [ConfigName("ProxyUser")]
        public string ProxyUser;

        [DataMember]
        [ConfigName("ProxyPassword")]
        public string ProxyPassword;

        /// <summary>
        /// This flag is separate from CertFile and PasswordCert, and this class does not tie them
        /// together.
        /// </summary>
        [DataMember]
        [ConfigName("UseCert")]
        public bool UseCert;

        [DataMember]
        [ConfigName("CertFile")]
        public string CertFile;

        [DataMember]
        [ConfigName("PasswordCert")]
        public string PasswordCert;

    }
}
