/*
 * Exercises the SMS server's address book through its net.tcp service API. Each test starts a
 * server from a fresh temp config directory with its own port and admin account. Start writes the
 * settings file, with any engine lines appended, before it constructs and starts the server, and
 * Admin then opens a channel and logs in. AddAliceToVip is the scenario both the in-memory and the
 * SQL-backed book must pass. WaitFor polls reads that may not be ready right after Start.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using CyvaRix;
using ozSMSServer;
using Xunit;

/// <summary>
/// The server's address-book calls through its net.tcp service, on a server of its own (temp config dir,
/// free port) with the given engine settings.
/// </summary>
[Collection(TestDatabases.Collection)]
public class ozSMSServerAddressbookTests
{
    readonly TestDatabases dbs;

    public ozSMSServerAddressbookTests(TestDatabases dbs)
    {
        this.dbs = dbs;
    }

    static SmsServer Start(string engine)
    {
        int port = ConnectionServer.FreePort();
        string dir = Path.Combine(Path.GetTempPath(), "ozBook" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // Settings are newline-separated key=value lines, and engine is appended as it stands, so
        // non-empty engine text must end in a newline. The in-memory test passes an empty string.
        File.WriteAllText(Path.Combine(dir, SmsServer.SettingsFileName), "APIPort=" + port + "\nAdminUsername=admin\nAdminPassword=secret\n" + engine);
        SmsServer server = new SmsServer(dir);
        server.Start();
        return server;
    }

    static IWebserviceAPI Admin(SmsServer server)
    {
        IWebserviceAPI api = new ChannelFactory<IWebserviceAPI>(new NetTcpBinding(SecurityMode.None), server.ServiceUri.ToString()).CreateChannel();
        Assert.True(api.Login("admin", "secret").Result);
        return api;
    }

    // Adds Alice to the group VIP and checks both are read back.
    static ElteVexContact AddAliceToVip(IWebserviceAPI api)
    {
        OperationResult<ElteVexContact> alice = api.AddContact(new ElteVexContact { Name = "Alice", Mobile = "+3611,+3622", Im = "alice" });
        Assert.True(alice.Result, string.Join(" ", alice.Errors));
        OperationResult<ElteVexContactGroup> vip = api.AddContactGroup(new ElteVexContactGroup { Name = "VIP", Greetingmessage = "Hi" });
        Assert.True(vip.Result);
        Assert.True(api.AddToGroup(vip.Data, alice.Data).Result);
        // A second contact with a name already in the book is refused.
        Assert.False(api.AddContact(new ElteVexContact { Name = "Alice" }).Result);

        ElteVexContactGroup group = Assert.Single(api.GetContactGroups().Data);
        Assert.Equal("Hi", group.Greetingmessage);
        ElteVexContact member = Assert.Single(group.Contacts);
        Assert.Equal("+3611,+3622", member.Mobile);
        Assert.Equal("im://alice", member.Im);
        Assert.Contains(api.GetContacts().Data, c => c.Id == alice.Data.Id && c.Name == "Alice");
        return alice.Data;
    }

    static T WaitFor<T>(Func<T> get, Func<T, bool> done)
    {
        T value = get();
        // Retries up to 300 times, 100 ms apart, for about 30 seconds. On timeout it returns the
        // last value without failing, so the caller's assertion reports the problem.
        for (int i = 0; i < 300 && !done(value); i++)
        {
            System.Threading.Thread.Sleep(100);
            value = get();
        }
        return value;
    }

    [Fact]
    public void InMemoryBookKeepsContactsAndReimportsItsExport()
    {
        SmsServer server = Start("");
        try
        {
            IWebserviceAPI api = Admin(server);
            ElteVexContact alice = AddAliceToVip(api);

            // Each round exports, removes Alice, reimports and exports again. Alice is reread from
            // GetContacts so the next round removes the entry that is current.
            foreach (DataType format in new[] { DataType.Csv, DataType.Xml })
            {
                Assert.True(api.Export("book." + format, format, null).Result);
                Assert.True(api.RemoveContact(alice).Result);
                Assert.Empty(api.GetContactGroups().Data[0].Contacts);
                Assert.True(api.Import("book." + format, format).Result);
                Assert.Equal("Alice", Assert.Single(api.GetContactGroups().Data[0].Contacts).Name);
                alice = Assert.Single(api.GetContacts().Data);
                Assert.True(api.Export("book." + format, format, null).Result);
            }

            // The third row has no Mobile field. The whole import then fails with one generic
            // error.
            File.WriteAllText(Path.Combine(server.ConfigDir, "bad.csv"), "Name;Mobile\nBob;+3633\nCarl\n");
            OperationResult bad = api.Import("bad.csv", DataType.Csv);
            Assert.False(bad.Result);
            Assert.Equal("Import: Failed.", Assert.Single(bad.Errors));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void SqlBookStoresContactsInTheDatabase()
    {
        // Connects to the postgres database to create a separate ozbook database. The connection
        // string is derived by swapping the oztest name.
        TestDatabases.Sql(dbs.PostgreSql.Replace("oztest", "postgres"), "CREATE DATABASE ozbook");
        string conn = dbs.PostgreSql.Replace("oztest", "ozbook");
        zennoZaTests.CreateTables(conn, false);
        // Settings yields the SQL engine's entries as DictionaryEntry pairs. They are turned into
        // key=value lines after AddressbookType=Sql.
        string engine = "AddressbookType=Sql\n" + string.Join("\n", zennoZaTests.Settings(conn, "SELECT lastval();")
            .Cast<System.Collections.DictionaryEntry>().Select(e => e.Key + "=" + e.Value)) + "\n";

        SmsServer server = Start(engine);
        try
        {
            Assert.Equal("zennoZa.Main", server.Addressbook.GetType().FullName);
            IWebserviceAPI api = Admin(server);
            // The book holds exactly one contact, Zoe, before Alice is added.
            Assert.Equal("Zoe", Assert.Single(WaitFor(() => api.GetContacts().Data, c => c.Count == 1)).Name);
            AddAliceToVip(api);
        }
        finally
        {
            server.Stop();
        }

        // A second server on the same database must read back the group and its member, which
        // shows the data lives in the database and not in the first server's memory.
        server = Start(engine);
        try
        {
            IWebserviceAPI api = Admin(server);
            ElteVexContactGroup vip = Assert.Single(WaitFor(() => api.GetContactGroups().Data, g => g.Count == 1 && g[0].Contacts.Count == 1));
            Assert.Equal("im://alice", vip.Contacts[0].Im);
        }
        finally
        {
            server.Stop();
        }
    }
}
