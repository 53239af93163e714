/*
 * Exercises OzSnmpLibrary's BER encoding, trap parsing and queries. SnmpPeers holds helpers that
 * run net-snmp's daemons and tools on free loopback ports with temp configs, and that start an
 * SmsServer with user settings files. The encoding tests compare bytes both ways: an object's
 * GetBerEncoding against expected hex, and that hex decoded back through SnmpSequence.
 * GetAsksSnmpd runs a real snmpd and queries it with SnmpQuery.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CyneTra;
using CyvaRix;
using OzSnmpLibrary;
using ozSMSServer;
using Xunit;

namespace Backend.Tests
{
	/// <summary>
	/// Net-SNMP's tools from Debian (snmp, snmpd, snmptrapd) on 127.0.0.1, each on a free port
	/// with its own config in a temp dir.
	/// </summary>
	static class SnmpPeers
	{
		public static int FreeUdpPort()
		{
			// Binds UDP port 0 to get a free port from the OS. The socket is closed on return.
			using (Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
			{
				s.Bind(new IPEndPoint(IPAddress.Loopback, 0));
				return ((IPEndPoint)s.LocalEndPoint).Port;
			}
		}

		/// <summary>
		/// Starts a daemon in the foreground (-f) with only the given config (-C -c); its
		/// output goes to a file so a test can wait for a line.
		/// </summary>
		public static Process StartDaemon(string exe, string config, out string dir, out string log)
		{
			dir = Path.Combine(Path.GetTempPath(), "snmp" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "peer.conf"), config);
			log = Path.Combine(dir, "peer.log");
			// -Lf sends the log to peer.log and -p writes the pid file, both in the temp dir given
			// as {0}.
			ProcessStartInfo psi = new ProcessStartInfo(exe, string.Format("-f -C -c {0}/peer.conf -Lf {0}/peer.log -p {0}/peer.pid", dir)) { UseShellExecute = false };
			// Keeps net-snmp's persistent files in the temp dir.
			psi.EnvironmentVariables["SNMP_PERSISTENT_DIR"] = dir;
			psi.EnvironmentVariables["MIBS"] = "";
			Process p = Process.Start(psi);
			// A fixed one-second pause instead of a readiness check.
			Thread.Sleep(1000);
			return p;
		}

		public static string Run(string exe, string args)
		{
			ProcessStartInfo psi = new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			psi.EnvironmentVariables["MIBS"] = "";
			using (Process p = Process.Start(psi))
			{
				// stdout and stderr are returned as one string, stdout first.
				string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
				p.WaitForExit();
				return output;
			}
		}

		public static void Stop(Process p)
		{
			if (!p.HasExited)
			{
				p.Kill();
			}
			// Waits for exit whether the process was killed here or had already ended.
			p.WaitForExit();
		}

		/// <summary>
		/// A server in a temp config dir running the users conf names. Each "@user/file" starts
		/// a user's settings file, the "key=value" entries after it fill it, saved as the
		/// server's SaveForm saves a form.
		/// </summary>
		public static SmsServer StartServer(string conf, params string[] forms)
		{
			string dir = Path.Combine(Path.GetTempPath(), "snmpserver" + Guid.NewGuid().ToString("N"));
			string file = null, error;
			ozHashtable form = new ozHashtable();
			// The trailing "@" saves the last form. Example: "@alice/settings", "a=1" writes
			// Users/alice/settings with A=1 once that closing entry is reached. Its empty file
			// part also makes the config dir itself get created. Entries before the first "@" are
			// dropped.
			foreach (string entry in forms.Concat(new[] { "@" }))
			{
				if (!entry.StartsWith("@"))
				{
					// Keys are upper-cased and split at the first '=', so values may contain '='.
					form[entry.Substring(0, entry.IndexOf('=')).ToUpperInvariant()] = entry.Substring(entry.IndexOf('=') + 1);
					continue;
				}
				if (file != null)
				{
					Assert.True(form.Save(file, out error), error);
				}
				file = Path.Combine(dir, "Users", entry.Substring(1));
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				form = new ozHashtable();
			}
			// APIPort is a free port, and conf supplies the rest of the server's settings.
			File.WriteAllText(Path.Combine(dir, SmsServer.SettingsFileName), "APIPort=" + ConnectionServer.FreePort() + "\n" + conf);
			SmsServer server = new SmsServer(dir);
			server.Start();
			return server;
		}

		public static void StopServer(SmsServer server)
		{
			server.Stop();
			// Errors while deleting the config dir are ignored.
			try { Directory.Delete(server.ConfigDir, true); } catch (Exception) { }
		}

		/// <summary>
		/// Waits up to 15 s for the user's messages in the folder to reach the count.
		/// </summary>
		public static System.Collections.Generic.List<Message> WaitForMessages(SmsServer server, string user, Folder folder, int count)
		{
			System.Collections.Generic.List<Message> messages = server.Users[user].List(folder);
			// 150 polls 100 ms apart, about 15 s. Returns the last list even if it is still short,
			// leaving the count check to the caller.
			for (int i = 0; i < 150 && messages.Count < count; i++)
			{
				Thread.Sleep(100);
				messages = server.Users[user].List(folder);
			}
			return messages;
		}

		public static byte[] Hex(string hex)
		{
			// Expects bytes as space-separated hex pairs, such as "04 81 C8".
			return hex.Split(' ').Select(h => Convert.ToByte(h, 16)).ToArray();
		}
	}

	public class OzSnmpLibraryTests
	{
		static string Hex(byte[] ber)
		{
			// Formats as "04 7F" and so on, to compare with the expected strings.
			return BitConverter.ToString(ber).Replace('-', ' ');
		}

		static SnmpObject Decode(byte[] ber)
		{
			// The bytes are wrapped in a sequence and its first object is returned.
			return new SnmpSequence(ber).GetSnmpObjectAt(0);
		}

		[Fact]
		public void LengthsUseShortAndLongForms()
		{
			foreach (int n in new[] { 127, 200, 300 })
			{
				string text = new string('x', n);
				byte[] ber = new SnmpOctetString(text).GetBerEncoding();
				// 127 fits the short form. 200 needs 81 (one length byte follows) and then C8; 300
				// needs 82 and then 01 2C. The 78 after the head is the first 'x'.
				string head = n == 127 ? "04 7F" : n == 200 ? "04 81 C8" : "04 82 01 2C";
				Assert.StartsWith(head + " 78", Hex(ber));
				Assert.Equal(text, Decode(ber).ToString());
			}
			// Declares 200 content bytes but has only one, so parsing must throw.
			Assert.Throws<FormatException>(() => new SnmpSequence(SnmpPeers.Hex("04 81 C8 78")));
		}

		[Fact]
		public void IntegersAreMinimalTwosComplement()
		{
			// -1 fits in FF and -129 needs FF 7F. 128 needs a 00 byte so its high bit is not read
			// as a sign.
			Assert.Equal("02 01 FF", Hex(new SnmpInteger(-1).GetBerEncoding()));
			Assert.Equal("02 02 FF 7F", Hex(new SnmpInteger(-129).GetBerEncoding()));
			Assert.Equal("02 02 00 80", Hex(new SnmpInteger(128).GetBerEncoding()));
			Assert.Equal("02 04 80 00 00 00", Hex(new SnmpInteger(int.MinValue).GetBerEncoding()));
			foreach (int v in new[] { -1, -129, 128, int.MinValue, int.MaxValue, 0 })
			{
				Assert.Equal(v, (int)Decode(new SnmpInteger(v).GetBerEncoding()).GetValue());
			}
			// Longer than needed, as some agents send them.
			Assert.Equal(5, (int)Decode(SnmpPeers.Hex("02 02 00 05")).GetValue());
			// Unsigned types keep the high bit out of the sign.
			Assert.Equal("43 03 00 83 9C", Hex(new SnmpTimeTicks(33692).GetBerEncoding()));
			// 33692 is 0x839C, whose high bit is set, hence the leading 00.
			Assert.Equal("33692", Decode(SnmpPeers.Hex("43 03 00 83 9C")).ToString());
			// Five bytes with a leading 00 still decode to 2^32-1.
			Assert.Equal("4294967295", Decode(SnmpPeers.Hex("41 05 00 FF FF FF FF")).ToString());
		}

		[Fact]
		public void OidArcsOver127TakeSeveralBytes()
		{
			// 33355 splits into the 7-bit groups 2, 4 and 75, written 82 84 4B with the high bit
			// set on all but the last. The first two arcs pack into 40*1+3 = 43 = 2B.
			Assert.Equal("06 08 2B 06 01 04 01 82 84 4B", Hex(new SnmpOid("1.3.6.1.4.1.33355").GetBerEncoding()));
			Assert.Equal("1.3.6.1.4.1.33355", Decode(SnmpPeers.Hex("06 08 2B 06 01 04 01 82 84 4B")).ToString());
			// The packed first byte can pass 127 too: 2.999 is 40*2+999 = 1079.
			Assert.Equal("06 03 88 37 01", Hex(new SnmpOid("2.999.1").GetBerEncoding()));
			// 1079 = 8*128 + 55, giving 88 37.
			Assert.Equal("2.999.1", Decode(SnmpPeers.Hex("06 03 88 37 01")).ToString());
		}

		[Fact]
		public void TrapsOfBothVersionsParse()
		{
			// Captured from net-snmp's snmptrap: enterprise 1.3.6.1.4.1.33355, specific 1,
			// binding 1.3.6.1.4.1.33355.1 = "hello".
			SnmpTrap v1 = new SnmpTrap(SnmpPeers.Hex("30 3e 02 01 00 04 06 70 75 62 6c 69 63 a4 31 06 08 2b 06 01 04 01 82 84 4b 40 04 7f 00 00 01 02 01 06 02 01 01 43 03 00 83 9c 30 14 30 12 06 09 2b 06 01 04 01 82 84 4b 01 04 05 68 65 6c 6c 6f"));
			SnmpTrap v2 = new SnmpTrap(SnmpPeers.Hex("30 5a 02 01 01 04 06 70 75 62 6c 69 63 a7 4d 02 04 30 f5 10 f4 02 01 00 02 01 00 30 3f 30 0f 06 08 2b 06 01 02 01 01 03 00 43 03 00 83 9d 30 18 06 0a 2b 06 01 06 03 01 01 04 01 00 06 0a 2b 06 01 04 01 82 84 4b 00 01 30 12 06 09 2b 06 01 04 01 82 84 4b 01 04 05 68 65 6c 6c 6f"));
			// Only v1 carries an agent address, so GetAgentAddress is checked for v1 alone.
			Assert.Equal(new object[] { 0, "1.3.6.1.4.1.33355", "127.0.0.1", "6", "1", "33692" },
				new object[] { v1.GetVersion(), v1.GetOid(), v1.GetAgentAddress(), v1.GetGtc(), v1.GetStc(), v1.GetTimeStamp() });
			Assert.Equal(new object[] { 1, "1.3.6.1.4.1.33355", "6", "1", "33693" },
				new object[] { v2.GetVersion(), v2.GetOid(), v2.GetGtc(), v2.GetStc(), v2.GetTimeStamp() });
			// Both versions expose the binding through the same lookups.
			foreach (SnmpTrap trap in new[] { v1, v2 })
			{
				Assert.True(trap.ContainsKey("1.3.6.1.4.1.33355.1"));
				Assert.Equal("hello", trap.GetValue("1.3.6.1.4.1.33355.1"));
				Assert.Contains("1.3.6.1.4.1.33355.1 = hello", trap.GetVarList());
			}
		}

		[Fact]
		public void GetAsksSnmpd()
		{
			int port = SnmpPeers.FreeUdpPort();
			string dir, log;
			Process snmpd = SnmpPeers.StartDaemon("/usr/sbin/snmpd",
				"agentaddress udp:127.0.0.1:" + port + "\nrocommunity public 127.0.0.1\nsysName backend-test\n", out dir, out log);
			try
			{
				const string sysName = "1.3.6.1.2.1.1.5.0";
				// Versions 0 and 1 select SNMP v1 and v2c.
				foreach (int version in new[] { 0, 1 })
				{
					SnmpResponse response = new SnmpQuery("127.0.0.1", port, version).SnmpGet(sysName, "public");
					Assert.True(response.ContainsKey(sysName));
					Assert.Equal("backend-test", response.GetValue(sysName));
				}
				// An unknown OID: v1 answers noSuchName, v2c a noSuchObject value.
				SnmpResponse v1 = new SnmpQuery("127.0.0.1", port, 0).SnmpGet("1.3.6.1.4.1.33355.9", "public");
				Assert.False(v1.ContainsKey("1.3.6.1.4.1.33355.9"));
				Assert.Contains("noSuchName", v1.GetVarList());
				Assert.Equal("noSuchObject", new SnmpQuery("127.0.0.1", port, 1).SnmpGet("1.3.6.1.4.1.33355.9", "public").GetValue("1.3.6.1.4.1.33355.9"));
				// snmpd drops a wrong community without an answer.
				Assert.Null(new SnmpQuery("127.0.0.1", port, 1).SnmpGet(sysName, "private"));
			}
			finally
			{
				SnmpPeers.Stop(snmpd);
				// Removes the temp dir with config and log once the daemon has stopped.
				Directory.Delete(dir, true);
			}
		}
	}
}
