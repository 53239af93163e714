/*
 * Starts a server whose OMS user serves SOAP over HTTPS on a free port, then drives it with raw
 * SOAP posts. The TLS files are made first with openssl, as a self-signed certificate and
 * unencrypted key converted into the per-port files the listener reads, and they are deleted after
 * the server stops. Call wraps an action's body in a SOAP envelope and returns the decoded reply;
 * Deliver builds an xmsData document and sends it, escaped, through Call as DeliverXms.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using CyvaRix;
using ozSMSServer;
using Xunit;

namespace Backend.Tests
{
	/// <summary>
	/// The OMS user in a server serves SOAP over HTTPS on a free port; Mono's HttpListener takes the
	/// port's certificate and key from its config folder, made here with openssl. The test posts
	/// what Outlook posts; the messages end in the user's Notsent folder, as no route leads out.
	/// </summary>
	[Collection("ozSMSServer")]
	public class RenvoRixTests
	{
		/// <summary>
		/// One namespace serves three places: the SOAPAction header, the action element in the
		/// envelope and the xmsData document inside it.
		/// </summary>
		const string Oms = "http://schemas.microsoft.com/office/Outlook/2006/OMS";

		static string Call(string url, string action, string body)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
			request.Method = "POST";
			request.ContentType = "text/xml; charset=utf-8";
			request.Headers["SOAPAction"] = "\"" + Oms + "/" + action + "\"";
			byte[] data = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + action
				+ " xmlns=\"" + Oms + "\">" + body + "</" + action + "></s:Body></s:Envelope>");
			using (Stream s = request.GetRequestStream())
			{
				s.Write(data, 0, data.Length);
			}
			using (WebResponse response = request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				// The reply carries XML as escaped text; decoding it lets the asserts match
				// elements such as <error code="ok"/> as plain text.
				return WebUtility.HtmlDecode(reader.ReadToEnd());
			}
		}

		static string Deliver(string url, string password)
		{
			// The replyPhone becomes each message's originator and each recipient element one
			// message; userId and password are checked against tbUsername and tbPassword given at
			// start.
			string xms = "<xmsData client=\"Outlook\" xmlns=\"" + Oms + "\"><user><userId>omsuser</userId><password>" + password
				+ "</password><replyPhone>+4512121212</replyPhone></user><xmsHead><requiredService>SMS_SENDER</requiredService>"
				+ "<to><recipient>+4534343434</recipient><recipient>+4556565656</recipient></to></xmsHead>"
				+ "<xmsBody format=\"SMS\"><content contentType=\"text/plain\">Lunch at one</content></xmsBody></xmsData>";
			// The inner document goes out as escaped text inside the xmsData parameter, not as
			// nested XML.
			return Call(url, "DeliverXms", "<xmsData>" + SecurityElement.Escape(xms) + "</xmsData>");
		}

		/// <summary>
		/// Outlook asks for the service's limits, then delivers one text to two recipients; a
		/// wrong password delivers nothing.
		/// </summary>
		[Fact]
		public void OutlookDeliveryBecomesSmsPerRecipient()
		{
			int port = ConnectionServer.FreePort();
			// The listener looks here for files named by port number, so port 4711 needs 4711.cer
			// and 4711.pvk.
			string certs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener");
			string pem = Path.Combine(Path.GetTempPath(), "oms" + port);
			Directory.CreateDirectory(certs);
			SnmpPeers.Run("/usr/bin/openssl", "req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=127.0.0.1 -keyout " + pem + ".key -out " + pem + ".crt");
			// The listener takes the certificate in DER form.
			SnmpPeers.Run("/usr/bin/openssl", "x509 -in " + pem + ".crt -outform DER -out " + Path.Combine(certs, port + ".cer"));
			// -pvk-none writes the key in PVK form without a password, so the listener can read
			// it.
			SnmpPeers.Run("/usr/bin/openssl", "rsa -in " + pem + ".key -outform PVK -pvk-none -out " + Path.Combine(certs, port + ".pvk"));
			string url = "https://127.0.0.1:" + port + "/";
			// The tbMax… values set here are the ones GetServiceInfo must report below.
			SmsServer server = SnmpPeers.StartServer("[user oms]\nType=Oms\n", "@oms/oms.txt", "tbServiceAddress=" + url, "tbServiceName=Test OMS",
				"tbMaxRecipients=10", "tbMaxMessages=5", "tbMaxLength=160", "tbUsername=omsuser", "tbPassword=secret");
			try
			{
				// Each limit comes back as an attribute of SMS_SENDER: 10 recipients, 5 messages,
				// 160 characters.
				Assert.Contains("<SMS_SENDER maxRecipientsPerMessage=\"10\" maxMessagesPerSend=\"5\" maxSbcsPerMessage=\"160\"", Call(url, "GetServiceInfo", ""));

				Assert.Contains("<error code=\"ok\"/>", Deliver(url, "secret"));
				// Sorting by recipient makes the comparison independent of the order in which the
				// two messages were stored.
				Message[] sent = SnmpPeers.WaitForMessages(server, "oms", Folder.Notsent, 2).OrderBy(m => m.Recipient).ToArray();
				Assert.Equal(new[] { "+4534343434", "+4556565656" }, sent.Select(m => m.Recipient));
				// Both messages carry the replyPhone as originator and the content text unchanged.
				Assert.All(sent, m => Assert.Equal(new[] { "+4512121212", "Lunch at one" }, new[] { m.Originator, m.MessageData }));

				// A wrong password gets an invalidUser failure, and the count staying at 2 shows
				// nothing new was stored.
				Assert.Contains("<error code=\"invalidUser\" severity=\"failure\"/>", Deliver(url, "wrong"));
				Assert.Equal(2, server.Users["oms"].List(Folder.Notsent).Count);
			}
			finally
			{
				SnmpPeers.StopServer(server);
				// All four TLS files are removed, including the two left in the shared listener
				// folder.
				foreach (string file in new[] { pem + ".key", pem + ".crt", Path.Combine(certs, port + ".cer"), Path.Combine(certs, port + ".pvk") })
				{
					File.Delete(file);
				}
			}
		}
	}
}
