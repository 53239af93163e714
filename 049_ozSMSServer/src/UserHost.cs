/*
 * Keeps one user's message folders, settings, logger and optional plugin. Each folder is its own
 * record store on disk. Server events such as received, sent, not sent and delivery reports first
 * move or store the message, then tell remote clients. Only then do they reach the plugin, and
 * only while the user is started. The plugin calls back through IApplication to send messages,
 * log, register menu items and save or load forms. Every folder operation takes a lock on the
 * folders dictionary, so the nested calls (Move, Delete and Empty calling Find, Store and List)
 * run as one unit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CyneTra;
using CyvaRix;
using CyvaRix.Config.User;
using ozApplicationAPI;
using ozDatabase;

namespace ozSMSServer
{
    /// <summary>
    /// One user: its folders (an ozDataStore record directory each under Users/NAME/), its settings, its
    /// logger and, unless it is a Standard user, its application plugin, to which it is the IApplication.
    /// </summary>
    public partial class UserHost : IApplication
    {
        public readonly SmsServer Server;
        public readonly string Name;
        public readonly UserTypes Type;
        public readonly OzApplicationEventsImpl Plugin;
        /// <summary>
        /// Not readonly because other code may swap it. Configure writes into this same table, and
        /// the CanLog properties read it on every call, so a change takes effect at once.
        /// </summary>
        public ozHashtable Settings;
        public readonly OzLogger Logger;
        /// <summary>
        /// Set by Start and cleared by Stop. While false, the server events still store the message
        /// but skip the plugin.
        /// </summary>
        public bool Started;
        /// <summary>
        /// Menu item names the plugin registered, without duplicates.
        /// </summary>
        public readonly List<string> MenuItems = new List<string>();
        public readonly List<Form> CachedForms = new List<Form>();
        private readonly string configDir;
        /// <summary>
        /// One store per Folder value, filled in the constructor. The stores use a getNext cursor,
        /// so all access goes through lock(folders).
        /// </summary>
        private readonly Dictionary<Folder, ozDataStore> folders = new Dictionary<Folder, ozDataStore>();

        public UserHost(SmsServer server, string name, UserTypes type, OzApplicationEventsImpl plugin, ozHashtable settings)
        {
            Server = server;
            Name = name;
            Type = type;
            Plugin = plugin;
            Settings = settings;
            // With ConfigDir "cfg" and name "shop" this is cfg/Users/shop, and the Inbox store
            // then lives at cfg/Users/shop/Inbox/.
            configDir = Path.Combine(Path.Combine(server.ConfigDir, "Users"), name);
            Directory.CreateDirectory(configDir);
            Logger = server.NewLogger("user_" + name);
            foreach (Folder folder in Enum.GetValues(typeof(Folder)))
            {
                // The trailing separator marks the path as a directory for the record file store.
                folders[folder] = new ozDataStoreRecordFile(Path.Combine(configDir, folder.ToString()) + Path.DirectorySeparatorChar, Logger);
            }
            // DoInit hands the plugin this host before OnConfigure passes the settings. The plugin
            // is not enabled until Start.
            if (Plugin != null)
            {
                Plugin.DoInit(this);
                Plugin.OnConfigure(Settings);
            }
        }

        /// <summary>
        /// Writes the config into the existing Settings table and reconfigures the plugin. Started
        /// is left as it was.
        /// </summary>
        public void Configure(ConfigUser config)
        {
            ConfigMapper.ToSettings(config, Settings);
            if (Plugin != null)
            {
                Plugin.OnConfigure(Settings);
            }
        }

        /// <summary>
        /// OnEnable fires only on the change from stopped to started, so a repeated Start does
        /// nothing more. A user without a plugin still becomes Started.
        /// </summary>
        public void Start()
        {
            if (!Started && Plugin != null)
            {
                Plugin.OnEnable();
            }
            Started = true;
        }

        /// <summary>
        /// OnDisable fires only when the user was started, mirroring Start.
        /// </summary>
        public void Stop()
        {
            if (Started && Plugin != null)
            {
                Plugin.OnDisable();
            }
            Started = false;
        }

        /// <summary>
        /// Stop runs first, so a running plugin gets OnDisable before OnShutdown. The logger is
        /// stopped last, after both plugin calls.
        /// </summary>
        public void Shutdown()
        {
            Stop();
            if (Plugin != null)
            {
                Plugin.OnShutdown();
            }
            Logger.StopAndWait();
        }

        #region folders
        /// <summary>
        /// A failed insert is only logged, not thrown. The caller cannot tell, and the message is
        /// then in no folder.
        /// </summary>
        public void Store(Folder folder, Message message)
        {
            lock (folders)
            {
                string id, error;
                if (!folders[folder].insert(message.ToRecord(), out id, out error))
                {
                    Logger.Log("Cannot store message " + message.MessageId + " in " + folder + ": " + error);
                }
            }
        }

        /// <summary>
        /// Reads the whole folder from the first record through the cursor into a new list. If
        /// moveToFirst fails, the result is an empty list, not an error.
        /// </summary>
        public List<Message> List(Folder folder)
        {
            List<Message> list = new List<Message>();
            lock (folders)
            {
                ozRecord rec;
                string id, error;
                ozDataStore store = folders[folder];
                if (store.moveToFirst(out error))
                {
                    while (store.getNext(out rec, out id, out error))
                    {
                        list.Add(Message.FromRecord(rec));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Finds a message by its id in any folder; the folder it is in comes back in 'folder'.
        /// </summary>
        public Message Find(string messageId, out Folder folder, out string recordId)
        {
            // Folders are searched in the dictionary's enumeration order, and the first record
            // whose MessageId matches wins. Records without a MessageId field are skipped.
            lock (folders)
            {
                foreach (KeyValuePair<Folder, ozDataStore> entry in folders)
                {
                    ozRecord rec;
                    string error;
                    if (entry.Value.moveToFirst(out error))
                    {
                        while (entry.Value.getNext(out rec, out recordId, out error))
                        {
                            if (rec.items.ContainsKey("MessageId") && rec["MessageId"] == messageId)
                            {
                                folder = entry.Key;
                                return Message.FromRecord(rec);
                            }
                        }
                    }
                }
            }
            // On a miss the folder reads Inbox, so callers must test the returned message for
            // null, not the folder.
            folder = Folder.Inbox;
            recordId = null;
            return null;
        }

        public bool Delete(string messageId)
        {
            lock (folders)
            {
                Folder folder;
                string recordId;
                // The && stops the delete when Find returns null. recordId comes from Find and
                // names the record within the folder it reported. The nested lock is the same
                // monitor, so re-entering it is allowed.
                return Find(messageId, out folder, out recordId) != null && folders[folder].delete(recordId);
            }
        }

        /// <summary>
        /// Takes the message out of the folder it is in and stores the given state of it in 'to'.
        /// </summary>
        public void Move(Message message, Folder to)
        {
            // Delete and Store run under one lock, so no other folder call sees the message in
            // both folders or in neither. If no folder holds the id, the message is still stored
            // in 'to'.
            lock (folders)
            {
                Delete(message.MessageId);
                Store(to, message);
            }
        }

        public void Empty(Folder folder)
        {
            lock (folders)
            {
                // List returns a copy, so deleting while looping over it does not disturb the
                // cursor.
                foreach (Message message in List(folder))
                {
                    Delete(message.MessageId);
                }
            }
        }
        #endregion

        #region events from the server
        public void Received(Message message)
        {
            // Storing and the remote notice happen even with no plugin or a stopped user.
            Store(Folder.Inbox, message);
            RaiseRemote(c => c.Received(message));
            if (CanLogMsgs)
            {
                Logger.Log("Received from " + message.Originator + ": " + message.MessageData);
            }
            if (Plugin == null || !Started)
            {
                return;
            }
            OzApplicationSMS sms = message.ToApplication();
            Plugin.OnMessageReceived(sms);
            OzApplicationSMS response;
            // A response is sent only when the plugin returns true and also sets a non-null
            // response. It goes out through SendMessage like any plugin message.
            if (Plugin.OnMessageReceviedSendResponse(sms, out response) && response != null)
            {
                SendMessage(response);
            }
        }

        public void Sent(Message message)
        {
            // The delivered state replaces the stored copy, wherever it was, with the message now
            // in Sent.
            Move(message, Folder.Sent);
            RaiseRemote(c => c.DeliveredToNetwork(message));
            if (Plugin != null && Started)
            {
                Plugin.OnMessageDeliveredToNetwork(message.ToApplication());
            }
        }

        public void NotSent(Message message)
        {
            Move(message, Folder.Notsent);
            RaiseRemote(c => c.DeliveryFailed(message));
            if (Plugin != null && Started)
            {
                Plugin.OnMessageDeliveryFailed(message.ToApplication());
            }
        }

        public void DeliveryReport(Message message, bool delivered)
        {
            // A failed report takes the message out of Sent into Notsent. A positive one stores it
            // in Sent again with its new state.
            Move(message, delivered ? Folder.Sent : Folder.Notsent);
            RaiseRemote(c => { if (delivered) c.DeliveredToHandset(message); else c.DeliveryFailed(message); });
            if (Plugin != null && Started)
            {
                if (delivered)
                {
                    Plugin.OnMessageDeliveredToHandset(message.ToApplication());
                }
                else
                {
                    Plugin.OnMessageDeliveryFailed(message.ToApplication());
                }
            }
        }
        #endregion

        #region IApplication
        /// <summary>
        /// mainMenu and quickMenu are not kept. Registering the same name twice keeps one entry.
        /// </summary>
        public void RegisterMenuItem(string menuItemName, bool mainMenu, bool quickMenu)
        {
            if (!MenuItems.Contains(menuItemName))
            {
                MenuItems.Add(menuItemName);
            }
        }

        public void UnRegisterMenuItem(string menuItemName)
        {
            MenuItems.Remove(menuItemName);
        }

        /// <summary>
        /// Returns the id the delivery events carry as CallbackId.
        /// </summary>
        public string SendMessage(OzApplicationSMS sms)
        {
            return Server.Submit(this, Message.FromApplication(sms));
        }

        /// <summary>
        /// Read from Settings on each call, so a Configure switches message logging without a
        /// restart.
        /// </summary>
        public bool CanLogMsgs { get { return ConfigMapper.OnOff(Settings, "LogMessages"); } }

        public bool CanLogComm { get { return ConfigMapper.OnOff(Settings, "LogCommunication"); } }

        public string GetConfigDir()
        {
            return configDir;
        }

        public string GetInstanceName()
        {
            return Name;
        }

        public void Log(string logEntry)
        {
            Logger.Log(logEntry);
        }

        public DateTime GetStartDate()
        {
            // The service window is fixed: it starts at DateTime.MinValue, ends at
            // DateTime.MaxValue, never expires and is never pending.
            return DateTime.MinValue;
        }

        public DateTime GetStopDate()
        {
            return DateTime.MaxValue;
        }

        public bool ServiceExpired()
        {
            return false;
        }

        public bool ServiceNotStarted()
        {
            return false;
        }

        public bool ServiceRunning()
        {
            return Started;
        }

        public void CacheForm(Form form1)
        {
            // Forms are added on each call, and nothing here removes them.
            CachedForms.Add(form1);
        }

        /// <summary>
        /// Fills the named controls of the form from the file (text, or "on"/"off" for check boxes).
        /// </summary>
        public bool LoadForm(Form form1, string fileName)
        {
            return LoadFormFile(form1, fileName);
        }

        public static bool LoadFormFile(Form form1, string fileName)
        {
            ozHashtable settings = new ozHashtable();
            string error;
            // A missing file or a failed load returns false and leaves the form's controls as they
            // were.
            if (!File.Exists(fileName) || !settings.Load(fileName, out error))
            {
                return false;
            }
            SetControls(form1, settings);
            return true;
        }

        /// <summary>
        /// Sets the named controls the settings hold: text, or "on"/"off" for check boxes.
        /// </summary>
        public static void SetControls(Control form1, ozHashtable settings)
        {
            foreach (Control control in Controls(form1))
            {
                // Controls with no stored value keep what they show.
                if (settings[control.Name] == null)
                {
                    continue;
                }
                if (control is CheckBox)
                {
                    ((CheckBox)control).Checked = ConfigMapper.OnOff(settings, control.Name);
                }
                else
                {
                    control.Text = settings.GetString(control.Name);
                }
            }
        }

        public bool SaveForm(Form form1, string fileName)
        {
            return SaveFormFile(form1, fileName);
        }

        public static bool SaveFormFile(Form form1, string fileName)
        {
            Hashtable settings = new Hashtable();
            foreach (Control control in Controls(form1))
            {
                // Only text boxes, combo boxes and check boxes are saved. SaveSettings upper-cases
                // the keys, so a field "name" is stored as "NAME".
                if (control is TextBoxBase || control is ComboBox)
                {
                    settings[control.Name] = control.Text;
                }
                else if (control is CheckBox)
                {
                    settings[control.Name] = ((CheckBox)control).Checked ? "on" : "off";
                }
            }
            return SaveSettings(fileName, settings);
        }

        /// <summary>
        /// The plugins read the loaded settings by upper-cased field names.
        /// </summary>
        public bool LoadForm(string formName, string fileName, out Hashtable settings)
        {
            settings = new Hashtable();
            ozHashtable stored = new ozHashtable();
            string error;
            if (!File.Exists(fileName) || !stored.Load(fileName, out error))
            {
                return false;
            }
            foreach (DictionaryEntry entry in stored)
            {
                settings[entry.Key.ToString().ToUpperInvariant()] = entry.Value;
            }
            return true;
        }

        public bool SaveForm(string formName, string fileName, Hashtable settings)
        {
            return SaveSettings(fileName, settings);
        }

        private static bool SaveSettings(string fileName, Hashtable settings)
        {
            ozHashtable stored = new ozHashtable();
            foreach (DictionaryEntry entry in settings)
            {
                // Null values are saved as empty strings, and other values are saved through
                // ToString.
                stored[entry.Key.ToString().ToUpperInvariant()] = entry.Value == null ? "" : entry.Value.ToString();
            }
            string error;
            return stored.Save(fileName, out error);
        }

        public bool ParseMessagesAndSend(string text)
        {
            OzApplicationSMS[] messages;
            // When nothing parses, nothing is sent and false comes back. Otherwise every parsed
            // message is submitted.
            if (!ParseMessages(text, out messages))
            {
                return false;
            }
            foreach (OzApplicationSMS sms in messages)
            {
                SendMessage(sms);
            }
            return true;
        }

        /// <summary>
        /// Reads messages written as "{type}{originator}{operator}{recipient}{text}", one after the other.
        /// </summary>
        public bool ParseMessages(string text, out OzApplicationSMS[] messages)
        {
            List<OzApplicationSMS> list = new List<OzApplicationSMS>();
            // Text "{T}{S}{O}{R}{hello}" gives MessageType "T", Sender "S", OperatorNames "O",
            // Receiver "R" and MessageData "hello". A field cannot contain '}', text between
            // groups is skipped, and an incomplete trailing group is ignored. Null text parses as
            // empty.
            foreach (Match m in Regex.Matches(text ?? "", @"\{([^}]*)\}\{([^}]*)\}\{([^}]*)\}\{([^}]*)\}\{([^}]*)\}"))
            {
                list.Add(new OzApplicationSMS
                {
                    MessageType = m.Groups[1].Value, Sender = m.Groups[2].Value, OperatorNames = m.Groups[3].Value,
                    Receiver = m.Groups[4].Value, MessageData = m.Groups[5].Value
                });
            }
            messages = list.ToArray();
            return list.Count > 0;
        }

        /// <summary>
        /// Walks the tree depth first, each control before its children. Unnamed controls are not
        /// returned, but their children are still searched.
        /// </summary>
        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control.Name.Length > 0)
                {
                    yield return control;
                }
                foreach (Control child in Controls(control))
                {
                    yield return child;
                }
            }
        }
        #endregion
    }
}
