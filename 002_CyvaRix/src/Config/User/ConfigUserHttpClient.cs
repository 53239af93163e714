/*
 * Extends the shared user settings with the fields for the HttpClient type, which
 * ConfigUser.Create returns for UserTypes.HttpClient. The fields cover a target URL, three report
 * URLs, a poll URL and interval, and a request method with a post content type and template file
 * names for text and binary messages. They also cover proxy settings, HTTP authorization, a
 * request timeout and a user agent. The flags for outgoing status, incoming and polling sit beside
 * these URLs, and this class does not check that a URL is set when its flag is on.
 */
using System.Runtime.Serialization;
using CyvaRix.Config.Types;

namespace CyvaRix.Config.User
{
    [DataContract(Namespace = "http://www.smsgateway.example")]
    public class ConfigUserHttpClient : ConfigUser
    {
        [DataMember]
        [ConfigName("TargetURL")]
        public string TargetURL;

        [DataMember]
        [ConfigName("useOutgoingStatus")]
        public bool UseOutgoingStatus;

        [DataMember]
        [ConfigName("useIncoming")]
        public bool UseIncoming;

        [DataMember]
        [ConfigName("usePolling")]
        public bool UsePolling;

        [DataMember]
        [ConfigName("ReportURLNetwork")]
        public string ReportURLNetwork;

        [DataMember]
        [ConfigName("ReportURLHandset")]
        public string ReportURLHandset;

        [DataMember]
        [ConfigName("ReportURLError")]
        public string ReportURLError;

        [DataMember]
        [ConfigName("pollUrl")]
        public string PollUrl;

        [DataMember]
        [ConfigName("RequestMethod")]
        public WebRequestMethod RequestMethod;

        [DataMember]
        [ConfigName("PostDataContentType")]
        public string PostDataContentType;

        [DataMember]
        [ConfigName("PostDataTemplateFileTextMessages")]
        public string PostDataTemplateFileTextMessages;

        [DataMember]
        [ConfigName("PostDataTemplateFileBinaryMessages")]
        public string PostDataTemplateFileBinaryMessages;

        [DataMember]
        [ConfigName("Proxy")]
        public string Proxy;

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
        /// On a new instance this is 0, and this class sets no unit or lower bound.
        /// </summary>
        [DataMember]
        [ConfigName("HTTPRequestTimeout")]
        public int HttpRequestTimeout;

        [DataMember]
        [ConfigName("HTTPAuthorizationMethod")]
        public WebAuthMethod HttpAuthorizationMethod;

        [DataMember]
        [ConfigName("HTTPAuthorizationUser")]
        public string HttpAuthorizationUser;

        [DataMember]
        [ConfigName("HTTPAuthorizationPassword")]
        public string HttpAuthorizationPassword;

        [DataMember]
        [ConfigName("UserAgent")]
        public string UserAgent;

        /// <summary>
        /// On a new instance this is 0, as with HttpRequestTimeout, and this class sets no unit or
        /// bound.
        /// </summary>
        [DataMember]
        [ConfigName("PollInterval")]
        public int PollInterval;
    }
}
