/*
 * Creates a separate reporting database on the shared PostgreSQL server and fills its outbox with
 * three sent messages from two users. It then starts an admin-page server that logs to that
 * database through ODBC, with one standard user, bob. The test checks four things in turn: the
 * reporting menu link, the per-message HTML search, the per-user-and-operator CSV summary under
 * the admin login, and that bob's own login narrows the rows to his messages.
 */
using ozSMSServer;
using Xunit;

/// <summary>
/// 012 in the server's admin pages, on the engine's SQL logging database: a PostgreSQL of its own
/// (database ozreport in the TestDatabases server) holding the inbox/outbox tables 012 reads.
/// </summary>
[Collection(TestDatabases.Collection)]
public class ozRepReportingTests
{
    readonly TestDatabases dbs;

    public ozRepReportingTests(TestDatabases dbs)
    {
        this.dbs = dbs;
    }

    /// <summary>
    /// The admin's search lists every user's sent messages and the summary per user and operator; the
    /// export button's post is a CSV file; a user's account sees only its own messages.
    /// </summary>
    [Fact]
    public void ReportPageAndCsvExportShowOutboxRows()
    {
        // Keeps the shared server and credentials and swaps only the database name; if the string
        // holds no Database=oztest part, Replace changes nothing.
        string db = dbs.PostgreSql.Replace("Database=oztest", "Database=ozreport");
        // Runs on the shared database's connection, because the new database can't be connected to
        // before it exists.
        TestDatabases.Sql(dbs.PostgreSql, "CREATE DATABASE ozreport");
        TestDatabases.Sql(db, "CREATE TABLE inbox (username varchar(20), msgtype varchar(20), msgid varchar(40), sender varchar(20), receiver varchar(20),"
            + " msgdata varchar(160), senttime timestamp, receivedtime timestamp, operator varchar(20))");
        TestDatabases.Sql(db, "CREATE TABLE outbox (username varchar(20), msgtype varchar(20), msgid varchar(40), callbackid varchar(40), sender varchar(20),"
            + " receiver varchar(20), msgdata varchar(160), acceptedfordeliverytime timestamp, deliveredtonetworktime timestamp,"
            + " deliveredtohandsettime timestamp, operator varchar(20), status varchar(20), errormessage varchar(100), cost int)");
        // Bob has two rows on operator http1 and ann has one on http2, which gives the summary
        // counts 2 and 1 checked below. Ann's row is her only one, so its text shows whether
        // filtering by user works.
        TestDatabases.Sql(db, "INSERT INTO outbox VALUES ('bob', 'SMS:TEXT', 'm1', 'c1', '+111', '+3620001', 'hello one', '2026-03-01 10:00:00', NULL, NULL, 'http1', 'Sent', '', 1),"
            + " ('bob', 'SMS:TEXT', 'm2', 'c2', '+111', '+3620002', 'hello two', '2026-03-02 10:00:00', NULL, NULL, 'http1', 'Sent', '', 1),"
            + " ('ann', 'SMS:TEXT', 'm3', 'c3', '+222', '+3620003', 'from ann', '2026-03-03 10:00:00', NULL, NULL, 'http2', 'Failed', 'no route', 0)");
        // The settings are newline-separated key=value lines; the [user bob] section supplies the
        // second login used at the end.
        SmsServer server = AdminPages.Start("DbProviderType=Odbc\nDbConnectionString=" + db + "\n[user bob]\nType=Standard\nUsername=bob\nPassword=pw\n");
        try
        {
            string item = "/default?CONTENT=CUSTOMMENU&target=reporting&editMenuItem=Reporting";
            // The root page holds the link HTML-encoded, so each & becomes &amp; before matching.
            Assert.Contains(item.Replace("&", "&amp;"), AdminPages.Open(server, "/"));
            // Ann appears in the user list although only bob is configured, so the list must come
            // from the logged rows.
            Assert.Contains("<Option value='ann' >ann</option>", AdminPages.Open(server, item));

            string search = "layout=SINGLEWINDOW&CONTENT=CUSTOMMENU&target=reporting&editMenuItem=Reporting&toexport=messages&repDirection=out"
                + "&repUser=_All&repOperator=_All&repStartTime=2026-01-01+00%3A00%3A00&repStopTime=2026-12-31+00%3A00%3A00";
            // With _All for both user and operator and a time range covering all three rows, the
            // search lists every outbox row.
            string page = AdminPages.Open(server, "/default", search + "&format=html");
            Assert.Contains("hello two", page);
            Assert.Contains("from ann", page);

            int status;
            string contentType;
            // The same query is switched to the summary export and posted with the admin login.
            // Each row reads user;count;operator, so bob's two http1 messages give bob;2;http1;.
            string csv = AdminPages.Open(server, "/reporting.csv", "admin:secret", search.Replace("toexport=messages", "toexport=summary") + "&format=csv", out status, out contentType);
            Assert.Equal(200, status);
            Assert.StartsWith("text/csv", contentType);
            Assert.Contains("bob;2;http1;", csv);
            Assert.Contains("ann;1;http2;", csv);

            // The identical search under bob's login, still with repUser=_All, returns only bob's
            // rows.
            page = AdminPages.Open(server, "/default", search + "&format=html", "bob:pw");
            Assert.Contains("hello one", page);
            Assert.DoesNotContain("from ann", page);
        }
        finally
        {
            AdminPages.Stop(server);
        }
    }
}
