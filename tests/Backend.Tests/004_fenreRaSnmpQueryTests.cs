using System.Collections;
using System.Diagnostics;
using System.IO;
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
	public class FenreRaSnmpQueryTests
	{
		/// <summary>
		/// One user asks snmpd and alerts on its value; a second asks a port nobody answers
		/// and alerts on that.
		/// </summary>
		[Fact]
		public void QueryUserAlertsOnValueAndOnSilence()
		{
			int port = SnmpPeers.FreeUdpPort();
			string dir, log;
			Process snmpd = SnmpPeers.StartDaemon("/usr/sbin/snmpd",
				"agentaddress udp:127.0.0.1:" + port + "\nrocommunity public 127.0.0.1\nsysName backend-test\n", out dir, out log);
			SmsServer server = SnmpPeers.StartServer("[user query]\nType=SnmpQuery\n[user down]\nType=SnmpQuery\n", "@query/snmpquery.txt",
				"tbSnmpAgentHost=127.0.0.1", "tbSnmpAgentPort=" + port, "tbQueryInterval=1", "tbOid=1.3.6.1.2.1.1.5.0",
				"cbSnmpProtocolVersion=v2c", "tbCommunityName=public", "tbSmsAlertText=$OID on $HOST", "tbTelephoneNumbers=+4511111111",
				"chbSendSms1=on", "cbSmsOption1==", "tbSms1Value=backend-test",
				"@down/snmpquery.txt", "tbSnmpAgentHost=127.0.0.1", "tbSnmpAgentPort=" + SnmpPeers.FreeUdpPort(), "tbQueryInterval=1",
				"tbOid=1.3.6.1.2.1.1.5.0", "tbSmsAlertText=$HOST down", "tbTelephoneNumbers=+4522222222", "chbSendSms3=on");
			try
			{
				Message alert = SnmpPeers.WaitForMessages(server, "query", Folder.Notsent, 1).First();
				Assert.Equal("+4511111111", alert.Recipient);
				Assert.Equal("1.3.6.1.2.1.1.5.0 on 127.0.0.1", alert.MessageData);

				// The settings form shows what is in force, checkboxes as "on".
				Hashtable form = (Hashtable)server.Users["query"].Plugin.OnMenuItemClick("SNMP Query settings");
				Assert.Equal(new object[] { "on", "1" }, new[] { form["chbSendSms1"], form["tbQueryInterval"] });

				Assert.Contains("127.0.0.1 down", SnmpPeers.WaitForMessages(server, "down", Folder.Notsent, 1).Select(m => m.MessageData));
			}
			finally
			{
				SnmpPeers.StopServer(server);
				SnmpPeers.Stop(snmpd);
				Directory.Delete(dir, true);
			}
		}
	}
}
