using System.Linq;
using CyvaRix;
using ozConnectionAPI;
using ozSMSServer;
using Xunit;

namespace Backend.Tests
{
	/// <summary>
	/// The ASP user in a server runs its sample page under Mono's ASP.NET for an SMS a driver
	/// receives; the reply ends in its Notsent folder, as no route leads out.
	/// </summary>
	[Collection("ozSMSServer")]
	public class FenbeVoTests
	{
		[Fact]
		public void SamplePageAnswersIncomingSms()
		{
			SmsServer server = SnmpPeers.StartServer("[driver gsm]\nProtocol=HTTPClient\nAutoconnect=off\n"
				+ "[user asp]\nType=Asp\n[route in]\nDirection=Inbound\nUsername=asp\nOperator=gsm\n");
			try
			{
				server.Drivers["gsm"].MessageReceived(new OzConnectionSMS { Sender = "+4511111111", Receiver = "+4522222222", MessageData = "hi & bye" });
				Message reply = SnmpPeers.WaitForMessages(server, "asp", Folder.Notsent, 1).Single();
				Assert.Equal("+4511111111", reply.Recipient);
				Assert.StartsWith("Hello, the following message was received: hi & bye. The message was sent at ", reply.MessageData);
				Assert.Contains("{SMS:TEXT}{}{}{+4511111111}{Hello", (string)server.Users["asp"].Plugin.OnMenuItemClick("Last output"));
			}
			finally
			{
				SnmpPeers.StopServer(server);
			}
		}
	}
}
