/*
 * Reads contacts from a delimited text file into the address book, and writes contacts out as
 * semicolon-separated text. Import takes the delimiter from the header line and maps each later
 * row's columns, by header title, onto a new contact. It creates that contact, then finds or
 * creates each group the row names and adds the contact to it. Both exports write the same
 * nine-column header and one row per contact; the whole-book export also fills the Group column by
 * scanning every group's members. Any exception ends the operation with Failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CyneTra;
using System.IO;

namespace ozAddressbookAPI.ImportExport
{
    class ImportExportCsv : ImportExportImpl
    {
        public override ContactResult Import(string fileName, OzAddressbookEventsImpl phonebook)
        {
            try
            {
                using (StreamReader sw = new StreamReader(fileName, Encoding.UTF8))
                {
                    string firstLine = sw.ReadLine();
                    // The first line both names the columns and decides the delimiter, so it must
                    // be a header. It is consumed here, and the loop below starts on the first
                    // data row.
                    char delimiter = OzCsv.FindSeparatorChar(firstLine);

                    if (firstLine == null)
                    {
                        return ContactResult.Failed;
                    }

                    // Titles are upper-cased once, so after trimming the switch matches "Email",
                    // "EMAIL" or " email" alike.
                    string[] titlelist = firstLine.ToUpperInvariant().Split(delimiter);

                    string singleLine;

                    while (!sw.EndOfStream)
                    {
                        singleLine = sw.ReadLine();

                        if (singleLine == null)
                        {
                            break;
                        }

                        string groups = string.Empty;
                        string[] items = singleLine.Split(delimiter);

                        // Column 0 is always taken as the name, whatever its title says, and it is
                        // not trimmed.
                        ozContact contact = new ozContact(items[0]);

                        // Fields are matched to titles by position. A row with fewer fields than
                        // the header throws an out-of-range exception, which the outer catch turns
                        // into Failed; contacts already created from earlier rows stay in the
                        // book. Unknown titles are ignored.
                        for (int i = 1; i < titlelist.Length; i++)
                        {
                            switch (titlelist[i].Trim())
                            {
                                case "MOBILE":
                                    contact.MobileStr = items[i].Trim();
                                    break;
                                case "TELEPHONE":
                                    contact.TelephoneStr = items[i].Trim();
                                    break;
                                case "FAX":
                                    contact.FaxStr = items[i].Trim();
                                    break;
                                case "EMAIL":
                                    contact.EmailStr = items[i].Trim();
                                    break;
                                case "IM":
                                    contact.ImStr = items[i].Trim();
                                    break;
                                case "OTHER":
                                    contact.OtherStr = items[i].Trim();
                                    break;
                                case "COMMENT":
                                    contact.Comment = items[i].Trim();
                                    break;
                                case "GROUP":
                                case "GROUPS":
                                    // "GROUP" and "GROUPS" both feed the same comma-separated
                                    // list, which is handled only after the contact exists.
                                    groups = items[i].Trim();
                                    break;
                            }
                        }


                        // A data row whose first field reads "Name", in any case, is treated as a
                        // repeated header, and no contact is made from it.
                        if (contact.Name.ToUpperInvariant() != "NAME")
                        {
                            phonebook.CreateContact(contact);
                        }

                        if (!string.IsNullOrEmpty(groups))
                        {
                            // The export writes groups as "Family, Work, ". Splitting on commas
                            // gives "Family", " Work" and " "; trimming turns the last one into an
                            // empty string, which the length check skips.
                            foreach (var groupName in groups.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                string groupNameCopy = groupName.Trim();

                                if (groupNameCopy.Length > 0) 
                                {
                                    // Looking the group up by name first means several rows naming
                                    // "Work" all join one group, and only the first of them
                                    // creates it.
                                    ozContactGroup group = phonebook.FindGroup(groupNameCopy, PropertyType.Name);

                                    if (group == null)
                                    {
                                        group = new ozContactGroup(groupNameCopy);
                                        phonebook.CreateGroup(group);
                                    }

                                    phonebook.AddToGroup(group, contact);
                                }
                            }
                        }
                    }
                }

                return ContactResult.Successful;
            }
            catch (Exception)
            {
                return ContactResult.Failed;
            }
        }

        /// <summary>
        /// Writes the same columns as the whole-book export, with the Group field left empty.
        /// </summary>
        public override ContactResult Export(MemoryStream ms, List<ozContact> list)
        {
            try
            {
                // The writer uses UTF-8, the same encoding the import reads with.
                StreamWriter sr = new StreamWriter(ms);
                sr.WriteLine("Name; Mobile; Telephone; Fax; Email; Im; Other; Comment; Group");
                foreach (var item in list)
                {
                    // The trailing "; " leaves the Group field empty, so each row still has nine
                    // fields matching the header positions that import relies on. Multi-value
                    // properties go out joined with commas, and the *Str setters split them again
                    // on import.
                    sr.WriteLine(item.Name + "; " + item.MobileStr + "; " + item.TelephoneStr + "; " + item.FaxStr + "; " +
                        item.EmailStr + "; " + item.ImStr + "; " + item.OtherStr + "; " + item.Comment + "; ");
                }
                // Flush moves the writer's buffered text into ms. The writer is not disposed,
                // because disposing it would also close ms.
                sr.Flush();
                return ContactResult.Successful;
            }
            catch (Exception)
            {
                return ContactResult.Failed;
            }
        }

        public override ContactResult Export(MemoryStream ms, OzAddressbookEventsImpl phonebook)
        {
            try
            {
                StreamWriter sr = new StreamWriter(ms);
                sr.WriteLine("Name; Mobile; Telephone; Fax; Email; Im; Other; Comment; Group");
                foreach (var item in phonebook.Contacts)
                {
                    string groups = string.Empty;
                    // Membership is tested with List.Contains, which relies on ozItem.Equals and
                    // so matches contacts by name. Each group containing the contact adds "name, "
                    // to the field, for example "Family, Work, ".
                    foreach (var compareItem in phonebook.Groups)
                    {
                        if (compareItem.Contacts.Contains(item))
                        {
                            groups += compareItem.Name + ", ";
                        }
                    }
                    sr.WriteLine(item.Name + "; " + item.MobileStr + "; " + item.TelephoneStr + "; " + item.FaxStr + "; " +
                        item.EmailStr + "; " + item.ImStr + "; " + item.OtherStr + "; " + item.Comment +"; " + groups);
                }
                sr.Flush();
                return ContactResult.Successful;
            }
            catch (Exception)
            {
                return ContactResult.Failed;
            }
        }
    }
}
