/*
 * Data-contract subtype of ConfigUser that declares no fields or properties.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.User
{
	[DataContract(Namespace = Const.Namespace)]
	public class ConfigUserSmsToSnmpTrap : ConfigUser
	{
		public ConfigUserSmsToSnmpTrap() { }
	}
}
