/*
 * Holds an HTTP client driver's settings as a ConfigDriver subtype for DriverConfig and
 * DriverGetConfig. The settings cover target URLs, request method and post content type, proxy and
 * HTTP authorization credentials, user agent, success and failure response strings, and the
 * encoding charset. They also include switches for binary sending, segmenting and URL or XML
 * encoding, plus a certificate file with its password. As in ConfigEngine, field names go over the
 * wire and ConfigName keys are separate strings.
 */
using System.Runtime.Serialization;
using CyvaRix.Config.Types;

namespace CyvaRix.Config.Driver
{
    [DataContract(Namespace = "http://www.ozekisms.com")]
    public class ConfigDriverHttpClient : ConfigDriver
    {
        [ConfigName("TargetURL")]
        [DataMember]
        public string TargetURL;

        [ConfigName("TargetURLBIN")]
        [DataMember]
        public string TargetUrlBin;

        [ConfigName("RequestMethod")]
        [DataMember]
        public WebRequestMethod RequestMethod;

        [ConfigName("PostDataContentType")]
        [DataMember]
        public string PostDataContentType;

        [ConfigName("Proxy")] [DataMember] public string Proxy;

        [ConfigName("ProxyPort")]
        [DataMember]
        public int ProxyPort;

        [ConfigName("ProxyUser")]
        [DataMember]
        public string ProxyUser;

        [ConfigName("ProxyPassword")]
        [DataMember]
        public string ProxyPassword;

        [ConfigName("HTTPAuthorizationMethod")]
        [DataMember]
        public WebAuthMethod HttpAuthorizationMethod;

        [ConfigName("HTTPAuthorizationUser")]
        [DataMember]
        public string HttpAuthorizationUser;

        [ConfigName("HTTPAuthorizationPassword")]
        [DataMember]
        public string HttpAuthorizationPassword;

        [ConfigName("UserAgent")] [DataMember] public string UserAgent;

        [ConfigName("RespSuccess")]
        [DataMember]
        public string RespSuccess;

        [ConfigName("RespFailed")]
        [DataMember]
        public string RespFailed;

        [ConfigName("EncodingCharset")]
        [DataMember]
        public string EncodingCharset;

        /// <summary>
        /// Keys with the cb prefix map to fields without it, for example cbSegment to Segment. The
        /// field name, not the key, is the serialized member name.
        /// </summary>
        [ConfigName("cbTextAsBin")]
        [DataMember]
        public bool TextAsBin;

        [ConfigName("cbMultipartAsBin")]
        [DataMember]
        public bool MultipartAsBin;

        [ConfigName("cbUnicodeAsBin")]
        [DataMember]
        public bool UnicodeAsBin;

        [ConfigName("cbSegment")] [DataMember] public bool Segment;

        [ConfigName("UseCert")] [DataMember] public bool UseCert;

        [ConfigName("noURLEncoding")]
        [DataMember]
        public bool NoUrlEncoding;

        [ConfigName("useXMLEncoding")]
        [DataMember]
        public bool UseXmlEncoding;

        /// <summary>
        /// CertFile and PasswordCert are plain strings, and UseCert is a separate switch. A path
        /// can therefore be set while UseCert is false.
        /// </summary>
        [ConfigName("CertFile")] [DataMember] public string CertFile;

        [ConfigName("PasswordCert")]
        [DataMember]
        public string PasswordCert;
    }
}
