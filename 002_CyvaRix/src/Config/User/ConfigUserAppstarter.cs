/*
 * Two settings, a command string and a response flag, each bound by its ConfigName attribute to a
 * config entry.
 */
using CyvaRix.Config;

namespace CyvaRix.Config.User
{
	/// <summary>
	/// Uses the same contract namespace as the other config classes.
	/// </summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
	public class ConfigUserAppstarter : ConfigUser
	{

		///<summary>ExecuteCommand</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ExecuteCommand")]
		public string ExecuteCommand;

		///<summary>ProcessResponse</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ProcessResponse")]
		public bool ProcessResponse;
	}
}
