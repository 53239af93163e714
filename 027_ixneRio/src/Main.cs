/*
 * Runs an RSS-to-SMS service in an SMS server host: on a timer it downloads a feed and texts each
 * item published after a stored timestamp to one recipient. OnInit loads saved settings, registers
 * a settings menu item and starts polling, and a form post saves and applies new settings and
 * restarts polling. Each tick reads the timestamp file, ParseRss sends the newer items and moves
 * the cutoff, and the new cutoff is written back for the next tick. The timer's callback shares
 * the settings fields and the timestamp file with the host callbacks.
 */
namespace ixneRio
{
	using System;
	using System.Net;
	using System.Timers;
	using System.IO;
	using System.Xml;
	using System.Collections;
	using ozApplicationAPI;
	using System.Windows.Forms;

	public class Main: OzApplicationEventsImpl
	{
		private string configDir = "";

		private string configFileName = "";
		private string timestampfile = "";

		private readonly System.Timers.Timer timer = new System.Timers.Timer();

		// RSS STUFF
		private string rssUrl = "http://news.google.com/?output=rss";
		private string recipient = "+15550100";

		//Proxy
		private string proxyUrl = "http://127.0.0.1:8080";
		private string proxyUsername = "";
		private string proxyPassword = "";
		private bool useProxyServer;

		private int downloadInterval = 30;

		private const string ConfigFormName = "ixneRio.ConfigForm";

		/// <summary>
		/// Reads values under upper-case control names; a missing key yields null from the
		/// Hashtable and becomes an empty string. An empty or non-integer interval falls back to
		/// 30, while "0" or a negative number is kept and later leaves polling off.
		/// </summary>
		private void SetConfigData(Hashtable configData)
		{
			recipient = GetString(configData[("tbRecipient").ToUpper()]);
			rssUrl = GetString(configData[("tbFeedUrl").ToUpper()]);

			//PROXY
			proxyUrl = GetString(configData[("tbProxyAddress").ToUpper()]);
			proxyUsername = GetString(configData[("tbProxyUsername").ToUpper()]);
			proxyPassword = GetString(configData[("tbProxyPassword").ToUpper()]);
			useProxyServer = String2Bool(GetString(configData[("cbProxyUse").ToUpper()]));

			string refreshInterval = GetString(configData[("tbRefreshInterval").ToUpper()]);
			try
			{
				downloadInterval = int.Parse(refreshInterval);
			}
			catch
			{
				downloadInterval = 30;
			}
		}

		/// <summary>
		/// Keys here are the control names as written, with the proxy flag as "on" or "off" and the
		/// interval as text.
		/// </summary>
		private Hashtable GetConfigData() 
		{
			var configData = new Hashtable();

			configData.Add("tbRecipient", recipient);
			configData.Add("tbFeedUrl", rssUrl);

			//PROXY
			configData.Add("tbProxyAddress", proxyUrl);
			configData.Add("tbProxyUsername", proxyUsername);
			configData.Add("tbProxyPassword", proxyPassword);
			configData.Add("cbProxyUse", Bool2String(useProxyServer));

			configData.Add("tbRefreshInterval", Convert.ToString(downloadInterval));

			return configData;
		}

		/// <summary>
		/// Settings must be applied before ScheduleFeedReader, whose immediate first tick uses
		/// them; without a config file the field defaults stay in force.
		/// </summary>
		public override void OnInit()
		{
			configDir = SmsServer.GetConfigDir();
			configFileName = configDir + System.IO.Path.DirectorySeparatorChar + "rsstosms.txt";
			timestampfile = configDir + System.IO.Path.DirectorySeparatorChar + "rssrefresh.txt";
			var configFile = new FileInfo(configFileName);
			if (configFile.Exists)
			{
				Hashtable configData;
				SmsServer.LoadForm(Main.ConfigFormName, configFileName, out configData);
				SetConfigData(configData);
			}
			RegisterMenuItems();
			ScheduleFeedReader();
		}

		public override bool OnGetConfigFormTabVisibility(string tabName)
		{
			switch (tabName)
			{
				case "General": return false;
				case "ServicePeriod": return false;
				case "Logging": return true;
				case "Advanced":return true;
				default: return true;
			}
		}

		public override OzApplicationDescription OnGetDescription()
		{
			var d = new OzApplicationDescription();
			d.ServiceName = "RSS to SMS";
			d.ServiceIcon80X56 = "rss.gif";
			d.ServiceDescription = "The RSS to SMS user reads an RSS feed periodically and sends it's contents as sms messages to a predefined phone number or to a subscription list.";
			d.ServiceDescriptionShort = "RSS to SMS user.";
			d.ServiceGroup = "Application interfaces";
			d.LicenceName = "RSS";
			return d;
		}

		private void RegisterMenuItems()
		{
			// This text must equal the name tested in OnMenuItemClick and OnFormPost, or clicks
			// and posts are ignored.
			SmsServer.RegisterMenuItem("RSS to SMS settings", true, true);
		}

		public override Object OnMenuItemClick(string menuItemName)
		{
			if ("RSS to SMS settings" == menuItemName)
			{
				return GetFormWithSettings();
			}
			return "";
		}

		/// <summary>
		/// When the feed URL changed, only the newest item of the new feed is sent and its date
		/// becomes the stored cutoff, so the new feed's backlog is not texted; if that download
		/// fails the cutoff becomes the current time. An unchanged URL leaves the timestamp file
		/// alone.
		/// </summary>
		public override Object OnFormPost(Hashtable postData, String menuItemName)
		{
			if (menuItemName == "RSS to SMS settings")
			{
				SmsServer.SaveForm(ConfigFormName, configFileName, postData);

				// Dont't rewind timestamp file
				string oldUrl = rssUrl;
				SetConfigData(postData);
				if (!rssUrl.Equals(oldUrl))
				{
					// The default DateTime is the minimum value, so any parseable pubDate counts
					// as newer.
					DateTime rewind = new DateTime();
					if (!ParseRss(rssUrl, ref rewind, true))
					{
						rewind = DateTime.Now;
					}

					// Overwrites the file with the date as current-culture text, which TimerTick
					// parses back with DateTime.Parse.
					TextWriter file = new StreamWriter(timestampfile, false);
					file.WriteLine(rewind);
					file.Close();
				}

				ScheduleFeedReader();
				return GetFormWithSettings();
			}
			return "";
		}

		public Hashtable GetFormWithSettings() 
		{
			var result = GetConfigData();
			result.Add("formName", ConfigFormName);
			return result;
		}

		public override void OnShutdown()
		{
			Log("Shutdown");
			if (timer != null && timer.Enabled)
			{
				timer.Stop();
			}
		}
		
		/// <summary>
		/// Minutes become milliseconds, so 30 gives 1,800,000. Removing the handler before adding
		/// it keeps one subscription across repeated calls, and the direct TimerTick call runs the
		/// first check now on the caller's thread instead of one interval later. Above 35,791
		/// minutes the int product overflows to a negative number, the Interval setter throws, and
		/// the catch only logs it with the timer stopped.
		/// </summary>
		private void ScheduleFeedReader()
		{
			try
			{
				if (timer.Enabled)
				{
					timer.Stop();
				}

				if (downloadInterval > 0)
				{
					timer.Interval = downloadInterval * 1000 * 60;
					timer.Elapsed -= TimerTick;
					timer.Elapsed += TimerTick;
					timer.Start();

					TimerTick(timer, null);
					// Enabled is read after the immediate tick because ParseRss stops the timer
					// when an item's date does not parse.
					if (timer.Enabled)
					{
						Log(String.Format("RSS feed download interval: {0} min.", downloadInterval));
						if (useProxyServer)
						{
							Log(String.Format("Proxy Address: {0}", proxyUrl));
							Log(String.Format("Proxy Username: {0}", proxyUsername));
						}
					}
					else
					{
						Log("Timer error.");
					}
				}
				else
				{
					Log("Refresh interval is empty.");
				}
			}
			catch (Exception ex)
			{
				Log(String.Format("Exception @ scheduleFeadReader(): {0}", ex.Message));
				LogLow(String.Format("StackTrace @ scheduleFeadReader(): {0}",ex.StackTrace)); 
			}
		}

		/// <summary>
		/// A missing or unparseable timestamp file makes the current time the cutoff, so older
		/// items are skipped. The file is rewritten only when ParseRss succeeds; otherwise the same
		/// cutoff is retried on the next tick.
		/// </summary>
		private void TimerTick(object sender, EventArgs eArgs)
		{
			try
			{
				if (sender == timer)
				{
					// Get news from timestampfile
					DateTime from;
					try
					{
						TextReader tr = new StreamReader(timestampfile);
						string rssDate = tr.ReadToEnd();
						tr.Close();
						from = DateTime.Parse(rssDate);
					}
					catch (Exception)
					{
						from = DateTime.Now;
					}

					// Parse and write date of youngest news back.
					if (ParseRss(rssUrl, ref from, false))
					{
						TextWriter file = new StreamWriter(timestampfile, false);
						file.WriteLine(from);
						file.Close();
					}
				}
			}
			catch (Exception ex)
			{
				Log(String.Format("Exception @ timerTick: {0}", ex.Message));
				LogLow(String.Format("StackTrace @ timerTick: {0}",ex.StackTrace)); 
			}
		}

		/// <summary>
		/// Walks only the rss, channel, item nesting. Items with a pubDate after from are each
		/// sent, or with justLastNews only the latest is kept and sent at the end. On success from
		/// becomes the newest sent date: a cutoff of 09:00 with items at 08:00, 09:30 and 10:15
		/// sends two messages and returns 10:15. In justLastNews mode it becomes the latest date,
		/// or now if nothing was newer.
		/// </summary>
		private bool ParseRss(string feed, ref DateTime from, bool justLastNews)
		{
			try
			{
				int sendMsg = 0;
				int newsCount = 0;
				DateTime newestNewsSent = from;
				DateTime oldStamp = from;
				DateTime theLastNews = new DateTime();
								
				XmlTextReader rssReader;
				XmlDocument rssDoc;

				//Proxy
				try
				{
					// With a proxy the bytes are fetched by WebClient with the configured
					// credentials and parsed from memory; without one, XmlTextReader fetches the
					// URL itself.
					if (useProxyServer)
					{
						WebProxy myProxy = new WebProxy(proxyUrl);
						myProxy.Credentials = new NetworkCredential(proxyUsername, proxyPassword);

						WebClient myWebClient = new WebClient();
						myWebClient.Proxy = myProxy;

						// Using WebClient instead of XmlReader
						// because XmlReader doesn't support proxy authorization (only proxy authentication)
						Stream rssStream = new MemoryStream(myWebClient.DownloadData(feed));
						rssReader = new XmlTextReader(rssStream);
					}
					else
					{
						rssReader = new XmlTextReader(feed);
					}
					rssReader.DtdProcessing = DtdProcessing.Ignore;
					rssDoc = new XmlDocument();
					rssDoc.Load(rssReader);
				}
				catch (Exception ex)
				{
					Log(String.Format("Error while downloading RSS feed {0}. Using proxy: {1}", feed, useProxyServer));
					Log(String.Format("Exception @ ParseRSS: {0}", ex.Message));
					LogLow(String.Format("StackTrace @ ParseRSS: {0}",ex.StackTrace)); 
					return false;
				}

				// If last news SMS
				var lastNewsSMS = new OzApplicationSMS();

				foreach (XmlNode mainNode in rssDoc.ChildNodes)
				{
					if (mainNode.Name.Equals("rss"))
					{
						foreach (XmlNode rssNode in mainNode.ChildNodes)
						{
							if (rssNode.Name.Equals("channel"))
							{
								foreach (XmlNode channelNode in rssNode.ChildNodes)
								{
									if (channelNode.Name.Equals("item"))
									{
										newsCount++;
										string pubDate = "";
										try
										{
											// A missing pubDate or title element, or an
											// unparseable date, stops the timer until
											// ScheduleFeedReader runs again and returns false with
											// from unchanged, though items sent earlier in this
											// pass stay sent.
											pubDate = channelNode["pubDate"].InnerText;
											if (DateTime.Parse(pubDate) > from)
											{
												if (justLastNews)
												{
													if (theLastNews < DateTime.Parse(pubDate))
													{
														theLastNews = DateTime.Parse(pubDate);
														lastNewsSMS.MessageData = DateTime.Parse(pubDate) + " - " + channelNode["title"].InnerText;
														lastNewsSMS.Receiver = recipient;
													}
												}
												else
												{
													var sms = new OzApplicationSMS(); // SMS
													sms.MessageData = DateTime.Parse(pubDate) + " - " + channelNode["title"].InnerText;
													sms.Receiver = recipient;
													SmsServer.SendMessage(sms);
													sendMsg++;
													if (newestNewsSent < DateTime.Parse(pubDate)) newestNewsSent = DateTime.Parse(pubDate);
												}
											}
										}
										catch (Exception)
										{
											Log("Invalid Time format: " + pubDate);
											timer.Stop();
											Log("Service stoped");
											return false;
										}
									}
								}
							}
						}
					}
				}
				if (justLastNews)
				{
					if (theLastNews > from)
					{
						SmsServer.SendMessage(lastNewsSMS); // SMS
						from = theLastNews;
					}
					else
					{
						from = DateTime.Now;
					}
					Log(String.Format("Modified RSS URL, downloaded {0} news entries, sending latest news entry as SMS. Last news entry was published at {1}.", newsCount, theLastNews));
				}
				else
				{
					from = newestNewsSent;
					// sendMsg fills both the {1} and {3} placeholders.
					Log(String.Format("Downloaded {0} news entries from {4}, {1} news enteries were published after the last SMS notification ({2}). Sending {3} news entries as SMS.", newsCount, sendMsg, oldStamp, sendMsg, rssUrl));
				}
				return true;
			}
			catch (Exception ex)
			{
				Log(String.Format("Exception @ ParseRSS: {0}", ex.Message));
				LogLow(String.Format("StackTrace @ ParseRSS: {0}",ex.StackTrace)); 
				return false;
			}
		}

		/// <summary>
		/// Gated by CanLogMsgs, while LogLow below, used for stack traces, is gated by CanLogComm.
		/// </summary>
		private void Log(String message)
		{
			if (SmsServer.CanLogMsgs)
			{
				SmsServer.Log(message);
			}
		}

		private void LogLow(String message)
		{
			if (SmsServer.CanLogComm)
			{
				SmsServer.Log(message);
			}
		}

		#region Utils
		private static string Bool2String(bool b)
		{
			if (!b) return "off";
			else return "on";
		}

		private static bool String2Bool(string s)
		{
			// Only the exact lower-case "on" is true; an empty string or any other text is false.
			return "on" == s;
		}

		private static string GetString(Object o)
		{
			// A null value becomes an empty string; a non-string value makes this cast throw
			// InvalidCastException.
			var s = (string) o;
			if (null == s) return "";
			else return s;
		}
		#endregion
	}
}
