/*
 * Declares no settings of its own beyond those of ConfigUser.
 */
using CyvaRix.Config;

namespace CyvaRix.Config.User
{
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
	public class ConfigUserVoting : ConfigUser
	{
	}
}
