/*
 * Serializable settings for posting messages to a web target: the URL, the request method, the
 * content type of posted data, and two post-data template files, one for text messages and one for
 * binary messages. The proxy, HTTP authorization and user-agent fields repeat the field names and
 * ConfigName keys of ConfigDriverPannon. The two classes declare these fields separately, so a
 * change made in one class does not reach the other.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.User
{
	[DataContract(Namespace = Const.Namespace)]
	public class ConfigUserColourSms : ConfigUser
	{
		[DataMember, ConfigName("TargetURL")]
		public string TargetURL;

		[DataMember, ConfigName("RequestMethod")]
		public Types.WebRequestMethod RequestMethod;

		[DataMember, ConfigName("PostDataContentType")]
		public string PostDataContentType;

		[DataMember, ConfigName("PostDataTemplateFileTextMessages")]
		public string PostDataTemplateFileTextMessages;

		[DataMember, ConfigName("PostDataTemplateFileBinaryMessages")]
		public string PostDataTemplateFileBinaryMessages;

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

		public ConfigUserColourSms() { }
	}
}
