/*
 * Serializable settings for a driver with receive, submit and delivery-post URLs, plus a push
 * username, IP and int port. Field names and keys differ in case, as with DeliveryPostUrl and
 * "deliveryPostURL".
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.Driver
{
	[DataContract(Namespace = Const.Namespace)]
	public class ConfigDriverSonofonDenmark : ConfigDriver
	{
		[DataMember, ConfigName("ReceiveURL")]
		public string ReceiveURL;

		[DataMember, ConfigName("SubmitURL")]
		public string SubmitURL;

		[DataMember, ConfigName("deliveryPostURL")]
		public string DeliveryPostUrl;

		[DataMember, ConfigName("PushUsername")]
		public string PushUsername;

		[DataMember, ConfigName("PushIP")]
		public string PushIP;

		[DataMember, ConfigName("PushPort")]
		public int PushPort;

		public ConfigDriverSonofonDenmark() { }
	}
}
