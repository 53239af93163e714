/*
 * Tests the address book's contact and group operations, a contact's list properties, and export
 * to CSV or XML files that import reads back. SampleBook gives each test the same two contacts and
 * one group. The import tests also expect a non-success result for an unsupported format or a
 * malformed file.
 */
using System;
using System.IO;
using CyvaRix;
using ozAddressbookAPI;
using Xunit;

public class ozAddressbookAPITests
{
    private static string TempFile(string ext)
    {
        return Path.Combine(Path.GetTempPath(), "book" + Guid.NewGuid().ToString("N") + ext);
    }

    // A book with two contacts, one of them in a group.
    private static OzAddressbookEventsImpl SampleBook()
    {
        var book = new OzAddressbookEventsImpl();
        // MobileStr holds two comma-separated numbers, and the comment's quote and angle brackets
        // test escaping in both export formats.
        book.CreateContact(new ozContact("Alice") { MobileStr = "+3611,+3622", EmailStr = "a@example.org", Comment = "it's <ok>" });
        book.CreateContact(new ozContact("Bob") { MobileStr = "+3633", ImStr = "bob" });
        var vip = new ozContactGroup("VIP");
        book.CreateGroup(vip);
        // Alice is added through a new object with the same name, and Find later returns the
        // stored object, so group membership is resolved by name.
        book.AddToGroup(vip, new ozContact("Alice"));
        return book;
    }

    [Fact]
    public void ContactsAndGroupsAreAddedAndReadBack()
    {
        var book = SampleBook();
        // A duplicate name yields FAILURE, while adding an unknown contact to a group yields
        // Failed, a different enum member.
        Assert.Equal(ContactResult.FAILURE, book.CreateContact(new ozContact("Bob")));
        Assert.Equal(ContactResult.Failed, book.AddToGroup(new ozContactGroup("VIP"), new ozContact("Nobody")));

        Assert.Equal(new[] { "Alice", "Bob" }, book.Contacts.ConvertAll(c => c.Name));
        ozContactGroup vip = book.FindGroup("VIP", PropertyType.Name);
        Assert.Same(book.Find(new ozContact("Alice")), Assert.Single(vip.Contacts));
        Assert.Equal("email://a@example.org", book.Find(book.Contacts[0].Id).EmailStr);

        // The group holds the same contact object, so the update shows through the group and the
        // delete removes the contact from it.
        Assert.Equal(ContactResult.Successful, book.UpdateContact(new ozContact("Alice"), new ozContact("Alice") { MobileStr = "+3699" }));
        Assert.Equal("+3699", vip.Contacts[0].MobileStr);
        Assert.Equal(ContactResult.Successful, book.DeleteContact(new ozContact("Alice")));
        Assert.Empty(vip.Contacts);
    }

    /// <summary>
    /// A list read from a contact, changed and assigned back, keeps its entries.
    /// </summary>
    [Fact]
    public void ListReadFromContactIsAssignedBack()
    {
        var alice = new ozContact("Alice") { FaxStr = "+3611", EmailStr = "a@example.org", ImStr = "alice" };
        var email = alice.Email;
        email.Add("b@example.org");
        alice.Email = email;
        // Assigning a list back must keep its entries: fax and im keep one each, and email gains
        // b.
        alice.Fax = alice.Fax;
        alice.Im = alice.Im;
        Assert.Equal(new[] { "fax://+3611", "email://a@example.org,email://b@example.org", "im://alice" }, new[] { alice.FaxStr, alice.EmailStr, alice.ImStr });
    }

    [Theory]
    [InlineData(DataType.Csv)]
    [InlineData(DataType.Xml)]
    public void ExportIsImportedBack(DataType format)
    {
        var book = SampleBook();
        // The extension is the enum name, for example .Csv.
        string whole = TempFile("." + format), group = TempFile("." + format);
        Assert.Equal(ContactResult.Successful, book.Export(whole, format));
        // Exports only the VIP group's members.
        Assert.Equal(ContactResult.Successful, book.Export(group, format, new ozContactGroup("VIP")));

        var copy = new OzAddressbookEventsImpl();
        Assert.Equal(ContactResult.Successful, copy.Import(whole, format));
        ozContact alice = copy.Find(new ozContact("Alice"));
        Assert.Equal("+3611,+3622", alice.MobileStr);
        Assert.Equal("email://a@example.org", alice.EmailStr);
        Assert.Equal("it's <ok>", alice.Comment);
        Assert.Equal("im://bob", copy.Find(new ozContact("Bob")).ImStr);
        Assert.Equal("Alice", Assert.Single(copy.FindGroup("VIP", PropertyType.Name).Contacts).Name);

        var members = new OzAddressbookEventsImpl();
        Assert.Equal(ContactResult.Successful, members.Import(group, format));
        Assert.Equal("+3611,+3622", Assert.Single(members.Contacts).MobileStr);
        // Excel is a valid DataType, but Import answers NotSupported for it.
        Assert.Equal(ContactResult.NotSupported, members.Import(group, DataType.Excel));
    }

    [Fact]
    public void ImportOfFileWithBadRowReportsFailure()
    {
        string csv = TempFile(".csv");
        // Bob's row has one field instead of three, and the whole import reports Failed.
        File.WriteAllText(csv, "Name;Mobile;Group\nAlice;+3611;VIP\nBob\n");
        Assert.Equal(ContactResult.Failed, new OzAddressbookEventsImpl().Import(csv, DataType.Csv));

        string xml = TempFile(".xml");
        // The Contact element is never closed, so the XML is malformed.
        File.WriteAllText(xml, "<Contacts><Contact name=\"Alice\"></Contacts>");
        Assert.Equal(ContactResult.Failed, new OzAddressbookEventsImpl().Import(xml, DataType.Xml));
    }
}
