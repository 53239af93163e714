/*
 * Data-contract subtype of ConfigDriver that adds no settings of its own.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.Driver
{
	[DataContract(Namespace = Const.Namespace)]
	public class ConfigDriverO2M2M : ConfigDriver
	{
		public ConfigDriverO2M2M() { }
	}
}
