/*
 * Reads one extension from a configuration section, where enabled defaults to true and
 * isGateWayExtension defaults to false.
 */
using System.Configuration;

namespace SIPServer
{
    // an extension as written in an application configuration file
    public class ExtensionConfigurationElement : ConfigurationElement
    {
        /// <summary>
        /// Loading the configuration fails if an element omits this attribute.
        /// </summary>
        [ConfigurationProperty("extensionNumber", IsRequired = true)]
        public string extensionNumber { get { return (string)this["extensionNumber"]; } }

        [ConfigurationProperty("userName")]
        public string userName { get { return (string)this["userName"]; } }

        [ConfigurationProperty("password")]
        public string password { get { return (string)this["password"]; } }

        [ConfigurationProperty("enabled", DefaultValue = true)]
        public bool enabled { get { return (bool)this["enabled"]; } }

        [ConfigurationProperty("isGateWayExtension", DefaultValue = false)]
        public bool isGateWayExtension { get { return (bool)this["isGateWayExtension"]; } }
    }
}
