/*
 * Runs vsftpd from a generated config on a free loopback port, with anonymous sessions chrooted to
 * a temp root holding five folders, and puts one file in its outbox before the server starts. An
 * HttpListener stands in for the operator, queuing each request path and answering "OK". The
 * server's Ftp user polls the FTP folders every second, and its messages go out through an
 * HTTPClient driver aimed at that listener. The test then follows the message from outbox to sent
 * and on to delivered, and finally writes incoming SMS into the inbox.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CyvaRix;
using ozConnectionAPI;
using ozSMSServer;
using Xunit;

namespace Backend.Tests
{
	/// <summary>
	/// vsftpd from Debian on 127.0.0.1 with its own config: anonymous, chrooted to a temp dir
	/// holding the user's folders; an HttpListener is the operator the messages go to.
	/// </summary>
	[Collection("ozSMSServer")]
	public class DraneTecTests
	{

		static string WaitForFile(string file)
		{
			// Polls up to 150 times at 100 ms, about 15 s; if the file never appears,
			// File.ReadAllText throws and the test fails.
			for (int i = 0; i < 150 && !File.Exists(file); i++)
			{
				Thread.Sleep(100);
			}
			return File.ReadAllText(file);
		}

		/// <summary>
		/// A file in the outbox named by its recipient goes out as an SMS and moves to sent, its
		/// delivery report moves it on to delivered, and an incoming SMS lands in the inbox.
		/// </summary>
		[Fact]
		public void OutboxFileIsSentAndReportAndIncomingAreWritten()
		{
			string dir = Path.Combine(Path.GetTempPath(), "ftp" + Guid.NewGuid().ToString("N"));
			string root = Path.Combine(dir, "root");
			foreach (string folder in new[] { "inbox", "outbox", "sent", "failed", "delivered" })
			{
				Directory.CreateDirectory(Path.Combine(root, folder));
				// Hands each folder to the ftp account so anonymous uploads, renames and deletes
				// in it are allowed.
				SnmpPeers.Run("/bin/chown", "ftp " + Path.Combine(root, folder));
			}
			// Empty directory for secure_chroot_dir, which vsftpd needs to exist.
			Directory.CreateDirectory(Path.Combine(dir, "empty"));
			int ftpPort = ConnectionServer.FreePort();
			// background=NO keeps vsftpd in the foreground, so the started Process is the daemon
			// itself and Stop can end it.
			File.WriteAllText(Path.Combine(dir, "vsftpd.conf"), "listen=YES\nlisten_address=127.0.0.1\nlisten_port=" + ftpPort
				+ "\nbackground=NO\nanonymous_enable=YES\nlocal_enable=NO\nno_anon_password=YES\nanon_root=" + root
				+ "\nwrite_enable=YES\nanon_upload_enable=YES\nanon_other_write_enable=YES\nanon_world_readable_only=NO\nanon_umask=022"
				+ "\npasv_enable=YES\npasv_address=127.0.0.1\nseccomp_sandbox=NO\nsecure_chroot_dir=" + Path.Combine(dir, "empty") + "\n");
			Process vsftpd = Process.Start(new ProcessStartInfo("/usr/sbin/vsftpd", Path.Combine(dir, "vsftpd.conf")) { UseShellExecute = false });
			// There is no readiness check, only this pause before vsftpd is expected to listen.
			Thread.Sleep(500);
			// With the Simple format the file name is the recipient and its content is the text.
			File.WriteAllText(Path.Combine(root, "outbox", "+4511111111"), "meet at noon");

			string operatorUrl = "http://127.0.0.1:" + ConnectionServer.FreePort() + "/";
			ConcurrentQueue<string> requests = new ConcurrentQueue<string>();
			// A ConcurrentQueue is used because the listener's handler runs on a thread other than
			// the test's.
			HttpListener listener = IxneRioTests.Serve(operatorUrl, path => { requests.Enqueue(path); return "OK"; });
			// Starts as null so the finally block stops the server only if StartServer returned.
			SmsServer server = null;
			try
			{
				server = SnmpPeers.StartServer("[driver web]\nProtocol=HTTPClient\nRequestMethod=Get\nTargetURL=" + operatorUrl + "?to=$recipient&text=$messagedata\n"
					+ "[route out]\nDirection=Outbund\nUsername=ftp\nOperator=web\n[route in]\nDirection=Inbound\nUsername=ftp\nOperator=web\n[user ftp]\nType=Ftp\n",
					"@ftp/ftptosms.txt", "cbFileFormat=Simple", "cbEncoding=utf8", "tbPeriod=1", "tbInbox=/inbox", "tbOutbox=/outbox", "tbSent=/sent",
					"tbFailed=/failed", "tbDelivered=/delivered", "tbFtpAddress=127.0.0.1", "tbFtpPort=" + ftpPort, "tbFtpUsername=anonymous",
					"tbFtpPassword=", "cbProxyUse=off", "cbFtpCanAppend=on");

				Message sent = SnmpPeers.WaitForMessages(server, "ftp", Folder.Sent, 1).Single();
				Assert.Equal(new[] { "+4511111111", "meet at noon" }, new[] { sent.Recipient, sent.MessageData });
				// "+" arrives encoded as %2b and spaces as "+", showing how $recipient and
				// $messagedata are filled in.
				Assert.Contains("/?to=%2b4511111111&text=meet+at+noon", requests);
				Assert.Equal("meet at noon", WaitForFile(Path.Combine(root, "sent", "+4511111111")));
				Assert.Empty(Directory.GetFiles(Path.Combine(root, "outbox")));

				server.Users["ftp"].DeliveryReport(sent, true);
				// The delivered copy ends in a newline while the sent copy does not.
				Assert.Equal("meet at noon\n", WaitForFile(Path.Combine(root, "delivered", "+4511111111")));
				Assert.Empty(Directory.GetFiles(Path.Combine(root, "sent")));

				server.Drivers["web"].MessageReceived(new OzConnectionSMS { Sender = "+4522222222", Receiver = "+4533333333", MessageData = "on my way" });
				Assert.Equal("on my way\n", WaitForFile(Path.Combine(root, "inbox", "+4533333333")));
				server.Drivers["web"].MessageReceived(new OzConnectionSMS { Sender = "+4522222222", Receiver = "+4533333333", MessageData = "almost there" });
				// A second SMS to the same receiver is appended to the same inbox file, which is
				// named by the receiver, not the sender.
				Assert.Equal("on my way\nalmost there\n", WaitForFile(Path.Combine(root, "inbox", "+4533333333")));
			}
			finally
			{
				if (server != null)
				{
					SnmpPeers.StopServer(server);
				}
				listener.Stop();
				SnmpPeers.Stop(vsftpd);
				Directory.Delete(dir, true);
			}
		}
	}
}
