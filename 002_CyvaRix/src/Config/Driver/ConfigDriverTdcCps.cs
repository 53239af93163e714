/*
 * Serializable settings for a driver: login, a local endpoint string, a service name, a phone
 * number and an int polling period, plus a user ID and a URL for each of three services.
 * DataMember serializes every field under its own name, while the ConfigName keys of the ID and
 * URL fields use upper-case endings ("SendSmsUserID", "SendSmsURL") that the field names do not.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.Driver
{
	[DataContract(Namespace = Const.Namespace)]
	public class ConfigDriverTdcCps : ConfigDriver
	{
		[DataMember, ConfigName("Username")]
		public string Username;

		[DataMember, ConfigName("Password")]
		public string Password;

		[DataMember, ConfigName("LocalEndPoint")]
		public string LocalEndPoint;

		[DataMember, ConfigName("ServiceName")]
		public string ServiceName;

		[DataMember, ConfigName("Phonenumber")]
		public string Phonenumber;

		[DataMember, ConfigName("PollingPeriod")]
		public int PollingPeriod;

		[DataMember, ConfigName("SmsNotificationUserID")]
		public string SmsNotificationUserId;

		[DataMember, ConfigName("SendSmsUserID")]
		public string SendSmsUserId;

		[DataMember, ConfigName("ReceiveSmsUserID")]
		public string ReceiveSmsUserId;

		/// <summary>
		/// Base addresses of the three services; each user ID above is appended to its own.
		/// </summary>
		[DataMember, ConfigName("SmsNotificationURL")]
		public string SmsNotificationUrl;

		[DataMember, ConfigName("SendSmsURL")]
		public string SendSmsUrl;

		[DataMember, ConfigName("ReceiveSmsURL")]
		public string ReceiveSmsUrl;

		public ConfigDriverTdcCps() { }
	}
}
