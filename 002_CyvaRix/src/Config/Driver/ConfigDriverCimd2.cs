using CyvaRix.Config;
using CyvaRix.Config.Types;

namespace CyvaRix.Config.Driver
{
	///<summary>This class is used to access the values in config files for gateway configuration objects of the ConfigDriver derived types.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
	public class ConfigDriverCimd2 : ConfigDriver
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

		///<summary>ProtocolWindowSize</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ProtocolWindowSize")]
		public int ProtocolWindowSize;

		///<summary>SendChecksums</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SendChecksums")]
		public bool SendChecksums;

		///<summary>STXHexString</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("STXHexString")]
		public string StxHexString;

		///<summary>ETXHexString</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ETXHexString")]
		public string EtxHexString;

		///<summary>SkipProtocolChecks</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SkipProtocolChecks")]
		public bool SkipProtocolChecks;

		///<summary>ConvertToISOLatin</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ConvertToISOLatin")]
		public bool ConvertToIsoLatin;

		///<summary>UseHexLog</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("UseHexLog")]
		public bool UseHexLog;

		///<summary>ReplaceSTXNullETXCRLF</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ReplaceSTXNullETXCRLF")]
		public bool ReplaceStxNullEtxCrLf;

		///<summary>NewLineReplacement</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("NewLineReplacement")]
		public NewLineReplaceMethod NewLineReplacement;

		///<summary>ExcludeOriginator</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ExcludeOriginator")]
		public bool ExcludeOriginator;
	}
}
