/*
 * Data-contract subtype of ConfigUser that holds an int response limit, a reply script string and
 * a script file string.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.User
{
	[DataContract(Namespace = Const.Namespace)]
	public class ConfigUserAutoreply : ConfigUser
	{
		[DataMember, ConfigName("ResponseLimit")]
		public int ResponseLimit;

		[DataMember, ConfigName("ReplyScript")]
		public string ReplyScript;

		[DataMember, ConfigName("ReplyScript_File")]
		public string ReplyScriptFile;

		public ConfigUserAutoreply() { }
	}
}
