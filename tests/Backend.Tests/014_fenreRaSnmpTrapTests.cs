using System.Linq;
using CyvaRix;
using ozSMSServer;
using Xunit;

namespace Backend.Tests
{
	/// <summary>
	/// In one collection with the other SNMP users' tests: servers starting at the same time in
	/// one process miss plugins.
	/// </summary>
	[Collection("ozSMSServer")]
	public class FenreRaSnmpTrapTests
	{
		/// <summary>
		/// Of three traps from snmptrap, the v1 and v2c ones whose key variable matches the rule
		/// (equal, or a regular expression; both ignore case) become SMS; the one with another value does not.
		/// </summary>
		[Theory]
		[InlineData("=", "hello")]
		[InlineData("matching", "^Hello$")]
		public void MatchingTrapsBecomeSms(string option, string value)
		{
			int port = SnmpPeers.FreeUdpPort();
			SmsServer server = SnmpPeers.StartServer("[user traps]\nType=SnmpTrap\n", "@traps/snmptrap.txt",
				"tbSnmpAgentPort=" + port, "tbOid=1.3.6.1.4.1.33355", "tbKey=1.3.6.1.4.1.33355.1", "chbSendSms1=on", "cbSmsOption1=" + option,
				"tbSms1Value=" + value, "tbGtc=6", "tbStc=1", "tbSmsAlertText=trap $GTC/$STC", "tbTelephoneNumbers=+4533333333");
			try
			{
				System.Threading.Thread.Sleep(500);
				string target = " -c public 127.0.0.1:" + port + " ";
				SnmpPeers.Run("/usr/bin/snmptrap", "-v1" + target + "1.3.6.1.4.1.33355 127.0.0.1 6 1 '' 1.3.6.1.4.1.33355.1 s other");
				SnmpPeers.Run("/usr/bin/snmptrap", "-v1" + target + "1.3.6.1.4.1.33355 127.0.0.1 6 1 '' 1.3.6.1.4.1.33355.1 s hello");
				SnmpPeers.Run("/usr/bin/snmptrap", "-v2c" + target + "'' 1.3.6.1.4.1.33355.0.1 1.3.6.1.4.1.33355.1 s Hello");
				System.Collections.Generic.List<Message> sms = SnmpPeers.WaitForMessages(server, "traps", Folder.Notsent, 2);
				System.Threading.Thread.Sleep(300);
				Assert.Equal(2, server.Users["traps"].List(Folder.Notsent).Count);
				Assert.All(sms, m => Assert.Equal(new[] { "+4533333333", "trap 6/1" }, new[] { m.Recipient, m.MessageData }));
			}
			finally
			{
				SnmpPeers.StopServer(server);
			}
		}

		/// <summary>
		/// With the agent host filter set, a trap from another agent is dropped although its trap
		/// codes match.
		/// </summary>
		[Fact]
		public void TrapFromAnotherAgentIsDropped()
		{
			int port = SnmpPeers.FreeUdpPort();
			SmsServer server = SnmpPeers.StartServer("[user traps]\nType=SnmpTrap\n", "@traps/snmptrap.txt",
				"tbSnmpAgentPort=" + port, "tbOid=1.3.6.1.4.1.33355", "tbKey=1.3.6.1.4.1.33355.1", "chbSendSms1=on", "cbSmsOption1==",
				"tbSms1Value=hello", "tbAgentHost=127.0.0.1", "tbGtc=6", "tbStc=1", "tbSmsAlertText=trap $GTC/$STC", "tbTelephoneNumbers=+4533333333");
			try
			{
				System.Threading.Thread.Sleep(500);
				string target = " -c public 127.0.0.1:" + port + " ";
				SnmpPeers.Run("/usr/bin/snmptrap", "-v1" + target + "1.3.6.1.4.1.33355 127.0.0.2 6 1 '' 1.3.6.1.4.1.33355.1 s hello");
				SnmpPeers.Run("/usr/bin/snmptrap", "-v1" + target + "1.3.6.1.4.1.33355 127.0.0.1 6 1 '' 1.3.6.1.4.1.33355.1 s hello");
				SnmpPeers.WaitForMessages(server, "traps", Folder.Notsent, 1);
				System.Threading.Thread.Sleep(300);
				Assert.Single(server.Users["traps"].List(Folder.Notsent));
			}
			finally
			{
				SnmpPeers.StopServer(server);
			}
		}
	}
}
