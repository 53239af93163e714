/*
 * Starts snmptrapd on a free UDP port with authorization disabled, so it logs whatever traps reach
 * it. It also starts a server whose non-connecting HTTPClient driver feeds two SmsToSnmpTrap users
 * through one inbound route for ANY user. The two users share every setting except the SNMP
 * version. One SMS injected straight into the driver should produce a trap from each user, and the
 * log is polled and then searched for both.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using ozConnectionAPI;
using ozSMSServer;
using Xunit;

namespace Backend.Tests
{
	/// <summary>
	/// In one collection with the other SNMP users' tests: servers starting at the same time in
	/// one process miss plugins.
	/// </summary>
	[Collection("ozSMSServer")]
	public class TelsaToTests
	{
		/// <summary>
		/// An SMS a driver receives goes to two users, one sending a v1 trap and one a v2c trap,
		/// and snmptrapd logs both.
		/// </summary>
		[Fact]
		public void ReceivedSmsBecomesTrapsOfBothVersions()
		{
			int port = SnmpPeers.FreeUdpPort();
			string dir, log;
			Process snmptrapd = SnmpPeers.StartDaemon("/usr/sbin/snmptrapd",
				"snmpTrapdAddr udp:127.0.0.1:" + port + "\ndisableAuthorization yes\n", out dir, out log);
			// Shared by both users so that only cbSnmpProtocolVersion differs between them.
			string[] settings = { "tbSnmpTrapHost=127.0.0.1", "tbSnmpTrapPort=" + port, "tbCommunityName=public", "tbGtc=6", "tbStc=1",
				"tbTrapOid=1.3.6.1.4.1.33355", "chbSendSms1=on", "tbSenderOid=1.3.6.1.4.1.33355.1", "chbSendSms2=on", "tbDataOid=1.3.6.1.4.1.33355.2" };
			SmsServer server = SnmpPeers.StartServer("[driver gsm]\nProtocol=HTTPClient\nAutoconnect=off\n"
				+ "[user v1]\nType=SmsToSnmpTrap\n[user v2]\nType=SmsToSnmpTrap\n[route in]\nDirection=Inbound\nUsername=ANY\nOperator=gsm\n",
				"@v1/smstosnmptrap.txt", "cbSnmpProtocolVersion=v1", settings[0], settings[1], settings[2], settings[3], settings[4], settings[5], settings[6], settings[7], settings[8], settings[9],
				"@v2/smstosnmptrap.txt", "cbSnmpProtocolVersion=v2c", settings[0], settings[1], settings[2], settings[3], settings[4], settings[5], settings[6], settings[7], settings[8], settings[9]);
			try
			{
				server.Drivers["gsm"].MessageReceived(new OzConnectionSMS { Sender = "+4512345678", Receiver = "+4587654321", MessageData = "disk full" });
				string trapLog = "";
				// Up to 50 rounds of 100 ms, rereading the log each time; stops once both the v1
				// header and the v2c trap OID line appear.
				for (int i = 0; i < 50 && !(trapLog.Contains("SNMP v1") && trapLog.Contains("4.1.0 = OID")); i++)
				{
					Thread.Sleep(100);
					trapLog = File.ReadAllText(log);
				}
				// Generic code 6 is logged as enterprise-specific, with the specific code 1 in
				// parentheses.
				Assert.Contains("TRAP, SNMP v1, community public\n\tiso.3.6.1.4.1.33355 Enterprise Specific Trap (1)", trapLog);
				// The v2c trap OID is tbTrapOid followed by ".0." and the specific code 1.
				Assert.Contains("iso.3.6.1.6.3.1.1.4.1.0 = OID: iso.3.6.1.4.1.33355.0.1", trapLog);
				// Two matches show that each trap carries both the sender and the data variables;
				// "\\+" escapes the plus for the regex.
				Assert.Equal(2, Regex(trapLog, "iso.3.6.1.4.1.33355.1 = STRING: \"\\+4512345678\"\tiso.3.6.1.4.1.33355.2 = STRING: \"disk full\""));
			}
			finally
			{
				// The server is stopped before the daemon, and the directory holding snmptrapd's
				// config and log is removed last.
				SnmpPeers.StopServer(server);
				SnmpPeers.Stop(snmptrapd);
				Directory.Delete(dir, true);
			}
		}

		static int Regex(string text, string pattern)
		{
			// The class is named in full because inside this class a bare "Regex" refers to this
			// method.
			return System.Text.RegularExpressions.Regex.Matches(text, pattern).Count;
		}
	}
}
