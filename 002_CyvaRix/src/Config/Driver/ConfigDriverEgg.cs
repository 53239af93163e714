using CyvaRix.Config;
using CyvaRix.Config.Types;

namespace CyvaRix.Config.Driver
{
	///<summary>This class is used to access the values in config files for gateway configuration objects of the ConfigDriver derived types.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
	public class ConfigDriverEgg : ConfigDriver
	{

		///<summary>tbProviderUrl</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbProviderUrl")]
		public string ProviderUrl;

		///<summary>tbCallbackUrl</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbCallbackUrl")]
		public string CallbackUrl;

		///<summary>tbAccount</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbAccount")]
		public string Account;

		///<summary>tbKey</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbKey")]
		public string Key;

		///<summary>gbRequestMethod</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("gbRequestMethod")]
		public WebRequestMethod RequestMethod;

		///<summary>cbAuth</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("cbAuth")]
		public bool Auth;

		///<summary>cbAuthMethod</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("cbAuthMethod")]
		public WebAuthMethod AuthMethod;

		///<summary>tbAuthUsername</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbAuthUsername")]
		public string AuthUsername;

		///<summary>tbAuthPassword</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbAuthPassword")]
		public string AuthPassword;

		///<summary>cbProxy</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("cbProxy")]
		public bool Proxy;

		///<summary>tbProxyHost</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbProxyHost")]
		public string ProxyHost;

		///<summary>tbProxyUsername</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbProxyUsername")]
		public string ProxyUsername;

		///<summary>tbProxyPassword</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbProxyPassword")]
		public string ProxyPassword;

		///<summary>cbCert</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("cbCert")]
		public bool Cert;

		///<summary>tbCertFile</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("tbCertFile")]
		public string CertFile;
	}
}
