using System.Collections;
using System.IO;
using System.Linq;
using CyvaRix;
using ozConnectionAPI;
using ozSMSServer;
using Xunit;

namespace Backend.Tests
{
	/// <summary>
	/// The autoreply user in a server, on MariaDB (TestDatabases) through ODBC, running the
	/// default script it writes. Its replies end in its Notsent folder, as no route leads out.
	/// </summary>
	[Collection("ozSMSServer")]
	public class ZalreTixTests : IClassFixture<TestDatabases>
	{
		readonly TestDatabases dbs;

		public ZalreTixTests(TestDatabases dbs)
		{
			this.dbs = dbs;
		}

		/// <summary>
		/// The database set up through the form; then each incoming SMS takes the first rule of
		/// the default script that matches it, runs its SQL and sends the rows back.
		/// </summary>
		[Fact]
		public void DefaultScriptRulesAnswerFromDatabase()
		{
			foreach (string sql in new[] { "CREATE TABLE defaultresponse (keyword varchar(20), messagetext varchar(100))",
				"CREATE TABLE keywordresponse (keyword varchar(20), messagetext varchar(100))", "CREATE TABLE stats (keyword varchar(20), incoming int)",
				"INSERT INTO defaultresponse VALUES ('RED', 'Red alert is on')", "INSERT INTO keywordresponse VALUES ('PRICE', 'It costs 5')",
				"INSERT INTO stats VALUES ('RED', 0)" })
			{
				TestDatabases.Sql(dbs.MariaDb, sql);
			}
			SmsServer server = SnmpPeers.StartServer("[driver gsm]\nProtocol=HTTPClient\nAutoconnect=off\n"
				+ "[user ard]\nType=AutoreplyDatabase\n[route in]\nDirection=Inbound\nUsername=ard\nOperator=gsm\n");
			try
			{
				string dir = Path.Combine(server.ConfigDir, "Users", "ard");
				server.Users["ard"].Plugin.OnFormPost(new Hashtable
				{
					{ "DBCONNECTIONSTRING", dbs.MariaDb }, { "DBCONNECTIONTYPE", "Odbc" }, { "DATEFORMATSTRING", "yyyy-MM-dd HH:mm:ss" },
					{ "SQLSCRIPTFILE", Path.Combine(dir, "sqlscript.txt") }, { "SQLVALUEREPLACEFROM1", "'" }, { "SQLVALUEREPLACETO1", "''" },
					{ "SQLVALUEREPLACEFROM2", "" }, { "SQLVALUEREPLACETO2", "" }, { "SQLVALUEREPLACEFROM3", "" }, { "SQLVALUEREPLACETO3", "" }
				}, "Database setup");
				Assert.Contains("DBCONNECTIONTYPE=Odbc", File.ReadAllText(Path.Combine(dir, "dbconnection.txt")));

				// "k^RED" updates stats and answers from defaultresponse; "n^\+44.*" answers any
				// +44 sender; "n.*" answers by keyword from keywordresponse.
				server.Drivers["gsm"].MessageReceived(new OzConnectionSMS { Sender = "+4511111111", Receiver = "+4500000000", MessageData = "red now" });
				server.Drivers["gsm"].MessageReceived(new OzConnectionSMS { Sender = "+447700900000", Receiver = "+4500000000", MessageData = "price please" });
				server.Drivers["gsm"].MessageReceived(new OzConnectionSMS { Sender = "+4522222222", Receiver = "+4500000000", MessageData = "price please" });
				string[] replies = SnmpPeers.WaitForMessages(server, "ard", Folder.Notsent, 3).Select(m => m.Recipient + " " + m.MessageData).ToArray();
				Assert.Equal(new[] { "+447700900000 Red alert is on", "+4511111111 Red alert is on", "+4522222222 It costs 5" }, replies.OrderBy(r => r, System.StringComparer.Ordinal));

				System.Data.Odbc.OdbcConnection c = new System.Data.Odbc.OdbcConnection(dbs.MariaDb);
				c.Open();
				Assert.Equal(1, System.Convert.ToInt32(new System.Data.Odbc.OdbcCommand("SELECT incoming FROM stats", c).ExecuteScalar()));
				c.Close();
			}
			finally
			{
				SnmpPeers.StopServer(server);
			}
		}
	}
}
