using CyvaRix.Config;

namespace CyvaRix.Config.Driver
{
	///<summary>This class is used to access the values in config files for gateway configuration objects of the ConfigDriver derived types.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
	public class ConfigDriverValrezaWs : ConfigDriver
	{

		///<summary>TargetURL</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("TargetURL")]
		public string TargetUrl;

		///<summary>Username</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("Username")]
		public string Username;

		///<summary>Password</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("Password")]
		public string Password;
	}
}
