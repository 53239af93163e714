/*
 * An empty ConfigUser subtype; its type alone identifies this user configuration.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.User
{
    [DataContract(Namespace = "http://www.ozekisms.com")]
    public class ConfigUserSmsWcf : ConfigUser
    {
    }
}
