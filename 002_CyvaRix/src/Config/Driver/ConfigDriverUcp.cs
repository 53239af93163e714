using CyvaRix.Config;
using CyvaRix.Config.Types;

namespace CyvaRix.Config.Driver
{
	///<summary>This class is used to access the values in config files for gateway configuration objects of the ConfigDriver derived types.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
	public class ConfigDriverUcp : ConfigDriver
	{

		///<summary>Host</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("Host")]
		public string Host;

		///<summary>Port</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("Port")]
		public int Port;

		///<summary>User</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("User")]
		public string User;

		///<summary>Password</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("Password")]
		public string Password;

		///<summary>BindToHostIP</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("BindToHostIP")]
		public string BindToHostIP;

		///<summary>BindToPort</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("BindToPort")]
		public int BindToPort;

		///<summary>RequireLogin</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("RequireLogin")]
		public bool RequireLogin;

		///<summary>ProtocolWindowSize</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ProtocolWindowSize")]
		public int ProtocolWindowSize;

		///<summary>NotificationType</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("NotificationType")]
		public int NotificationType;

		///<summary>SendChecksums</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SendChecksums")]
		public bool SendChecksums;

		///<summary>SMTIdentification</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SMTIdentification")]
		public SmtIdentification SmtIdentification;

		///<summary>SMTAdC</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SMTAdC")]
		public string SmtAdC;

		///<summary>OPID</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("OPID")]
		public string Opid;

		///<summary>USELAID</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("USELAID")]
		public bool UseLaId;
	}
}
