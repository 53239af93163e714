using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CyneTra;
using CyvaRix;
using ozAddressbookAPI.ImportExport;

namespace ozAddressbookAPI
{
    /// <summary>
    /// Base of every address book. On its own it keeps contacts and groups in memory; a plugin
    /// overrides the operations to store them elsewhere and keeps Contacts and Groups filled.
    /// Import and export go through these operations, so they work on any address book.
    /// </summary>
    public class OzAddressbookEventsImpl
    {
        #region Fields

        public string AddressbookName { get; set; }

        /// <summary>
        /// Set by the host before OnConfigure.
        /// </summary>
        public OzLogger LogWriter;

        public List<ozContact> Contacts = new List<ozContact>();
        public List<ozContactGroup> Groups = new List<ozContactGroup>();

        #endregion

        #region Lifecycle

        public virtual void OnConfigure(ozHashtable settings)
        {
        }

        public virtual ConnState OnConnect()
        {
            return ConnState.CONNECTED;
        }

        public virtual void OnShutdown()
        {
        }

        public virtual Form OnGetConfigformControl()
        {
            return null;
        }

        public virtual string OnGetConfigFormControlName()
        {
            return null;
        }

        #endregion

        #region Find

        /// <summary>
        /// The stored contact equal to the given one (same name), or null.
        /// </summary>
        public ozContact Find(ozContact contact)
        {
            return Contacts.Find(item => item.Equals(contact));
        }

        public ozContact Find(string id)
        {
            return Contacts.Find(item => item.Id == id);
        }

        /// <summary>
        /// The stored group equal to the given one (same name), or null.
        /// </summary>
        public ozContactGroup FindGroup(ozContactGroup group)
        {
            return Groups.Find(item => item.Equals(group));
        }

        public ozContactGroup FindGroup(string value, PropertyType property = PropertyType.Id)
        {
            return Groups.Find(item => (property == PropertyType.Name ? item.Name : item.Id) == value);
        }

        #endregion

        #region Contacts and groups

        public virtual ContactResult CreateContact(ozContact contact)
        {
            if (contact == null || Contacts.Contains(contact)) return ContactResult.Failed;
            Contacts.Add(contact);
            return ContactResult.Successful;
        }

        public virtual ContactResult DeleteContact(ozContact contact)
        {
            ozContact stored = Find(contact);
            if (stored == null) return ContactResult.Failed;
            foreach (ozContactGroup group in Groups)
            {
                group.Contacts.Remove(stored);
            }
            Contacts.Remove(stored);
            return ContactResult.Successful;
        }

        /// <summary>
        /// The stored contact is changed in place, so the groups holding it see the new values.
        /// </summary>
        public virtual ContactResult UpdateContact(ozContact oldContact, ozContact newContact)
        {
            ozContact stored = Find(oldContact);
            if (stored == null) return ContactResult.Failed;
            stored.Name = newContact.Name;
            stored.Mobile = new List<string>(newContact.Mobile);
            stored.Telephone = new List<string>(newContact.Telephone);
            stored.Fax = new List<string>(newContact.Fax);
            stored.Email = new List<string>(newContact.Email);
            stored.Im = new List<string>(newContact.Im);
            stored.Other = new List<string>(newContact.Other);
            stored.Comment = newContact.Comment;
            return ContactResult.Successful;
        }

        public virtual ContactResult CreateGroup(ozContactGroup group)
        {
            if (group == null || Groups.Contains(group)) return ContactResult.Failed;
            Groups.Add(group);
            return ContactResult.Successful;
        }

        public virtual ContactResult DeleteGroup(ozContactGroup group)
        {
            return Groups.Remove(FindGroup(group)) ? ContactResult.Successful : ContactResult.Failed;
        }

        public virtual ContactResult UpdateGroup(ozContactGroup oldGroup, ozContactGroup newGroup)
        {
            ozContactGroup stored = FindGroup(oldGroup);
            if (stored == null) return ContactResult.Failed;
            stored.Name = newGroup.Name;
            stored.Useraccount = newGroup.Useraccount;
            stored.Allowsubscription = newGroup.Allowsubscription;
            stored.Subscribekeyword = newGroup.Subscribekeyword;
            stored.Greetingmessage = newGroup.Greetingmessage;
            stored.Unsubscribekeyword = newGroup.Unsubscribekeyword;
            stored.Byemessage = newGroup.Byemessage;
            return ContactResult.Successful;
        }

        /// <summary>
        /// Both the group and the contact must be stored; a contact already in the group stays once.
        /// </summary>
        public virtual ContactResult AddToGroup(ozContactGroup group, ozContact contact)
        {
            ozContactGroup storedGroup = FindGroup(group);
            ozContact stored = Find(contact);
            if (storedGroup == null || stored == null) return ContactResult.Failed;
            if (!storedGroup.Contacts.Contains(stored)) storedGroup.Contacts.Add(stored);
            return ContactResult.Successful;
        }

        public virtual ContactResult RemoveFromGroup(ozContactGroup group, ozContact contact)
        {
            ozContactGroup storedGroup = FindGroup(group);
            if (storedGroup == null || !storedGroup.Contacts.Remove(contact)) return ContactResult.Failed;
            return ContactResult.Successful;
        }

        #endregion

        #region Import / export

        /// <summary>
        /// Reads a file of the given format into this address book.
        /// </summary>
        public ContactResult Import(string fileName, DataType dataType)
        {
            return GetImportExport(dataType).Import(fileName, this);
        }

        /// <summary>
        /// Writes the whole address book, or only the contacts of one group, into a file of the
        /// given format. The file is written only when the export succeeds.
        /// </summary>
        public ContactResult Export(string fileName, DataType dataType, ozContactGroup group = null)
        {
            IImportExport format = GetImportExport(dataType);
            using (MemoryStream ms = new MemoryStream())
            {
                ContactResult result;
                if (group == null)
                {
                    result = format.Export(ms, this);
                }
                else
                {
                    ozContactGroup stored = FindGroup(group);
                    if (stored == null) return ContactResult.Failed;
                    result = format.Export(ms, stored.Contacts);
                }

                if (result == ContactResult.Successful) File.WriteAllBytes(fileName, ms.ToArray());
                return result;
            }
        }

        private static IImportExport GetImportExport(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.Csv:
                    return new ImportExportCsv();
                case DataType.Xml:
                    return new ImportExportXml();
                default:
                    return new ImportExportImpl();
            }
        }

        #endregion
    }
}
