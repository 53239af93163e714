/*
 * Serializable pair of a username and a key, both set once by the constructor.
 */
using System.Runtime.Serialization;

namespace CyvaRix
{
	[DataContract(Namespace = Const.Namespace)]
	public class UserAuthInfo
	{
		[DataMember]
		public string Username { get; private set; }

		[DataMember]
		public string Key { get; private set; }

		public UserAuthInfo(string username, string password)
		{
			this.Username = username;
			// Key stores the password argument unchanged.
			this.Key = password;
		}
	}
}
