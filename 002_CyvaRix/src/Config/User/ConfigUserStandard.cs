/*
 * An empty ConfigUser subtype, distinguished from ConfigUserSmsWcf only by type.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.User
{
    [DataContract(Namespace = "http://www.ozekisms.com")]
    public class ConfigUserStandard : ConfigUser
    {
    }
}
