using CyvaRix.Config;

namespace CyvaRix.Config.Driver
{
	///<summary>This class is used to access the values in config files for gateway configuration objects of the ConfigDriver derived types.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
	public class ConfigDriverHttpServer : ConfigDriver
	{

		///<summary>BaseURL</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("BaseURL")]
		public string BaseURL;

		///<summary>ParamNameRecipient</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ParamNameRecipient")]
		public string ParamNameRecipient;

		///<summary>ParamNameOriginator</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ParamNameOriginator")]
		public string ParamNameOriginator;

		///<summary>ParamNameSubject</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ParamNameSubject")]
		public string ParamNameSubject;

		///<summary>ParamNameMessageData</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ParamNameMessageData")]
		public string ParamNameMessageData;

		///<summary>ParamNameMessageType</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ParamNameMessageType")]
		public string ParamNameMessageType;

		///<summary>ParamNameMessageId</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ParamNameMessageId")]
		public string ParamNameMessageId;

		///<summary>ParamNameSentTime</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ParamNameSentTime")]
		public string ParamNameSentTime;

		///<summary>ResponseTemplate</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ResponseTemplate")]
		public string ResponseTemplate;

		///<summary>UseBackEndResponse</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("UseBackEndResponse")]
		public bool UseBackEndResponse;

		///<summary>UseOutboxFile</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("UseOutboxFile")]
		public bool UseOutboxFile;
	}
}
