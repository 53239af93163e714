/*
 * Keeps an in-memory addressbook of contacts, groups and group memberships matched to three
 * database tables, using SQL templates that can be configured. OnConnect starts a background
 * thread that opens the database and loads everything once, and after that a one-minute timer
 * re-reads the tables and merges in changes. The create, delete, update and membership calls first
 * run their SQL through ExecuteCommand and only then change the Contacts and Groups lists.
 * PrepareSql fills the $-placeholders in a template from a contact or a group. ExecuteCommand
 * throws when a statement fails, so each public method can return FAILURE. OnConfigure has to run
 * before OnConnect for configured values to be used, because the connection thread reads the
 * p-fields.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Timers;
using ozAddressbookAPI;
using CyneTra;
using ozDatabase;

namespace zennoZa
{
    public class Main : OzAddressbookEventsImpl
    {
        /// <summary>
        /// Prefix passed with every log entry this class writes.
        /// </summary>
        private const string LogHeader = "Addressbook - ";

        // Default values, cleanup
        private const string dConnectionString = "Provider=SQLNCLI; Server=YourServer; Database=YourDatabase; UID=YourUsername; PWD=YourPassword;";        
        private const string dDateFormatString = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Load and Update read the columns by position in this order, 0 to 9, and parse column 9
        /// with DateTime.Parse. A configured replacement must keep the same column order.
        /// </summary>
        private const string dSQL_CLoad        = "SELECT id, name, mobile, telephone, fax, email, im, other, comment, createTime FROM Contact;";
        /// <summary>
        /// The trailing SELECT returns the new row's identity, which CreateContact reads from the
        /// first column of the first row of the last result.
        /// </summary>
        private const string dSQL_CCreate      = "INSERT INTO Contact (name, mobile, telephone, fax, email, im, other, comment, createTime) VALUES ('$name', '$mobile', '$telephone', '$fax', '$email', '$im', '$other', '$comment', '$createTime');SELECT scope_identity();";
        private const string dSQL_CDelete      = "DELETE FROM Contact WHERE id = $id;";
        private const string dSQL_CUpdate      = "UPDATE Contact SET (id = $id, name = '$name', mobile = '$mobile', telephone = '$telephone', fax = '$fax', email = '$email', im = '$im', other = '$other', comment = '$comment') WHERE id = $id;";
        /// <summary>
        /// Column 7 is read through StrToBool, so the stored value may be True/False text or an
        /// integer.
        /// </summary>
        private const string dSQL_GLoad        = "SELECT id, name, useraccount, subscribekeyword, greetingmessage, unsubscribekeyword, byemessage, allowsubscription FROM ContactGroup;";
        /// <summary>
        /// Splitting with RemoveEmptyEntries drops the empty piece between the doubled semicolons
        /// and the one after the final semicolon. On the non-SQL Server path this leaves exactly
        /// two statements, the INSERT and the SELECT.
        /// </summary>
        private const string dSQL_GCreate      = "INSERT INTO ContactGroup (name, useraccount, subscribekeyword, greetingmessage, unsubscribekeyword, byemessage, allowsubscription) VALUES ('$name', '$useraccount', '$subscribekeyword', '$greetingmessage', '$unsubscribekeyword', '$byemessage', '$allowsubscription');;SELECT scope_identity();";
        private const string dSQL_GDelete      = "DELETE FROM ContactGroup WHERE id = $id;";
        private const string dSQL_GUpdate      = "UPDATE ContactGroup SET (name = '$name', useraccount = '$useraccount', subscribekeyword = '$subscribekeyword', greetingmessage = '$greetingmessage', unsubscribekeyword ='$unsubscribekeyword', byemessage = '$byemessage', allowsubscription = '$allowsubscription') WHERE id = $id;";
        /// <summary>
        /// Load and Update take column 0 as the group id and column 1 as the contact id.
        /// </summary>
        private const string dSQL_MLoad        = "SELECT groupId, contactId FROM Membership;";
        private const string dSQL_MAdd         = "INSERT INTO Membership (groupId, contactId) VALUES ($groupId, $contactId);";
        private const string dSQL_MRemove      = "DELETE FROM Membership WHERE groupId = $groupId AND contactId = $contactId;";

        // Configurable parameters
                                     private string pConnectionString   = dConnectionString;
                                     /// <summary>
                                     /// Every p-field starts from its default, so connecting works
                                     /// even if OnConfigure never runs. OnConfigure overwrites all
                                     /// of them.
                                     /// </summary>
                                     private string pConnectionType  = "OleDB";
                                     private string pDateFormatString   = dDateFormatString;
                                    private string pSQL_CLoad          = dSQL_CLoad;
                                    private string pSQL_CCreate        = dSQL_CCreate;
                                    private string pSQL_CDelete        = dSQL_CDelete;
                                    private string pSQL_CUpdate        = dSQL_CUpdate;
                                    private string pSQL_GLoad          = dSQL_GLoad;
                                    private string pSQL_GCreate        = dSQL_GCreate;
                                    private string pSQL_GDelete        = dSQL_GDelete;
                                    private string pSQL_GUpdate        = dSQL_GUpdate;
                                    private string pSQL_MLoad          = dSQL_MLoad;
                                    private string pSQL_MAdd           = dSQL_MAdd;
                                    private string pSQL_MRemove        = dSQL_MRemove;

        /// <summary>
        /// Assigned on the connection thread in ConnectToDatabase and null until then. Update and
        /// Load read it from the timer thread.
        /// </summary>
        private ozSQL db;
        /// <summary>
        /// Created on the first request and returned again on every later request.
        /// </summary>
        private ConfigForm configForm;
        /// <summary>
        /// One timer serves the whole lifetime. ScheduleUpdate sets its interval, and TimerTick
        /// stops it and restarts it around each update.
        /// </summary>
        private readonly System.Timers.Timer timer = new System.Timers.Timer();

        public Main()
        {
            AddressbookName = "SQL Addressbook";
        }

        public override void OnShutdown()
        {
            // Disabling the timer prevents further ticks. An Update that is already running
            // finishes on its own thread.
            if (timer != null) timer.Enabled = false;
        }

        public override Form OnGetConfigformControl()
        {
            // The form is created lazily and cached in the field, so repeated calls return the
            // same instance.
            return configForm=(configForm ?? new ConfigForm());
        }

        public override string OnGetConfigFormControlName()
        {
            return "zennoZa.ConfigForm";
        }

        /// <summary>
        /// Read and validate configuration
        /// </summary>
        /// <param name="settings"></param>
        public override void OnConfigure(ozHashtable settings)
        {
            // ConnectionType is checked against the types ozSQL reports, with "OleDb" as the
            // fallback. Every other key below uses CheckValueOptDef with the matching d-constant
            // as its default.
            var valueProperties = OzValueValidator.CheckValue(LogWriter, "ConnectionType", settings, ozSQL.availableTypes(), "OleDb", false, false, false, OzValueValidator.ValueCheckGeneral, false);
            pConnectionType = valueProperties.GetStringParamValue;

            valueProperties = OzValueValidator.CheckValueOptDef(LogWriter, "ConnectionString", settings, dConnectionString);
            pConnectionString = valueProperties.GetStringParamValue;

            valueProperties = OzValueValidator.CheckValueOptDef(LogWriter, "DateFormatString", settings, dDateFormatString);
            pDateFormatString = valueProperties.GetStringParamValue;

            valueProperties = OzValueValidator.CheckValueOptDef(LogWriter, "SQLCLoad", settings, dSQL_CLoad);
            pSQL_CLoad = valueProperties.GetStringParamValue;

            valueProperties = OzValueValidator.CheckValueOptDef(LogWriter, "SQLCCreate", settings, dSQL_CCreate);
            pSQL_CCreate = valueProperties.GetStringParamValue;

            valueProperties = OzValueValidator.CheckValueOptDef(LogWriter, "SQLCDelete", settings, dSQL_CDelete);
            pSQL_CDelete = valueProperties.GetStringParamValue;

            valueProperties = OzValueValidator.CheckValueOptDef(LogWriter, "SQLCUpdate", settings, dSQL_CUpdate);
            pSQL_CUpdate = valueProperties.GetStringParamValue;

            valueProperties = OzValueValidator.CheckValueOptDef(LogWriter, "SQLGLoad", settings, dSQL_GLoad);
            pSQL_GLoad = valueProperties.GetStringParamValue;

            valueProperties = OzValueValidator.CheckValueOptDef(LogWriter, "SQLGCreate", settings, dSQL_GCreate);
            pSQL_GCreate = valueProperties.GetStringParamValue;

            valueProperties = OzValueValidator.CheckValueOptDef(LogWriter, "SQLGDelete", settings, dSQL_GDelete);
            pSQL_GDelete = valueProperties.GetStringParamValue;

            valueProperties = OzValueValidator.CheckValueOptDef(LogWriter, "SQLGUpdate", settings, dSQL_GUpdate);
            pSQL_GUpdate = valueProperties.GetStringParamValue; 

            valueProperties = OzValueValidator.CheckValueOptDef(LogWriter, "SQLMLoad", settings, dSQL_MLoad);
            pSQL_MLoad = valueProperties.GetStringParamValue;

            valueProperties = OzValueValidator.CheckValueOptDef(LogWriter, "SQLMAdd", settings, dSQL_MAdd);
            pSQL_MAdd = valueProperties.GetStringParamValue;

            valueProperties = OzValueValidator.CheckValueOptDef(LogWriter, "SQLMRemove", settings, dSQL_MRemove);
            pSQL_MRemove = valueProperties.GetStringParamValue;
        }

        public override ConnState OnConnect()
        {
            // Opening the database and loading run off the caller's thread, so this method returns
            // CONNECTING at once, before any data is in the lists.
            var th = new System.Threading.Thread(ConnectToDatabase);
            th.Start();
            return ConnState.CONNECTING;
        }

        private void ConnectToDatabase()
        {
            // The configured type name is turned into an ozSQL connection type here. The
            // connection string is passed through unchanged.
            db = new ozSQL(ozSQL.getConnectionType(pConnectionType), pConnectionString, null, new object());
            db.connect();
            // Load clears and refills both lists before the timer starts, so the first Update
            // merges into a complete set instead of building one.
            Load();
            // Starts the periodic refresh with a one-minute interval, which is 60000 ms.
            ScheduleUpdate(1);
        }

        /// <summary>
        /// Schedule disposal of previous session (if any) and new session from this point on (duration in minutes)
        /// </summary>
        private void ScheduleUpdate(int updateInterval)
        {
            if (timer != null)
            {
                timer.Enabled = false;
                // Converts minutes to milliseconds in int arithmetic: 1 gives 60000, and
                // updateInterval must stay below 35792 for the product to fit in an int.
                timer.Interval = (updateInterval * 1000 * 60);//(minutes * 1000 * 60)
                // Removing the handler before adding it keeps exactly one subscription, even when
                // ScheduleUpdate is called again.
                timer.Elapsed -= TimerTick;
                timer.Elapsed += TimerTick;
                timer.Start();
            }
        }

        /// <summary>
        /// Fired when the update timer expires
        /// </summary>
        private void TimerTick(object sender, EventArgs eArgs)
        {
            // Stop timer
            timer.Stop();

            // Do updates
            try
            {
                // The timer was stopped before this call, so a slow Update cannot overlap the next
                // tick. The timer is restarted after the catch whether or not Update threw.
                Update();
            }
            catch (Exception ex)
            {
                LogWriter.Log(LogHeader, "Error: Update failed. " + ex.Message);
            }

            // Restart timer
            timer.Start();
        }

        /// <summary>
        /// Inserts the contact row, takes the database id if the last statement returned one, and
        /// then adds the contact to Contacts. A contact that is already contained returns FAILURE
        /// without running any SQL.
        /// </summary>
        public override ContactResult CreateContact(ozContact contact)
        {
            try
            {
                // Add ID if missing, we do this here because sqlserver does not return id for us
                if (string.IsNullOrEmpty(contact.Id)) contact.Id = Guid.NewGuid().ToString();

                // The template is split on semicolons before the placeholders are filled, so a
                // semicolon inside a contact's values never splits a statement.
                string[] separator = {";"};

                // Contains is checked after a missing Id has been replaced by a new Guid string.
                if (!Contacts.Contains(contact))
                {
                    ArrayList result = new ArrayList();

                    // The comparison ignores case, so "SqlServer" or "SQLSERVER" also send the
                    // whole template as a single command.
                    if (pConnectionType.ToLowerInvariant() != "sqlserver")
                    {
                        // not all databases allow commands with multiple statements, we need to break it
                        string[] commands =
                            pSQL_CCreate.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        // Each piece gets its own PrepareSql pass. result is overwritten each
                        // time, so only the last statement's rows, from the SELECT, are kept.
                        foreach (string command in commands)
                        {
                            string sqlCommand = PrepareSql(command, contact);
                            result = ExecuteCommand(sqlCommand);
                        }
                    } else
                    {
                        // for sql server, we use the command directly..
                        string sqlCommand = PrepareSql(pSQL_CCreate, contact);
                        result = ExecuteCommand(sqlCommand);
                    }

                    // Last result holds the id of the contact
                    try
                    {
                        // Reads row 0, column 0 of the last result. If there are no rows or the
                        // cell is not a string array, the exception is swallowed and the Guid
                        // assigned earlier stays as the Id.
                        contact.Id = ((string[]) result[0])[0];
                    }
                    catch
                    {
                    }

                    // Added only after the SQL has succeeded. A failed statement throws out to the
                    // outer catch, leaving Contacts unchanged.
                    Contacts.Add(contact);
                }
                else
                {
                    return ContactResult.FAILURE;
                }
            }

            catch (Exception ex)
            {
                LogWriter.Log(LogHeader, "Error: createContact. " + ex.Message);
                return ContactResult.FAILURE;
            }

            LogWriter.Log(LogHeader, "Contact has been created: " + contact.Name);
            return ContactResult.SUCCESS;
        }

        /// <summary>
        /// Deletes the contact row first, then removes the contact from Contacts, and then deletes
        /// each of its membership rows. A failure partway through returns FAILURE, and the steps
        /// already done stay done.
        /// </summary>
        public override ContactResult DeleteContact(ozContact contact)
        {
            try
            {
                string sqlCommand = PrepareSql(pSQL_CDelete, contact);
                ExecuteCommand(sqlCommand);

                Contacts.Remove(contact);
                // Only the member list of each group is changed inside this loop, not Groups, so
                // enumerating Groups stays valid.
                foreach (ozContactGroup group in Groups)
                {
                    if (group.Contacts.Contains(contact))
                    {
                        sqlCommand = PrepareSql(pSQL_MRemove, group, contact);
                        ExecuteCommand(sqlCommand);
                        group.Contacts.Remove(contact);
                    }
                }
            }

            catch (Exception ex)
            {
                LogWriter.Log(LogHeader, "Error: deleteContact. " + ex.Message);
                return ContactResult.FAILURE;
            }
            LogWriter.Log(LogHeader, "Contact has been deleted: " + contact.Name);
            return ContactResult.SUCCESS;
        }

        /// <summary>
        /// The update template's $id is filled with the old contact's id before PrepareSql runs.
        /// The WHERE clause therefore targets the stored row even if newContact carries another Id,
        /// and PrepareSql finds no $id left to replace.
        /// </summary>
        public override ContactResult UpdateContact(ozContact oldContact, ozContact newContact)
        {
            try
            {
                string sqlCommand = PrepareSql(pSQL_CUpdate.Replace("$id", SqlId(oldContact.Id)), newContact);
                ExecuteCommand(sqlCommand);

                // The in-memory object is updated in place with the eight copied fields. Its Id
                // and CreateTime keep their old values.
                ozContact contact = Find(oldContact);
                contact.Name = newContact.Name;
                contact.Mobile = newContact.Mobile;
                contact.Telephone = newContact.Telephone;
                contact.Fax = newContact.Fax;
                contact.Email = newContact.Email;
                contact.Im = newContact.Im;
                contact.Other = newContact.Other;
                contact.Comment = newContact.Comment;
            }

            catch (Exception ex)
            {
                LogWriter.Log(LogHeader, "Error: updateContact. " + ex.Message);
                return ContactResult.FAILURE;
            }
            LogWriter.Log(LogHeader, "Contact has been modified: " + oldContact.Name);
            return ContactResult.SUCCESS;
        }

        /// <summary>
        /// Works like CreateContact, with two differences: no Guid is assigned before the insert,
        /// and a group that is already contained skips the SQL but still logs and returns SUCCESS.
        /// </summary>
        public override ContactResult CreateGroup(ozContactGroup group)
        {
            try
            {
                string[] separator = { ";" };

                if (!Groups.Contains(group))
                {
                    ArrayList result = new ArrayList();

                    if (pConnectionType.ToLowerInvariant() != "sqlserver")
                    {
                        // not all databases allow commands with multiple statements, we need to break it
                        string[] commands =
                            pSQL_GCreate.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string command in commands)
                        {
                            string sqlCommand = PrepareSql(command, group);
                            result = ExecuteCommand(sqlCommand);
                        }
                    } else
                    {
                        string sqlCommand = PrepareSql(pSQL_GCreate, group);
                        result = ExecuteCommand(sqlCommand);
                    }

                    // Last result holds the id of the group
                    try
                    {
                        // If the last result has no readable first cell, the exception is
                        // swallowed and group.Id stays as it was given.
                        group.Id = ((string[]) result[0])[0];
                    }
                    catch
                    {
                    }
                    Groups.Add(group);
                }
            }

            catch (Exception ex)
            {
                LogWriter.Log(LogHeader, "Error: createGroup. " + ex.Message);
                return ContactResult.FAILURE;
            }
            LogWriter.Log(LogHeader, "Group has been created: " + group.Name);
            return ContactResult.SUCCESS;
        }
        
        /// <summary>
        /// Removes every membership first, then deletes the group row, then removes the group from
        /// Groups. The loop works on the contained instance that FindGroup returns, not on the
        /// argument.
        /// </summary>
        public override ContactResult DeleteGroup(ozContactGroup group)
        {
            try
            {
                ozContactGroup contactGroup = FindGroup(group);
                // A copy is enumerated because RemoveFromGroup removes entries from
                // contactGroup.Contacts, and enumerating the live list while it changes would
                // throw.
                foreach (ozContact contact in new ArrayList(contactGroup.Contacts))
                {
                    // The membership row is deleted here, and RemoveFromGroup runs the same DELETE
                    // again before it removes the contact from the list.
                    string sqlCommand = PrepareSql(pSQL_MRemove, group, contact);
                    ExecuteCommand(sqlCommand);
                    RemoveFromGroup(contactGroup, contact);
                }

                // The group row is deleted only after all of its membership rows are gone.
                string query = PrepareSql(pSQL_GDelete, group);
                ExecuteCommand(query);   

                Groups.Remove(contactGroup);
            }

            catch (Exception ex)
            {
                LogWriter.Log(LogHeader, "Error: deleteGroup. " + ex.Message);
                return ContactResult.FAILURE;
            }

            LogWriter.Log(LogHeader, "Group has been deleted: " + group.Name);
            return ContactResult.SUCCESS;
        }
        
        /// <summary>
        /// As in UpdateContact, $id is filled with the old group's id first, so the WHERE clause
        /// always targets the stored row.
        /// </summary>
        public override ContactResult UpdateGroup(ozContactGroup oldGroup, ozContactGroup newGroup)
        {
            try
            {
                string query = PrepareSql(pSQL_GUpdate.Replace("$id", SqlId(oldGroup.Id)), newGroup);
                ExecuteCommand(query);   

                // Name, Allowsubscription and the four keyword and message fields are copied to
                // the contained group. Its Id and Useraccount keep their old values.
                ozContactGroup group = FindGroup(oldGroup);
                group.Name = newGroup.Name;
                group.Allowsubscription = newGroup.Allowsubscription;
                group.Subscribekeyword = newGroup.Subscribekeyword;
                group.Greetingmessage = newGroup.Greetingmessage;
                group.Unsubscribekeyword = newGroup.Unsubscribekeyword;
                group.Byemessage = newGroup.Byemessage;
            }

            catch (Exception ex)
            {
                LogWriter.Log(LogHeader, "Error: updateGroup. " + ex.Message);
                return ContactResult.FAILURE;
            }

            LogWriter.Log(LogHeader, "Group has been modified: " + oldGroup.Name);
            return ContactResult.SUCCESS;
        }

        /// <summary>
        /// Load contact into group (internally used)
        /// </summary>
        private ContactResult LoadToGroup(ozContactGroup group, ozContact contact)
        {
            // Not allowed
            if (group == null || contact == null) return ContactResult.FAILURE;
            // Both objects must already be in the lists. Load and Update add contacts and groups
            // before memberships for this reason, and memberships whose ids are unknown are
            // dropped.
            if (!Contacts.Contains(contact) || !Groups.Contains(group)) return ContactResult.FAILURE;

            // Add?
            try
            {
                // Only the in-memory list changes here, with no SQL. A duplicate returns FAILURE,
                // so reloading the same membership rows never adds a contact twice.
                ozContactGroup containedGroup = FindGroup(group);
                if (containedGroup.Contacts.Contains(contact)) return ContactResult.FAILURE;
                containedGroup.Contacts.Add(contact);
            }
            catch (Exception ex)
            {
                LogWriter.Log(LogHeader, "Error: addToGroup. " + ex.Message);
                return ContactResult.FAILURE;
            }
            return ContactResult.SUCCESS;
        }

        /// <summary>
        /// Add a contact to a group
        /// </summary>
        public override ContactResult AddToGroup(ozContactGroup group, ozContact contact)
        {
            try
            {

                // The result of CreateContact is ignored. If it fails, the membership insert below
                // is still attempted with whatever Id the contact now has.
                if (!Contacts.Contains(contact)) CreateContact(contact);

                ozContactGroup containedGroup = FindGroup(group);
                // When the contact is already a member, no SQL runs and the method still logs and
                // returns SUCCESS.
                if (!containedGroup.Contacts.Contains(contact))
                {
                    string sqlCommand = PrepareSql(pSQL_MAdd, group, contact);
                    ExecuteCommand(sqlCommand);
                    containedGroup.Contacts.Add(contact);
                }
            }

            catch (Exception ex)
            {
                LogWriter.Log(LogHeader, "Error: addToGroup. " + ex.Message);
                return ContactResult.FAILURE;
            }
            
            LogWriter.Log(LogHeader, contact.Name + " has ben added to " + group.Name);
            return ContactResult.SUCCESS;
        }

        /// <summary>
        /// Remove a contact from a group
        /// </summary>
        public override ContactResult RemoveFromGroup(ozContactGroup group, ozContact contact)
        {
            try
            {
                // Uses the group instance as passed instead of looking it up with FindGroup, so
                // its own Contacts list is the one that changes.
                string sqlCommand = PrepareSql(pSQL_MRemove, group, contact);
                ExecuteCommand(sqlCommand);
                group.Contacts.Remove(contact);
            }

            catch (Exception ex)
            {
                LogWriter.Log(LogHeader, "Error: removeFromGroup. " + ex.Message);
                return ContactResult.FAILURE;
            }

            LogWriter.Log(LogHeader, contact.Name + " has ben removed from " + group.Name);
            return ContactResult.SUCCESS;
        }

        /// <summary>
        /// Update contacts and groups, ptimized to reuse existing objects when possible. This should
        /// not be called while state is CONNECTING, since database connection may not be established
        /// </summary>
        private void Update()
        {
            // Return if db is not connected
            try
            {
                // If db is still null, the NullReferenceException is caught by the outer catch
                // below and the tick ends silently. A failed load query also ends the whole Update
                // there.
                if (!db.connected) return;

                // Update contacts
                ArrayList result = ExecuteCommand(pSQL_CLoad);

                // Each row has its own try, so one bad row, such as an unparsable createTime, is
                // skipped and the rows after it are still merged.
                foreach (string[] resultRow in result)
                {
                    try
                    {
                        ozContact tempContact = new ozContact(resultRow[0], resultRow[1], resultRow[2], resultRow[3],
                                                              resultRow[4], resultRow[5], resultRow[6], resultRow[7],
                                                              resultRow[8], DateTime.Parse(resultRow[9]));

                        // Known contacts are updated in place and new ones are added. A contact
                        // that has disappeared from the table stays in Contacts.
                        if (Contacts.Contains(tempContact))
                        {
                            // Looked up by id so the existing instance, which groups may
                            // reference, is changed rather than replaced.
                            ozContact contact = Find(tempContact.Id);
                            contact.Name = tempContact.Name;
                            contact.Mobile = tempContact.Mobile;
                            contact.Telephone = tempContact.Telephone;
                            contact.Fax = tempContact.Fax;
                            contact.Email = tempContact.Email;
                            contact.Im = tempContact.Im;
                            contact.Other = tempContact.Other;
                            contact.Comment = tempContact.Comment;
                        } else
                        {
                            Contacts.Add(tempContact);
                        }
                    }
                    catch (Exception)
                    {
                        // Skip, maybe create new
                    }
                }
                
                // Update groups
                result = ExecuteCommand(pSQL_GLoad);

                foreach (string[] resultRow in result)
                {
                    try
                    {
                        bool allowSubscription = StrToBool(resultRow[7].Trim());

                        ozContactGroup tempGroup = new ozContactGroup(resultRow[0], resultRow[1], resultRow[2],
                                                                      resultRow[3], resultRow[4], resultRow[5],
                                                                      resultRow[6], allowSubscription);
                        // Same merge for groups. A group that Contains reports but FindGroup
                        // cannot return is skipped.
                        if (Groups.Contains(tempGroup))
                        {
                            ozContactGroup group = FindGroup(tempGroup.Id);
                            if (group == null) continue;
                            group.Name = tempGroup.Name;
                            group.Allowsubscription = tempGroup.Allowsubscription;
                            group.Subscribekeyword = tempGroup.Subscribekeyword;
                            group.Greetingmessage = tempGroup.Greetingmessage;
                            group.Unsubscribekeyword = tempGroup.Unsubscribekeyword;
                            group.Byemessage = tempGroup.Byemessage;
                        } else
                        {
                            Groups.Add(tempGroup);
                        }
                    }
                    catch (Exception)
                    {
                        // Skip, maybe create new
                    }
                }

                // Update membership
                result = ExecuteCommand(pSQL_MLoad);

                // LoadToGroup rejects duplicates, so re-reading the same rows on every tick
                // changes nothing. Memberships deleted from the table are not removed from the
                // lists.
                foreach (string[] resultRow in result)
                {
                    try
                    {
                        LoadToGroup(FindGroup(resultRow[0]), Find(resultRow[1]));
                    }
                    catch (Exception)
                    {
                        // Skip, maybe create new
                    }
                }
            }
            catch (Exception)
            {
                // Skip
            }
        }

        /// <summary>
        /// Load contacts and groups from a database
        /// </summary>
        private void Load()
        {
            // Replaces the lists completely from the three load queries. It does nothing if the
            // connection is not open.
            try
            {
                // Groups are cleared before Contacts, so the lists are never left with groups that
                // point to contacts which have already been removed.
                if (db.connected)
                {
                    // Clear first
                    Groups.Clear();
                    Contacts.Clear();

                    // One try covers all three loops. The first bad row stops everything after it:
                    // an unparsable createTime in the third contact row leaves two contacts, no
                    // groups and no memberships.
                    try
                    {   // Load all contacts
                        ArrayList result = ExecuteCommand(pSQL_CLoad);

                        foreach (string[] resultRow in result)
                        {
                            ozContact contact = new ozContact(resultRow[0], resultRow[1], resultRow[2], resultRow[3],
                                                              resultRow[4], resultRow[5], resultRow[6], resultRow[7],
                                                              resultRow[8], DateTime.Parse(resultRow[9]));
                            Contacts.Add(contact);
                        }

                        // Load all groups

                        result = ExecuteCommand(pSQL_GLoad);

                        foreach (string[] resultRow in result)
                        {
                            // Trimmed before parsing, so padded values such as "1 " from
                            // fixed-width columns are still read.
                            bool allowSubscription = StrToBool(resultRow[7].Trim());

                            ozContactGroup group = new ozContactGroup(resultRow[0], resultRow[1], resultRow[2],
                                                                      resultRow[3], resultRow[4], resultRow[5],
                                                                      resultRow[6], allowSubscription);
                            Groups.Add(group);
                        }

                        // Load memebership
                        result = ExecuteCommand(pSQL_MLoad);

                        foreach (string[] resultRow in result)
                        {
                            // Contacts and groups are already loaded, so LoadToGroup can find both
                            // ids. Unknown ids give FAILURE, which is ignored.
                            LoadToGroup(FindGroup(resultRow[0]), Find(resultRow[1]));
                        }
                    }
                    catch (Exception)
                    {
                        // Skip
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(LogHeader, "Error: load. " + ex.Message);
            }
        }

        /// <summary>
        /// Returns false for anything it cannot read. For example, "True" or "false" are parsed as
        /// booleans; "1" gives true, "0" gives false and "-3" gives true as integers; "yes" gives
        /// false.
        /// </summary>
        private static bool StrToBool(string boolString)
        {
            bool isBool = false;

            try
            {
                int x;

                if (!Boolean.TryParse(boolString, out isBool))
                {
                    if (Int32.TryParse(boolString, out x))
                    {
                        // Convert.ToBoolean maps any nonzero integer to true.
                        isBool = Convert.ToBoolean(x);
                    }
                }
            }
            catch (Exception)
            {
                
            }

            return isBool;
        }

        /// <summary>
        /// Escape a value for use inside an SQL string literal
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles single quotes for use inside a quoted literal, so O'Brien becomes O''Brien.
            // A null result, passed to string.Replace as the new value, removes the placeholder,
            // so '$name' becomes ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Check an id value for use in an SQL query, where it may stand without quotes
        /// </summary>
        private static string SqlId(string value)
        {
            // A null or empty id is passed through, and the placeholder is then removed or left
            // empty in the query.
            if (string.IsNullOrEmpty(value)) return value;
            // Accepts groups of letters, digits, underscores and dots joined by single hyphens, so
            // "12" and a Guid pass, while "a--b", "-a" and "1 2" throw. \z rejects a trailing
            // newline, which $ would allow.
            if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"^[A-Za-z0-9_.]+(-[A-Za-z0-9_.]+)*\z"))
                throw new ArgumentException("Invalid id for SQL query.");
            return value;
        }

        /// <summary>
        /// Replace fields in SQL query
        /// </summary>
        private string PrepareSql(string sql, ozItem item)
        {
            string query = sql;
            // Try to remove all kind of control characters
            try
            {
                // Applies only to the template, before any value is inserted. Newlines and tabs in
                // a configured multi-line template become single spaces, and values keep their own
                // characters.
                query = System.Text.RegularExpressions.Regex.Replace(query, "[\x00-\x1f]", " ");
                query = System.Text.RegularExpressions.Regex.Replace(query, @"\s+", " ");
            }
            catch
            {}
            try
            {
                // item is handled as either a contact or a group. Any other ozItem comes back as
                // the cleaned template with no placeholders filled.
                ozContact contact = item as ozContact;
                if (contact != null)
                {
                    // The whole chain is a single expression. If any step throws, query keeps the
                    // cleaned template and none of the placeholders are filled.
                    query = query.Replace("$id", SqlId(contact.Id)).
                                        Replace("$contactId", SqlId(contact.Id)).
                                        Replace("$name", EscapeSql(contact.Name)).
                                        Replace("$mobile", EscapeSql(contact.MobileStr)).
                                        Replace("$telephone", EscapeSql(contact.TelephoneStr)).
                                        Replace("$fax", EscapeSql(contact.FaxStr)).
                                        Replace("$email", EscapeSql(contact.EmailStr)).
                                        Replace("$im", EscapeSql(contact.ImStr)).
                                        Replace("$other", EscapeSql(contact.OtherStr)).
                                        Replace("$comment", EscapeSql(contact.Comment)).
                                        Replace("$createTime", contact.CreateTime.ToString(pDateFormatString));
                }

                ozContactGroup group = item as ozContactGroup;
                if (group != null)
                {
                    query = query.Replace("$id", SqlId(group.Id)).
                                        Replace("$groupId", SqlId(group.Id)).
                                        Replace("$name", EscapeSql(group.Name)).
                                        Replace("$useraccount", EscapeSql(group.Useraccount)).
                                        Replace("$subscribekeyword", EscapeSql(group.Subscribekeyword)).
                                        Replace("$greetingmessage", EscapeSql(group.Greetingmessage)).
                                        Replace("$unsubscribekeyword", EscapeSql(group.Unsubscribekeyword)).
                                        Replace("$byemessage", EscapeSql(group.Byemessage)).
                                        Replace("$allowsubscription", group.Allowsubscription.ToString());
                }
            }
            catch (ArgumentException)
            {
                // The ArgumentException from SqlId is passed on, so the calling method reports
                // FAILURE before any SQL runs. Other errors are only logged, and the query is
                // returned as far as it got.
                throw;
            }
            catch (Exception ex)
            {
                LogWriter.Log(LogHeader, "Error: prepareSql. " + ex.Message);
            }
            return query;
        }

        /// <summary>
        /// Replace fields for membership query
        /// </summary>
        private static string PrepareSql(string sql, ozContactGroup group, ozContact contact)
        {
            // Fills only the two membership placeholders, with ids checked by SqlId. A null group
            // or contact throws NullReferenceException, which the calling method catches.
            string query = sql;
            query = query.Replace("$contactId", SqlId(contact.Id)).
                                    Replace("$groupId", SqlId(group.Id));
            return query;
        }

        /// <summary>
        /// Execute command in Database with sqlCommand param. Every communication goes this way.
        /// </summary>
        /// <param name="sqlCommand"></param>
        private ArrayList ExecuteCommand(string sqlCommand)
        {
            ArrayList result = new ArrayList();
            ArrayList temp;
            string errMessage;
            // On failure this logs, reconnects and throws, so callers report the failure instead
            // of taking it for no rows.
            if (!db.mExec(sqlCommand, out temp, out errMessage))
            {
                LogWriter.Log(LogHeader, "ERROR: Cannot execute SQL query "
                                         + sqlCommand + ". " + errMessage);
                db.reconnect();
                throw new Exception("Cannot execute SQL query. " + errMessage);
            }

            // SELECT statements, and statements that returned rows, are logged with their row
            // count. Plain changes are logged without a count.
            if (sqlCommand.ToUpper().StartsWith("SELECT") || temp.Count > 0)
            {
                LogWriter.Log(LogHeader, "INFO: SQL query: " + sqlCommand + 
                                         ". " + temp.Count + " row(s) in result set.");
            }
            else
            {
                LogWriter.Log(LogHeader, "INFO: SQL query: " + sqlCommand + ".");
            }

            // Each row comes back as a string[], and callers index its cells by column position.
            return temp;
        }
    }
}
