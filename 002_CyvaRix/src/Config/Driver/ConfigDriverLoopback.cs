/*
 * An empty ConfigDriver subtype whose type alone identifies this driver's configuration.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.Driver
{
    [DataContract(Namespace = "http://www.ozekisms.com")]
    public class ConfigDriverLoopback : ConfigDriver
    {
    }
}
