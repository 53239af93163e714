/*
 * Holds HTTP credentials, submit, WAP submit and receive URLs, and polling settings for one
 * ConfigDriver subtype.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.Driver
{
    [DataContract(Namespace = "http://www.ozekisms.com")]
    public class ConfigDriverMelriVia : ConfigDriver
    {
        [ConfigName("UsernameHTTP")]
        [DataMember]
        public string HttpUsername;

        [ConfigName("PasswordHTTP")]
        [DataMember]
        public string HttpPassword;

        /// <summary>
        /// SubmitURL and ReceiveURL keep an uppercase URL in the field name, unlike SubmitUrl and
        /// ReceiveUrl in ConfigDriverVip. The serialized member names therefore differ even though
        /// the keys match.
        /// </summary>
        [ConfigName("SubmitURL")]
        [DataMember]
        public string SubmitURL;

        [ConfigName("SubmitWAPURL")]
        [DataMember]
        public string SubmitWapUrl;

        [ConfigName("ReceiveURL")]
        [DataMember]
        public string ReceiveURL;

        [ConfigName("usePolling")]
        [DataMember]
        public bool UsePolling;

        [ConfigName("PollingInterval")]
        [DataMember]
        public int PollingInterval;

        [ConfigName("maxMessageAge")] [DataMember] public int MaxMessageAge;
    }
}
