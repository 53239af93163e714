using System.Runtime.Serialization;

namespace CyvaRix.Config.Driver
{
    /// <summary>
    /// The settings keys match those of ConfigDriverMelriVia, yet the member types differ, so
    /// the classes cannot share a base.
    /// </summary>
    [DataContract(Namespace = "http://www.ozekisms.com")]
    public class ConfigDriverVip : ConfigDriver
    {
        [ConfigName("UsernameHTTP")]
        [DataMember]
        public string HttpUsername;

        [ConfigName("PasswordHTTP")]
        [DataMember]
        public string HttpPassword;

        [ConfigName("SubmitURL")]
        [DataMember]
        public string SubmitUrl;

        [ConfigName("ReceiveURL")]
        [DataMember]
        public string ReceiveUrl;

        /// <summary>
        /// Kept as string here, while the same key is bool in ConfigDriverMelriVia; the wire
        /// types differ for the same key.
        /// </summary>
        [ConfigName("usePolling")]
        [DataMember]
        public string UsePolling;

        [ConfigName("PollingInterval")]
        [DataMember]
        public int PollingInterval;

        [ConfigName("maxMessageAge")] [DataMember] public int MaxMessageAge;
    }
}
