/*
 * Data-contract subtype of ConfigUser with no members beyond its constructor.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.User
{
	[DataContract(Namespace = Const.Namespace)]
	public class ConfigUserFtp : ConfigUser
	{
		public ConfigUserFtp() { }
	}
}
