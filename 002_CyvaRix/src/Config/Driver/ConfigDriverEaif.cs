/*
 * Extends the shared driver settings with a listening address, a terminating address, and an HTTP
 * user name and password, for the Eaif type that ConfigDriver.Create builds.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.Driver
{
    [DataContract(Namespace = "http://www.smsgateway.example")]
    public class ConfigDriverEaif : ConfigDriver
    {
        [DataMember]
        [ConfigName("tbListeningAddress")]
        public string ListeningAddress;

        [DataMember]
        [ConfigName("TbTerminatingAA")]
        public string TerminatingAddress;

        [DataMember]
        [ConfigName("HTTPUserName")]
        public string HttpUserName;

        [DataMember]
        [ConfigName("PasswordHTTP")]
        public string HttpPassword;
    }
}
