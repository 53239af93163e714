// Stand-in for the credentials handler of the gateway client library (mgw-client) that
// 015_obdeTix uses: one account for every request, sent as HTTP Basic authentication.
namespace hr.tis.mgw.client.security
{
	public class SingleRouteCredentialsHandler
	{
		/// <summary>
		/// Left null, no Authorization header is sent.
		/// </summary>
		public string Username;
		public string Password;
	}
}
