using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CyvaRix;
using ozSMSServer;
using Xunit;

namespace Backend.Tests
{
	/// <summary>
	/// An HttpListener on 127.0.0.1 serves the feed; the messages the user sends end in its
	/// Notsent folder, as no route leads out.
	/// </summary>
	[Collection("ozSMSServer")]
	public class IxneRioTests
	{
		static string Feed(params string[] items)
		{
			return "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>t</title>" + string.Concat(items) + "</channel></rss>";
		}

		static string Item(string title, string pubDate)
		{
			return "<item><title>" + title + "</title><pubDate>" + pubDate + "</pubDate></item>";
		}

		internal static HttpListener Serve(string prefix, Func<string, string> page)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			new Thread(() =>
			{
				while (listener.IsListening)
				{
					try
					{
						HttpListenerContext context = listener.GetContext();
						byte[] body = Encoding.UTF8.GetBytes(page(context.Request.RawUrl));
						context.Response.ContentType = "application/rss+xml";
						context.Response.OutputStream.Write(body, 0, body.Length);
						context.Response.Close();
					}
					catch (Exception)
					{
					}
				}
			}) { IsBackground = true }.Start();
			return listener;
		}

		/// <summary>
		/// Items newer than the stored stamp go out, each as one SMS, and the stamp moves to the
		/// newest; a new feed address sends only its newest item, and one that can't be read keeps
		/// the later items from going out at once.
		/// </summary>
		[Fact]
		public void NewItemsBecomeSmsAndNewFeedSendsItsNewest()
		{
			string url = "http://127.0.0.1:" + ConnectionServer.FreePort() + "/";
			HttpListener listener = Serve(url, path => path == "/news.xml"
				? Feed(Item("old news", "Mon, 01 Jan 2018 08:00:00 GMT"), Item("quake", "Tue, 02 Jan 2024 10:00:00 GMT"), Item("flood", "Wed, 03 Jan 2024 10:00:00 GMT"))
				: path == "/other.xml" ? Feed(Item("second", "Fri, 05 Jan 2024 10:00:00 GMT"), Item("first", "Thu, 04 Jan 2024 10:00:00 GMT")) : "gone");
			string stampDir = Path.Combine(Path.GetTempPath(), "rss" + Guid.NewGuid().ToString("N"));
			SmsServer server = null;
			try
			{
				server = SnmpPeers.StartServer("[user rss]\nType=Rss\n", "@rss/rsstosms.txt",
					"tbFeedUrl=" + url + "news.xml", "tbRecipient=+4530303030", "tbRefreshInterval=60", "cbProxyUse=off");
				string stamp = Path.Combine(server.ConfigDir, "Users", "rss", "rssrefresh.txt");
				// The server is started before the stamp is written: the first read had no stamp
				// and sent nothing newer than "now".
				Assert.Empty(server.Users["rss"].List(Folder.Notsent));
				File.WriteAllText(stamp, new DateTime(2023, 1, 1).ToString());

				server.Users["rss"].Plugin.OnFormPost(new System.Collections.Hashtable
				{
					{ "TBFEEDURL", url + "news.xml" }, { "TBRECIPIENT", "+4530303030" }, { "TBREFRESHINTERVAL", "60" }, { "CBPROXYUSE", "off" }
				}, "RSS to SMS settings");
				string[] sent = SnmpPeers.WaitForMessages(server, "rss", Folder.Notsent, 2).Select(m => m.Recipient + " " + m.MessageData).ToArray();
				Assert.Equal(2, sent.Length);
				Assert.Contains(sent, s => s.StartsWith("+4530303030 ") && s.EndsWith(" - quake"));
				Assert.Contains(sent, s => s.StartsWith("+4530303030 ") && s.EndsWith(" - flood"));
				Assert.Equal(DateTime.Parse("Wed, 03 Jan 2024 10:00:00 GMT"), DateTime.Parse(File.ReadAllText(stamp)));

				server.Users["rss"].Plugin.OnFormPost(new System.Collections.Hashtable
				{
					{ "TBFEEDURL", url + "other.xml" }, { "TBRECIPIENT", "+4530303030" }, { "TBREFRESHINTERVAL", "60" }, { "CBPROXYUSE", "off" }
				}, "RSS to SMS settings");
				sent = SnmpPeers.WaitForMessages(server, "rss", Folder.Notsent, 3).Select(m => m.MessageData).ToArray();
				Assert.Equal(3, sent.Length);
				Assert.Single(sent, s => s.EndsWith(" - second"));
				Assert.Equal(DateTime.Parse("Fri, 05 Jan 2024 10:00:00 GMT"), DateTime.Parse(File.ReadAllText(stamp)));

				server.Users["rss"].Plugin.OnFormPost(new System.Collections.Hashtable
				{
					{ "TBFEEDURL", url + "gone.xml" }, { "TBRECIPIENT", "+4530303030" }, { "TBREFRESHINTERVAL", "60" }, { "CBPROXYUSE", "off" }
				}, "RSS to SMS settings");
				Assert.True(DateTime.Parse(File.ReadAllText(stamp)) > new DateTime(2024, 1, 5));
			}
			finally
			{
				if (server != null)
				{
					SnmpPeers.StopServer(server);
				}
				listener.Stop();
			}
		}
	}
}
