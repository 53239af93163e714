using CyvaRix.Config;
using CyvaRix.Config.Types;

namespace CyvaRix.Config.User
{
	///<summary>This class is used to access the values in config files for gateway configuration objects of the ConfigUser derived types.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
	public class ConfigUserFile : ConfigUser
	{

		///<summary>DirInbox</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DirInbox")]
		public string DirInbox;

		///<summary>DirOutbox</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DirOutbox")]
		public string DirOutbox;

		///<summary>DirSent</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DirSent")]
		public string DirSent;

		///<summary>DirNotSent</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DirNotSent")]
		public string DirNotSent;

		///<summary>DirDelivered</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DirDelivered")]
		public string DirDelivered;

		///<summary>FileFormat</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("FileFormat")]
		public FileFormat FileFormat;

		///<summary>CharacterSet</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("CharacterSet")]
		public string CharacterSet;

		///<summary>PollInterval</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("PollInterval")]
		public int PollInterval;

	}
}
