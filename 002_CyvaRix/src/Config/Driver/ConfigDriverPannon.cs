/*
 * Serializable settings for a driver that calls a web service: login, endpoint URL and host, an
 * optional proxy with int port and login, HTTP authorization method and credentials, user agent,
 * and a certificate switch with its file. DataMember serializes each field under its own name,
 * while the ConfigName key sometimes differs, as with WsUrl and "WSURL". Renaming a field
 * therefore changes the data contract but not the key.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.Driver
{
	[DataContract(Namespace = Const.Namespace)]
	public class ConfigDriverPannon : ConfigDriver
	{
		[DataMember, ConfigName("WSUserName")]
		public string WsUserName;

		[DataMember, ConfigName("Password")]
		public string Password;

		[DataMember, ConfigName("WSURL")]
		public string WsUrl;

		[DataMember, ConfigName("WSHost")]
		public string WsHost;

		[DataMember, ConfigName("Proxy")]
		public string Proxy;

		[DataMember, ConfigName("ProxyPort")]
		public int ProxyPort;

		[DataMember, ConfigName("ProxyUser")]
		public string ProxyUser;

		[DataMember, ConfigName("ProxyPassword")]
		public string ProxyPassword;

		[DataMember, ConfigName("HTTPAuthorizationMethod")]
		public Types.WebAuthMethod HttpAuthorizationMethod;

		[DataMember, ConfigName("HTTPAuthorizationUser")]
		public string HttpAuthorizationUser;

		[DataMember, ConfigName("HTTPAuthorizationPassword")]
		public string HttpAuthorizationPassword;

		[DataMember, ConfigName("UserAgent")]
		public string UserAgent;

		[DataMember, ConfigName("UseCert")]
		public bool UseCert;

		[DataMember, ConfigName("CertFile")]
		public string CertFile;

		public ConfigDriverPannon() { }
	}
}
