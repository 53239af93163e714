using CyvaRix.Config;
using CyvaRix.Config.Types;

namespace CyvaRix.Config.Driver
{
	///<summary>This class is used to access the values in config files for gateway configuration objects of the ConfigDriver derived types.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
	public class ConfigDriverVoip : ConfigDriver
	{

		///<summary>Connection</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("Connection")]
		public VoIPConnection Connection;

		///<summary>tbAtaAddress</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbAtaAddress")]
		public string AtaAddress;

		///<summary>tbAtaPort</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbAtaPort")]
		public int AtaPort;

		///<summary>tbAccUserId</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbAccUserId")]
		public string AccUserId;

		///<summary>tbAccDisplayName</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbAccDisplayName")]
		public string AccDisplayName;

		///<summary>tbAccDomainServer</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbAccDomainServer")]
		public string AccDomainServer;

		///<summary>tbAccRegisterName</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbAccRegisterName")]
		public string AccRegisterName;

		///<summary>tbAccRegisterPassword</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbAccRegisterPassword")]
		public string AccRegisterPassword;

		///<summary>cbAccRegistrationRequired</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("cbAccRegistrationRequired")]
		public bool AccRegistrationRequired;

		///<summary>tbAdvLocalIP</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbAdvLocalIP")]
		public string LocalIp;

		///<summary>tbAdvLocalSipPort</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbAdvLocalSipPort")]
		public int LocalSipPort;

		///<summary>tbAdvLocalPortMin</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbAdvLocalPortMin")]
		public int LocalPortMin;

		///<summary>tbAdvLocalPortMax</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbAdvLocalPortMax")]
		public int LocalPortMax;

		///<summary>Nattype</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("Nattype")]
		public NatType NATType;

		///<summary>STUNServer</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("STUNServer")]
		public string STUNServer;

		///<summary>STUNUsername</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("STUNUsername")]
		public string STUNUsername;

		///<summary>STUNPassword</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("STUNPassword")]
		public string STUNPassword;
	
	}
}
