/*
 * Checks that the address book plugin stores contacts, groups and memberships through ODBC SQL
 * templates on two database servers, then reads them back through a fresh connection. Settings
 * builds the templates with the server's own last-id query appended to each INSERT. CreateTables
 * builds the matching schema with one seeded contact. Connect configures and connects a book, then
 * polls until its background load meets a condition the caller gives. The theory runs once per
 * server, using connection strings from the shared TestDatabases fixture.
 */
using System;
using System.Diagnostics;
using System.Threading;
using CyneTra;
using ozAddressbookAPI;
using Xunit;

[Collection(TestDatabases.Collection)]
public class zennoZaTests
{
    readonly TestDatabases dbs;

    public zennoZaTests(TestDatabases dbs)
    {
        this.dbs = dbs;
    }

    // The plugin's given SQL templates, set for the database: its own id query and plain UPDATE syntax.
    internal static ozHashtable Settings(string connectionString, string lastId)
    {
        var settings = new ozHashtable();
        settings["ConnectionType"] = "Odbc";
        settings["ConnectionString"] = connectionString;
        // Each INSERT is followed by the lastId query, and the test later expects its result as
        // the new item's Id.
        settings["SQLCCreate"] = "INSERT INTO Contact (name, mobile, telephone, fax, email, im, other, comment, createTime) VALUES ('$name', '$mobile', '$telephone', '$fax', '$email', '$im', '$other', '$comment', '$createTime');" + lastId;
        // The UPDATE templates select the row by an unquoted $id.
        settings["SQLCUpdate"] = "UPDATE Contact SET name = '$name', mobile = '$mobile', telephone = '$telephone', fax = '$fax', email = '$email', im = '$im', other = '$other', comment = '$comment' WHERE id = $id;";
        settings["SQLGCreate"] = "INSERT INTO ContactGroup (name, useraccount, subscribekeyword, greetingmessage, unsubscribekeyword, byemessage, allowsubscription) VALUES ('$name', '$useraccount', '$subscribekeyword', '$greetingmessage', '$unsubscribekeyword', '$byemessage', '$allowsubscription');" + lastId;
        settings["SQLGUpdate"] = "UPDATE ContactGroup SET name = '$name', useraccount = '$useraccount', subscribekeyword = '$subscribekeyword', greetingmessage = '$greetingmessage', unsubscribekeyword ='$unsubscribekeyword', byemessage = '$byemessage', allowsubscription = '$allowsubscription' WHERE id = $id;";
        return settings;
    }

    // A connected address book once its background load has brought in what the database holds.
    static zennoZa.Main Connect(ozHashtable settings, Func<zennoZa.Main, bool> loaded)
    {
        var book = new zennoZa.Main { LogWriter = new OzLogger("test", "1", "zennoZa") };
        book.OnConfigure(settings);
        // CONNECTING means loading goes on in the background, which is why the loop below polls.
        Assert.Equal(ConnState.CONNECTING, book.OnConnect());
        Stopwatch sw = Stopwatch.StartNew();
        while (!loaded(book) && sw.Elapsed.TotalSeconds < 30) Thread.Sleep(100);
        Assert.True(loaded(book));
        return book;
    }

    // The three tables of the templates, and one contact in them.
    internal static void CreateTables(string conn, bool maria)
    {
        // The id column is an auto-increment int on the first server and serial on the other.
        // Every text column is varchar(200), which is what makes a 201-character name fail below.
        string id = maria ? "int AUTO_INCREMENT PRIMARY KEY" : "serial PRIMARY KEY", text = " varchar(200), ";
        TestDatabases.Sql(conn, "CREATE TABLE Contact (id " + id + ", name" + text + "mobile" + text + "telephone" + text + "fax" + text +
                                "email" + text + "im" + text + "other" + text + "comment" + text + "createTime timestamp)");
        TestDatabases.Sql(conn, "CREATE TABLE ContactGroup (id " + id + ", name" + text + "useraccount" + text + "subscribekeyword" + text +
                                "greetingmessage" + text + "unsubscribekeyword" + text + "byemessage" + text + "allowsubscription varchar(5))");
        TestDatabases.Sql(conn, "CREATE TABLE Membership (groupId int, contactId int)");
        // This seeded contact takes id 1, so Alice gets 2, and Find("1") later returns this row.
        TestDatabases.Sql(conn, "INSERT INTO Contact (name, mobile, telephone, fax, email, im, other, comment, createTime) " +
                                "VALUES ('Zoe', '+3600', '', '', '', '', '', '', '2024-01-02 03:04:05')");
    }

    [Theory]
    [InlineData("MariaDb")]
    [InlineData("PostgreSql")]
    public void ContactsAndGroupsAreStoredAndReadBack(string server)
    {
        bool maria = server == "MariaDb";
        string conn = maria ? dbs.MariaDb : dbs.PostgreSql;
        CreateTables(conn, maria);
        ozHashtable settings = Settings(conn, maria ? "SELECT LAST_INSERT_ID();" : "SELECT lastval();");

        zennoZa.Main book = Connect(settings, b => b.Contacts.Count == 1);
        var alice = new ozContact("Alice") { MobileStr = "+3611,+3622", EmailStr = "a@example.org", ImStr = "alice", Comment = "O'Brien" };
        var vip = new ozContactGroup("VIP");
        Assert.Equal(ContactResult.SUCCESS, book.CreateContact(alice));
        Assert.Equal(ContactResult.SUCCESS, book.CreateGroup(vip));
        Assert.Equal(ContactResult.SUCCESS, book.AddToGroup(vip, alice));
        Assert.Equal("2", alice.Id);
        // The 201-character name overflows varchar(200), so the insert fails and the count stays
        // 2.
        Assert.Equal(ContactResult.FAILURE, book.CreateContact(new ozContact(new string('x', 201))));
        Assert.Equal(2, book.Contacts.Count);
        book.OnShutdown();

        // The second book only returns once its load holds the group together with its one member.
        zennoZa.Main copy = Connect(settings, b => b.Groups.Count == 1 && b.Groups[0].Contacts.Count == 1);
        ozContact stored = Assert.Single(copy.FindGroup("VIP", PropertyType.Name).Contacts);
        Assert.Equal("+3611,+3622", stored.MobileStr);
        Assert.Equal("email://a@example.org", stored.EmailStr);
        Assert.Equal("im://alice", stored.ImStr);
        // The apostrophe sits inside a single-quoted template value and still comes back intact.
        Assert.Equal("O'Brien", stored.Comment);
        Assert.Equal("+3600", copy.Find("1").MobileStr);

        // The first argument names the existing group by its stored Id, and the second supplies
        // the new values, renaming VIP to Friends.
        Assert.Equal(ContactResult.SUCCESS, copy.UpdateGroup(new ozContactGroup(copy.Groups[0].Id, "VIP"), new ozContactGroup("Friends")));
        Assert.Equal("Friends", copy.Groups[0].Name);
        copy.OnShutdown();
    }
}
