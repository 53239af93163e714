using ozSMSServer;
using Xunit;

namespace Backend.Tests
{
	/// <summary>
	/// In one collection with the other SNMP users' tests: servers starting at the same time in
	/// one process miss plugins.
	/// </summary>
	[Collection("ozSMSServer")]
	public class FenreRaSnmpAgentTests
	{
		[Fact]
		public void AgentUserAnswersSnmpget()
		{
			int port = SnmpPeers.FreeUdpPort();
			SmsServer server = SnmpPeers.StartServer("[user agent]\nType=SnmpAgent\n", "@agent/snmpagent.txt",
				"tbSnmpAgentPort=" + port, "tbCommunityName=public");
			try
			{
				System.Threading.Thread.Sleep(500);
				Assert.Contains("= INTEGER: 11", SnmpPeers.Run("/usr/bin/snmpget", "-v1 -c public 127.0.0.1:" + port + " 1.3.6.1.4.1.33355.1"));
				Assert.Contains("= STRING: \"String\"", SnmpPeers.Run("/usr/bin/snmpget", "-v2c -c public 127.0.0.1:" + port + " 1.3.6.1.4.1.33355"));
			}
			finally
			{
				SnmpPeers.StopServer(server);
			}
		}
	}
}
