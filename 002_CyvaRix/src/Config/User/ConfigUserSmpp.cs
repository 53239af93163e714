using CyvaRix.Config;
using CyvaRix.Config.Types;

namespace CyvaRix.Config.User
{
	///<summary>This class is used to access the values in config files for gateway configuration objects of the ConfigUser derived types.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
	public class ConfigUserSmpp : ConfigUser
	{

		///<summary>SMSCCharset</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SMSCCharset")]
		public string SmscCharset;

		///<summary>MessageIDFormat</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("MessageIDFormat")]
		public MessageIdFormatType MessageIdFormat;

		///<summary>DeliveryReportAction</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DeliveryReportAction")]
		public DeliveryReportAction DeliveryReportAction;

	}
}
