/*
 * Reads and writes the address book as XML. Import loads the whole file and turns each Contact
 * element into a contact, built from its name and comment attributes and its Address children. It
 * creates the contact, then finds or creates each group named by a Group child and adds the
 * contact to it. Both exports build the text in a StringBuilder, escaping names, comments, values
 * and group names, and write it to the stream as UTF-8; only the whole-book export emits Group
 * elements. Failures are reported as Failed rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using System.IO;

namespace ozAddressbookAPI.ImportExport
{
    class ImportExportXml : ImportExportImpl
    {
        public override ContactResult Import(string fileName, OzAddressbookEventsImpl phonebook)
        {
            try
            {
                XmlDocument mXml = new XmlDocument();
                // The file is opened read-only and loaded in full before any contact is created,
                // so malformed XML fails before the address book changes.
                using (FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read))
                using (XmlReader mReader = XmlReader.Create(fs))
                {
                    mXml.Load(mReader);
                }

                // GetElementsByTagName matches Contact elements at any depth, not only children of
                // the root, and its match is case-sensitive.
                XmlNodeList myNodeList = mXml.GetElementsByTagName("Contact");

                foreach (XmlNode xNode in myNodeList)
                {
                    ozContact tmp = ParseContactNode(xNode);
                    if (tmp != null)
                    {
                        phonebook.CreateContact(tmp);
                    }

                    // Group children are matched by element name in any case. Their InnerText,
                    // already unescaped, is used as the group name exactly as it stands, without
                    // trimming.
                    foreach (XmlNode tmpNode in xNode.ChildNodes)
                    {
                        if (tmpNode is XmlElement &&
                            tmpNode.Name.ToUpperInvariant() == "GROUP")
                        {
                            // An existing group with that name is reused, so the same group name
                            // on several contacts builds a single group.
                            ozContactGroup phonebookGroup = phonebook.FindGroup(tmpNode.InnerText, PropertyType.Name);
                            
                            if (phonebookGroup != null)
                            {
                                phonebook.AddToGroup(phonebookGroup, tmp);
                            }
                            else
                            {
                                phonebookGroup = new ozContactGroup(tmpNode.InnerText);
                                phonebook.CreateGroup(phonebookGroup);
                                phonebook.AddToGroup(phonebookGroup, tmp);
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
        
        public override ContactResult Export(MemoryStream ms, List<ozContact> list)
        {
            ContactResult ret;
            try
            {
                StringBuilder sb = new StringBuilder();
                // The declared encoding must match the bytes written at the end, which are UTF-8.
                sb.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sb.AppendLine("<Contacts>");
                foreach (var item in list)
                {
                    // SecurityElement.Escape replaces the XML special characters, so a name like
                    // Tom & "Jo" stays a valid attribute value, and the reader's Value gives the
                    // original text back.
                    sb.AppendLine("   <Contact name=\"" + SecurityElement.Escape(item.Name) + "\" comment=\"" + SecurityElement.Escape(item.Comment) + "\">");
                    sb.Append(PropertyToXml("Mobile", item.Mobile));
                    sb.Append(PropertyToXml("Telephone", item.Telephone));
                    sb.Append(PropertyToXml("Fax", item.Fax));
                    sb.Append(PropertyToXml("Email", item.Email));
                    sb.Append(PropertyToXml("Im", item.Im));
                    sb.Append(PropertyToXml("Other", item.Other));
                    sb.AppendLine("   </Contact>");
                }
                sb.AppendLine("</Contacts>");
                // new UTF8Encoding() writes no byte order mark. The bytes go in at ms's current
                // position, which is left at the end of the written text.
                byte[] bytes = (new UTF8Encoding()).GetBytes(sb.ToString());
                ms.Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                ret = ContactResult.Failed;
                return ret;
            }
            return ContactResult.Successful;
        }

        public override ContactResult Export(MemoryStream ms, OzAddressbookEventsImpl phonebook)
        {
            ContactResult ret;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sb.AppendLine("<Contacts>");
                foreach (var item in phonebook.Contacts)
                {
                    sb.AppendLine("   <Contact name=\"" + SecurityElement.Escape(item.Name) + "\" comment=\"" + SecurityElement.Escape(item.Comment) + "\">");
                    sb.Append(PropertyToXml("Mobile", item.Mobile));
                    sb.Append(PropertyToXml("Telephone", item.Telephone));
                    sb.Append(PropertyToXml("Fax", item.Fax));
                    sb.Append(PropertyToXml("Email", item.Email));
                    sb.Append(PropertyToXml("Im", item.Im));
                    sb.Append(PropertyToXml("Other", item.Other));
                    // Membership uses List.Contains and thus ozItem.Equals, so a group lists this
                    // contact if it holds any contact with the same name. Group elements come
                    // after all Address elements, and ParseContactNode stops reading children at
                    // the first one without a type attribute, so this order lets every address be
                    // read back.
                    foreach (var group in phonebook.Groups)
                    {
                        if (group.Contacts.Contains(item))
                        {
                            sb.AppendLine("      <Group>" + SecurityElement.Escape(group.Name) + "</Group>");
                        }
                    }
                    sb.AppendLine("   </Contact>");
                }
                sb.AppendLine("</Contacts>");
                byte[] bytes =  (new UTF8Encoding()).GetBytes(sb.ToString());
                ms.Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                ret = ContactResult.Failed;
                return ret;
            }
            return ContactResult.Successful;
        }

        private static String PropertyToXml(string propertyName, ICollection<string> properties)
        {
            StringBuilder ret = new StringBuilder();
            if (properties.Count > 0)
            {
                foreach (var item in properties)
                {
                    ret.AppendLine("      <Address type=\"" + propertyName + "\" value=\"" + SecurityElement.Escape(item) + "\" />");
                }
            }
            return ret.ToString();
        }

        /// <summary>
        /// Returns null when the Contact has no non-empty name attribute. Otherwise it returns a
        /// contact with that name and comment, with every Address value sorted into its list by
        /// type.
        /// </summary>
        private static ozContact ParseContactNode(XmlNode contact)
        {
            string name = string.Empty;
            string comment = string.Empty;
            if (contact.Attributes != null)
            {
                foreach (XmlAttribute attr in contact.Attributes)
                {
                    // Attribute names are compared case-sensitively, matching what the export
                    // writes.
                    if (attr.Name == "name")
                    {
                        name = attr.Value;
                    }
                    else if (attr.Name == "comment")
                    {
                        comment = attr.Value;
                    }
                }
            }

            if (name != string.Empty)
            {
                ozContact tmp = new ozContact(name);
                tmp.Comment = comment;
                try
                {
                    foreach (XmlNode item in contact.ChildNodes)
                    {
                        // Text and whitespace nodes have no attributes and are skipped. An element
                        // without a type or value attribute throws; the empty catch then ends the
                        // scan but keeps the values already added.
                        if (item.Attributes != null)
                        {
                            // Types are trimmed and upper-cased, so "email" and " Email " both
                            // land in the Email list; unknown types are ignored.
                            switch (item.Attributes["type"].Value.Trim().ToUpperInvariant())
                            {
                                case "MOBILE":
                                    tmp.Mobile.Add(item.Attributes["value"].Value);
                                    break;
                                case "TELEPHONE":
                                    tmp.Telephone.Add(item.Attributes["value"].Value);
                                    break;
                                case "FAX":
                                    tmp.Fax.Add(item.Attributes["value"].Value);
                                    break;
                                case "EMAIL":
                                    tmp.Email.Add(item.Attributes["value"].Value);
                                    break;
                                case "IM":
                                    tmp.Im.Add(item.Attributes["value"].Value);
                                    break;
                                case "OTHER":
                                    tmp.Other.Add(item.Attributes["value"].Value);
                                    break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                return tmp;
            }
            return null;
        }
    }
}
