/*
 * Declares the SnmpAgent user type, which adds no fields to the shared user settings.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.User
{
    [DataContract(Namespace = "http://www.smsgateway.example")]
    public class ConfigUserSnmpAgent : ConfigUser
    {
        
    }
}
