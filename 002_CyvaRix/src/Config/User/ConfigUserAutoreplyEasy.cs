/*
 * Three string settings, each read from the config entry its ConfigName attribute names and
 * serialized as a data member; the reply type is plain text, not an enum.
 */
using CyvaRix.Config;

namespace CyvaRix.Config.User
{
	/// <summary>
	/// Uses the same contract namespace as the other config classes.
	/// </summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
	public class ConfigUserAutoreplyEasy : ConfigUser
	{

		///<summary>AutoReplyType</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("AutoReplyType")]
		public string AutoReplyType;

		///<summary>ReplyScript</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ReplyScript")]
		public string ReplyScript;

		///<summary>ReplyScriptFile</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ReplyScriptFile")]
		public string ReplyScriptFile;
	}
}
