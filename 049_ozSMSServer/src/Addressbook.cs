/*
 * Chooses, starts and stops the server's address book, and runs the admin web-service calls
 * against it. StartAddressbook picks either a plugin subclass found among the DLLs beside the
 * executable or the in-memory base. It then gives that instance a log writer, configures it and
 * connects it. The WebserviceAPI calls convert ElteVex objects to oz objects and run under a lock
 * on that one shared instance. They turn each ContactResult into an OperationResult.
 * StartAddressbook must have run before any call, since Book locks server.Addressbook.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CyvaRix;
using ozAddressbookAPI;

namespace ozSMSServer
{
    /// <summary>
    /// The server's address book: with the engine setting AddressbookType=Sql the address-book plugin beside
    /// the server (023's SQL address book), configured with the engine settings; otherwise the in-memory base.
    /// </summary>
    public partial class SmsServer
    {
        /// <summary>
        /// Null until StartAddressbook runs; the web-service calls lock on this instance.
        /// </summary>
        public OzAddressbookEventsImpl Addressbook;

        private void StartAddressbook()
        {
            Type type = null;
            CyvaRix.Config.Types.Addressbook kind;
            // Case is ignored; a value that does not parse, or any kind other than Sql, keeps the
            // in-memory base.
            if (Enum.TryParse(EngineSettings.GetString("AddressbookType"), true, out kind) && kind == CyvaRix.Config.Types.Addressbook.Sql)
            {
                // Scans every DLL in ExeDirectory for the first exported subclass with a
                // parameterless constructor. Directory.GetFiles returns files in no guaranteed
                // order, so when several plugins qualify, which one wins is not fixed.
                type = Directory.GetFiles(ExeDirectory, "*.dll").SelectMany(PublicTypes)
                    .FirstOrDefault(t => t.IsSubclassOf(typeof(OzAddressbookEventsImpl)) && t.GetConstructor(Type.EmptyTypes) != null);
                if (type == null)
                {
                    Logger.Log("No address-book plugin for AddressbookType=Sql; the address book is kept in memory.");
                }
            }
            // Activator.CreateInstance relies on the parameterless constructor checked in the
            // search.
            Addressbook = type == null ? new OzAddressbookEventsImpl() : (OzAddressbookEventsImpl)Activator.CreateInstance(type);
            // Set before OnConfigure and OnConnect run; StopAddressbook also calls it.
            Addressbook.LogWriter = NewLogger("Addressbook");
            Addressbook.OnConfigure(EngineSettings);
            // An address book that connects in the background (CONNECTING) is in use at once.
            Logger.Log("Address book " + (Addressbook.AddressbookName ?? "in memory") + ": " + Addressbook.OnConnect());
        }

        private void StopAddressbook()
        {
            if (Addressbook != null)
            {
                Addressbook.OnShutdown();
                // Stopped only after OnShutdown, so the shutdown runs while the log writer is
                // still running.
                Addressbook.LogWriter.StopAndWait();
            }
        }

        /// <summary>
        /// A DLL that cannot be loaded, or whose types cannot be listed, yields no types instead of
        /// ending the scan.
        /// </summary>
        private static IEnumerable<Type> PublicTypes(string file)
        {
            try
            {
                return Assembly.LoadFrom(file).GetExportedTypes();
            }
            catch (Exception)
            {
                return Type.EmptyTypes;
            }
        }
    }

    /// <summary>
    /// The address-book calls of IWebserviceAPI (admin only): ElteVexContact(Group) in and out, ozContact(Group)
    /// in the address book. A contact or group named in a call stands for the stored one of that name.
    /// </summary>
    public partial class WebserviceAPI
    {
        public OperationResult<List<ElteVexContact>> GetContacts()
        {
            // The contacts are converted inside the lock, so the caller gets ElteVex copies, not
            // the stored objects.
            return Admin(() => Book(book => Ok(book.Contacts.Select(ToElteVex).ToList())));
        }

        public OperationResult<List<ElteVexContactGroup>> GetContactGroups()
        {
            return Admin(() => Book(book => Ok(book.Groups.Select(ToElteVex).ToList())));
        }

        public OperationResult<ElteVexContact> AddContact(ElteVexContact contact)
        {
            return Admin(() => Book(book =>
            {
                // Data is converted from the same object handed to CreateContact, after the call,
                // and it is returned even when the result is a failure.
                ozContact added = ToOz(contact);
                return new OperationResult<ElteVexContact>(Result("AddContact", book.CreateContact(added))) { Data = ToElteVex(added) };
            }));
        }

        public OperationResult RemoveContact(ElteVexContact contact)
        {
            // Stored swaps the caller's contact for the stored one. When nothing matches, the
            // converted copy is passed and the address book's result decides.
            return Admin(() => Book(book => Result("RemoveContact", book.DeleteContact(Stored(book, contact)))));
        }

        public OperationResult UpdateContact(ElteVexContact oldContact, ElteVexContact newContact)
        {
            // Only the old contact is resolved to the stored one; the new one is a fresh converted
            // copy.
            return Admin(() => Book(book => Result("UpdateContact", book.UpdateContact(Stored(book, oldContact), ToOz(newContact)))));
        }

        public OperationResult<ElteVexContactGroup> AddContactGroup(ElteVexContactGroup group)
        {
            return Admin(() => Book(book =>
            {
                ozContactGroup added = ToOz(group);
                // ToOz gives a group without an Id a new Guid, so the group passed to CreateGroup
                // and returned in Data always has an Id.
                return new OperationResult<ElteVexContactGroup>(Result("AddContactGroup", book.CreateGroup(added))) { Data = ToElteVex(added) };
            }));
        }

        public OperationResult RemoveContactGroup(ElteVexContactGroup contactGroup)
        {
            return Admin(() => Book(book => Result("RemoveContactGroup", book.DeleteGroup(Stored(book, contactGroup)))));
        }

        public OperationResult UpdateContactGroup(ElteVexContactGroup oldContactGroup, ElteVexContactGroup newContactGroup)
        {
            return Admin(() => Book(book => Result("UpdateContactGroup", book.UpdateGroup(Stored(book, oldContactGroup), ToOz(newContactGroup)))));
        }

        public OperationResult AddToGroup(ElteVexContactGroup group, ElteVexContact contact)
        {
            // Both the group and the contact are resolved to their stored instances first.
            return Admin(() => Book(book => Result("AddToGroup", book.AddToGroup(Stored(book, group), Stored(book, contact)))));
        }

        public OperationResult RemoveFromGroup(ElteVexContactGroup group, ElteVexContact contact)
        {
            return Admin(() => Book(book => Result("RemoveFromGroup", book.RemoveFromGroup(Stored(book, group), Stored(book, contact)))));
        }

        /// <summary>
        /// A relative file name is taken in the server's config dir.
        /// </summary>
        public OperationResult Export(string fileName, DataType dataType, ElteVexContactGroup group = null)
        {
            // Path.Combine keeps an absolute fileName as it is. The group is passed as a converted
            // copy rather than looked up with Stored.
            return Admin(() => Book(book => Result("Export", book.Export(Path.Combine(server.ConfigDir, fileName), dataType, group == null ? null : ToOz(group)))));
        }

        public OperationResult Import(string fileName, DataType dataType)
        {
            return Admin(() => Book(book => Result("Import", book.Import(Path.Combine(server.ConfigDir, fileName), dataType))));
        }

        private T Book<T>(Func<OzAddressbookEventsImpl, T> action)
        {
            // One lock on the shared instance serializes every address-book call made through this
            // class.
            lock (server.Addressbook)
            {
                return action(server.Addressbook);
            }
        }

        private static OperationResult Result(string operation, ContactResult result)
        {
            // Any other result becomes failure text in the form "<operation>: <result>.", for
            // example "Export: " followed by the ContactResult name and a period.
            return result == ContactResult.Successful ? OperationResult.OperationSuccessfulResult()
                : OperationResult.OperationFailedResult(operation + ": " + result + ".");
        }

        private static ozContact Stored(OzAddressbookEventsImpl book, ElteVexContact contact)
        {
            ozContact given = ToOz(contact);
            // How a match is found is up to the address book; with no match, the converted copy
            // stands in.
            return book.Find(given) ?? given;
        }

        private static ozContactGroup Stored(OzAddressbookEventsImpl book, ElteVexContactGroup group)
        {
            ozContactGroup given = ToOz(group);
            return book.FindGroup(given) ?? given;
        }

        private static ozContact ToOz(ElteVexContact contact)
        {
            ozContact oz = new ozContact(contact.Name)
            {
                MobileStr = contact.Mobile, TelephoneStr = contact.Telephone, FaxStr = contact.Fax, EmailStr = contact.Email,
                ImStr = contact.Im, OtherStr = contact.Other, Comment = contact.Comment, CreateTime = contact.CreateTime
            };
            // A null or empty Id leaves whatever Id the ozContact constructor set.
            if (!string.IsNullOrEmpty(contact.Id))
            {
                oz.Id = contact.Id;
            }
            return oz;
        }

        private static ElteVexContact ToElteVex(ozContact contact)
        {
            return new ElteVexContact
            {
                Id = contact.Id, Name = contact.Name, Mobile = contact.MobileStr, Telephone = contact.TelephoneStr, Fax = contact.FaxStr,
                Email = contact.EmailStr, Im = contact.ImStr, Other = contact.OtherStr, Comment = contact.Comment, CreateTime = contact.CreateTime
            };
        }

        private static ozContactGroup ToOz(ElteVexContactGroup group)
        {
            // Each conversion of a group without an Id draws a different Guid, so two conversions
            // of the same group differ in Id.
            return new ozContactGroup(string.IsNullOrEmpty(group.Id) ? Guid.NewGuid().ToString() : group.Id, group.Name, group.Useraccount,
                group.Subscribekeyword, group.Greetingmessage, group.Unsubscribekeyword, group.Byemessage, group.Allowsubscription);
        }

        private static ElteVexContactGroup ToElteVex(ozContactGroup group)
        {
            // The group's contacts are converted one by one with the contact version of ToElteVex.
            return new ElteVexContactGroup
            {
                Id = group.Id, Name = group.Name, Useraccount = group.Useraccount, Subscribekeyword = group.Subscribekeyword,
                Greetingmessage = group.Greetingmessage, Unsubscribekeyword = group.Unsubscribekeyword, Byemessage = group.Byemessage,
                Allowsubscription = group.Allowsubscription, Contacts = group.Contacts.Select(ToElteVex).ToList()
            };
        }
    }
}
