/*
 * A plugin that moves SMS traffic through an FTP server. On a timer it lists the outbox directory,
 * downloads each file, sends its contents as SMS messages in the configured layout, and then moves
 * or rewrites the file into the sent directory. Incoming messages are written as files into the
 * inbox. Delivery and failure reports for Simple and Verbose files move them straight from sent to
 * delivered or failed. For List and CSV, reports are queued and reconciled on the next tick by
 * rewriting the sent files line by line. All FTP work uses URIs built from the shared address,
 * port and credential fields. Settings are loaded at OnInit, replaced on form post, and each
 * change reschedules the timer.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Collections;
using System.Timers;
using System.Globalization;
using ozApplicationAPI;
using System.Collections.Generic;

namespace draneTec
{
    /// <summary>
    /// Handles server callbacks through the OzApplicationEventsImpl overrides. Fields are shared
    /// between those callbacks and the timer's Elapsed handler, which System.Timers.Timer raises on
    /// a thread-pool thread, so the two report queues are locked.
    /// </summary>
    public class Main : OzApplicationEventsImpl
    {
        /// <summary>
        /// Names the form when loading and saving the config file, and is added as "formName" to
        /// the hashtable handed back to the settings page.
        /// </summary>
        private const string ConfigFormName = "draneTec.ConfigForm";

        private string configDir = "";
        private string configFileName = "";

        /// <summary>
        /// One timer instance reused across reschedules. TimerTick compares its sender against this
        /// instance to recognise genuine ticks.
        /// </summary>
        private readonly System.Timers.Timer timer = new System.Timers.Timer();

        /// <summary>
        /// Matched by exact, case-sensitive string in every switch: "Simple", "Verbose", "List",
        /// "CSV" or "XML".
        /// </summary>
        private string fileFormat = "Simple";
        private string encoding = "Default";
        /// <summary>
        /// Polling interval in seconds. Zero or less makes ScheduleFtpReader skip starting the
        /// timer.
        /// </summary>
        private int period = 30;
        /// <summary>
        /// Directory paths on the FTP server. A leading slash does no harm, because the URI
        /// builders collapse "//" into "/".
        /// </summary>
        private string inbox = "/inbox";
        private string outbox = "/outbox";
        private string sent = "/sent";
        private string failed = "/failed";
        private string delivered = "/delivered";

        private string ftpAddress = "127.0.0.1";
        /// <summary>
        /// Kept as a string because it is only concatenated into FTP URIs.
        /// </summary>
        private string ftpPort = "21";
        private string ftpUsername = "";
        private string ftpPassword = "";

        /// <summary>
        /// Applied as a WebProxy only by requests that set Proxy: Upload, Delete, Download and
        /// GetFileList.
        /// </summary>
        private bool proxyUse = false;
        private string proxyAddress = "";
        private int proxyPort = 8080;
        private bool proxyAuthentication = false;
        private string proxyUsername = "";
        private string proxyPassword = "";
        /// <summary>
        /// When on, List and CSV lines are appended to one shared file. When off, each message gets
        /// its own file named by a callback or message id and written with a plain upload.
        /// </summary>
        private bool ftpCanAppend = false;

        /// <summary>
        /// Reports for List and CSV messages, filled by the delivery callbacks and drained by
        /// ProcessDelivered and ProcessFailed. Each access locks the list itself.
        /// </summary>
        private readonly LinkedList<OzApplicationSMS> failedQueue = new LinkedList<OzApplicationSMS>();
        private readonly LinkedList<OzApplicationSMS> deliveredQueue = new LinkedList<OzApplicationSMS>();

        /// <summary>
        /// Culture list separator, for example "," for en-US or ";" for many European cultures,
        /// used between CSV fields. Captured once at construction, whereas the parsers read
        /// CurrentCulture again each time.
        /// </summary>
        private readonly string listsep = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        /// <summary>
        /// Recomputed on every access from the configured name. For example, "UTF8" gives
        /// Encoding.UTF8 and "utf16" gives Encoding.Unicode (UTF-16 little endian). Other names
        /// such as "iso-8859-1" go to Encoding.GetEncoding.
        /// </summary>
        private Encoding FileEncoding
        {
            get
            {
                // Aliases are compared case-insensitively, so "Default", "DEFAULT" and "default"
                // all match.
                if (encoding.ToLowerInvariant() == "default")
                    return Encoding.Default;
                if (encoding.ToLowerInvariant() == "utf7")
                    return Encoding.UTF7;
                if (encoding.ToLowerInvariant() == "utf8")
                    return Encoding.UTF8;
                if (encoding.ToLowerInvariant() == "utf32")
                    return Encoding.UTF32;
                if (encoding.ToLowerInvariant() == "utf16")
                    return Encoding.Unicode;
                if (encoding.ToLowerInvariant() == "ascii")
                    return Encoding.ASCII;
                // GetEncoding throws for a name it does not know. The catch logs the error and
                // falls back to the system default encoding.
                try
                {
                    var en = Encoding.GetEncoding(encoding);
                    return en;
                }
                catch (Exception err)
                {
                    Log(String.Format("Exception @ fileEncoding: {0} Using 'Default'", err.Message));
                    return Encoding.Default;
                }
            }
        }

        /// <summary>
        /// Form data arrives with upper-cased keys, so each lookup upper-cases the control name. A
        /// missing key becomes "" through GetString. A missing directory therefore resolves to the
        /// FTP root: "host:21/" + "" + "/f" collapses to "host:21/f".
        /// </summary>
        private void SetConfigData(Hashtable configData)
        {
            fileFormat = GetString(configData["cbFileFormat".ToUpper()]);
            encoding = GetString(configData["cbEncoding".ToUpper()]);
            // Text that does not parse, for example "abc", falls back to 30 seconds.
            period = String2Int(GetString(configData["tbPeriod".ToUpper()]), 30);
            inbox = GetString(configData["tbInbox".ToUpper()]);
            outbox = GetString(configData["tbOutbox".ToUpper()]);
            sent = GetString(configData["tbSent".ToUpper()]);
            failed = GetString(configData["tbFailed".ToUpper()]);
            delivered = GetString(configData["tbDelivered".ToUpper()]);
            ftpAddress = GetString(configData["tbFtpAddress".ToUpper()]);
            ftpPort = GetString(configData["tbFtpPort".ToUpper()]);
            ftpUsername = GetString(configData["tbFtpUsername".ToUpper()]);
            ftpPassword = GetString(configData["tbFtpPassword".ToUpper()]);
            // Only the exact string "on" counts as true. A missing or other value turns the option
            // off.
            proxyUse = String2Bool(GetString(configData["cbProxyUse".ToUpper()]));
            proxyAddress = GetString(configData["tbProxyAddress".ToUpper()]);
            // Falls back to 21 when the posted value does not parse.
            proxyPort = String2Int(GetString(configData["tbProxyPort".ToUpper()]), 21);
            proxyAuthentication = String2Bool(GetString(configData["cbProxyAuthentication".ToUpper()]));
            proxyUsername = GetString(configData["tbProxyUsername".ToUpper()]);
            proxyPassword = GetString(configData["tbProxyPassword".ToUpper()]);
            ftpCanAppend = String2Bool(GetString(configData["cbFtpCanAppend".ToUpper()]));
        }

        /// <summary>
        /// Mirror of SetConfigData using mixed-case control names, for filling the settings form.
        /// Booleans become "on" or "off" so that String2Bool can read them back.
        /// </summary>
        private Hashtable GetConfigData()
        {
            var configData = new Hashtable
                                 {
                                     {"cbFileFormat", fileFormat},
                                     {"cbEncoding", encoding},
                                     {"tbPeriod", period.ToString()},
                                     {"tbInbox", inbox},
                                     {"tbOutbox", outbox},
                                     {"tbSent", sent},
                                     {"tbFailed", failed},
                                     {"tbDelivered", delivered},
                                     {"tbFtpAddress", ftpAddress},
                                     {"tbFtpPort", ftpPort},
                                     {"tbFtpUsername", ftpUsername},
                                     {"tbFtpPassword", ftpPassword},
                                     {"cbProxyUse", Bool2String(proxyUse)},
                                     {"tbProxyAddress", proxyAddress},
                                     {"tbProxyPort", proxyPort.ToString()},
                                     {"cbProxyAuthentication", Bool2String(proxyAuthentication)},
                                     {"tbProxyUsername", proxyUsername},
                                     {"tbProxyPassword", proxyPassword},
                                     {"cbFtpCanAppend", Bool2String(ftpCanAppend)}
                                 };
            return configData;
        }

        /// <summary>
        /// Settings persist in "ftptosms.txt" inside the server's config directory. When the file
        /// is absent, the field defaults stay in effect.
        /// </summary>
        public override void OnInit()
        {
            configDir = SmsServer.GetConfigDir();
            configFileName = configDir + Path.DirectorySeparatorChar + "ftptosms.txt";
            var f = new FileInfo(configFileName);
            if (f.Exists)
            {
                Hashtable configData;
                SmsServer.LoadForm(ConfigFormName, configFileName, out configData);
                SetConfigData(configData);
            }
            // Scheduling last means the first, immediate poll already runs with the loaded
            // settings.
            RegisterMenuItems();
            ScheduleFtpReader();
        }

        /// <summary>
        /// Hides the General and ServicePeriod tabs of the server's config form. Every other tab,
        /// including unknown names, is shown.
        /// </summary>
        public override bool OnGetConfigFormTabVisibility(string tabName)
        {
            switch (tabName)
            {
                case "General":
                    return false;
                case "ServicePeriod":
                    return false;
                case "Logging":
                    return true;
                case "Advanced":
                    return true;
                default:
                    return true;
            }
        }

        public override OzApplicationDescription OnGetDescription()
        {
            var description = new OzApplicationDescription
                                  {
                                      ServiceName = "FTP to SMS",
                                      ServiceIcon80X56 =
                                          "ftp.gif",
                                      ServiceDescription =
                                          "The FTP to SMS user downloads files from an ftp server periodically and sends it's contents as sms messages.",
                                      ServiceDescriptionShort =
                                          "FTP to SMS user.",
                                      ServiceGroup = "Application interfaces",
                                      LicenceName = "FTP"
                                  };
            return description;
        }

        private void RegisterMenuItems()
        {
            SmsServer.RegisterMenuItem("FTP to SMS settings", true, true);
        }

        /// <summary>
        /// Only the registered settings item yields a form hashtable. Any other item name gets an
        /// empty string.
        /// </summary>
        public override object OnMenuItemClick(string menuItemName)
        {
            switch (menuItemName)
            {
                case "FTP to SMS settings":
                    {
                        return GetFormWithSettings();
                    }
            }
            return "";
        }

        /// <summary>
        /// Saves the posted data first so the file on disk matches what is applied. It then applies
        /// the data and restarts the timer, which triggers an immediate poll with the new settings.
        /// </summary>
        public override object OnFormPost(Hashtable postData, string menuItemName)
        {
            if (menuItemName == "FTP to SMS settings")
            {
                SmsServer.SaveForm(ConfigFormName, configFileName, postData);
                SetConfigData(postData);
                ScheduleFtpReader();
                return GetFormWithSettings();
            }
            return "";
        }

        /// <summary>
        /// GetConfigData builds a fresh hashtable on each call, so adding "formName" here cannot
        /// collide with an earlier key.
        /// </summary>
        public Hashtable GetFormWithSettings()
        {
            var configData = GetConfigData();
            configData.Add("formName", ConfigFormName);
            return configData;
        }

        public override void OnShutdown()
        {
            Log("Shutdown");
            // Close releases the timer. The queue flushes below still run so that pending reports
            // reach the delivered and failed directories.
            if (timer != null && timer.Enabled) timer.Close();
            if (deliveredQueue.Count > 0)
                ProcessDelivered();
            if (failedQueue.Count > 0)
                ProcessFailed();
        }

        /// <summary>
        /// Stops the timer, applies the new interval and subscribes TimerTick. It then runs one
        /// tick synchronously on the calling thread, so the first poll happens without waiting a
        /// full period. Exceptions are logged, not thrown.
        /// </summary>
        private void ScheduleFtpReader()
        {
            try
            {
                if (timer != null && timer.Enabled)
                    timer.Stop();

                if (timer != null && period > 0)
                {
                    // Seconds become milliseconds, for example 30 becomes 30000. The product is
                    // int arithmetic: a period above about 2.1 million seconds wraps to a
                    // non-positive value, the Interval setter throws, and the catch logs it.
                    timer.Interval = period * 1000;
                    // Removing before adding keeps exactly one subscription, however many times
                    // settings are posted.
                    timer.Elapsed -= TimerTick;
                    timer.Elapsed += TimerTick;
                    timer.Start();
                    if (timer.Enabled)
                    {
                        Log(String.Format("FTP download period: {0} sec.", period));
                        Log(String.Format("FTP Address: {0}", ftpAddress + ":" + ftpPort));
                        Log(String.Format("FTP Username: {0}", ftpUsername));
                        if (proxyUse)
                        {
                            Log(String.Format("FTP Proxy Address: {0}", proxyAddress));
                            Log(String.Format("FTP Proxy Username: {0}", proxyUsername));
                        }
                        // Passing the timer as sender while it is enabled satisfies TimerTick's
                        // guard, so this direct call does a full pass.
                        TimerTick(timer, null);
                    }
                    else
                        Log("Timer error.");
                }
                else
                    Log("Download period is empty.");
            }
            catch (Exception err)
            {
                Log(String.Format("Exception @ scheduleFTPReader(): {0}", err.Message));
                LogLow(String.Format("StackTrace @ scheduleFTPReader(): {0}", err.StackTrace));
            }
        }

        /// <summary>
        /// One polling pass: outbox files first, then queued delivery reports, then queued failure
        /// reports. Each report step has its own try, so an error in one does not skip the other.
        /// </summary>
        private void TimerTick(object sender, EventArgs eArgs)
        {
            try
            {
                // Calls from another sender, or while the timer is stopped, do nothing. This also
                // drops Elapsed events that arrive during a pass.
                if (sender == timer && timer.Enabled == true)
                {
                    // Stopping for the whole pass keeps a slow FTP pass from overlapping the next
                    // one. Restarting at the end means the period counts from the end of the
                    // previous pass.
                    timer.Stop();
                    IEnumerable<string> outboxFileList = GetFileList(outbox);
                    if (outboxFileList != null)
                        foreach (string wholePath in outboxFileList)
                        {
                            Log("File: " + wholePath);
                            // Files are processed one by one in listing order.
                            ProcessFile(wholePath, outbox);
                        }

                    if (deliveredQueue.Count > 0)
                        try
                        {
                            ProcessDelivered();
                        }
                        catch (Exception err)
                        {
                            Log(String.Format("Exception @ processDelivered: {0}", err.Message));
                            LogLow(String.Format("StackTrace @ processDelivered: {0}", err.StackTrace));
                        }

                    if (failedQueue.Count > 0)
                        try
                        {
                            ProcessFailed();
                        }
                        catch (Exception err)
                        {
                            Log(String.Format("Exception @ processFailed: {0}", err.Message));
                            LogLow(String.Format("StackTrace @ processFailed: {0}", err.StackTrace));
                        }

                    // The restart is reached only if the pass completed. The outer catch restarts
                    // the timer otherwise.
                    timer.Start();
                }
            }
            catch (Exception err)
            {
                Log(String.Format("Exception @ timerTick: {0}", err.Message));
                LogLow(String.Format("StackTrace @ timerTick: {0}", err.StackTrace));
                // Keeps polling alive after an unexpected error, so a single bad pass does not
                // stop the timer for good.
                if (!timer.Enabled)
                    timer.Start();
            }
        }

        /// <summary>
        /// Reconciles delivery reports for List and CSV files. Every file in the sent directory is
        /// downloaded and its lines are split into those matching a queued report and the rest. The
        /// rest is written back to sent, and the matching lines go to the delivered directory.
        /// </summary>
        private void ProcessDelivered()
        {
            LinkedList<OzApplicationSMS> callbackIds;
            lock (deliveredQueue)
            {
                // Copies and clears the queue under the lock, so callbacks can keep queueing while
                // the slow FTP work runs unlocked. A report matching no line in any sent file is
                // dropped when the pass ends.
                callbackIds = new LinkedList<OzApplicationSMS>(deliveredQueue);
                deliveredQueue.Clear();
            }
            IEnumerable<string> fileList = GetFileList(sent);
            foreach (string fileName in fileList)
            {
                string content = Download(fileName, sent);
                // A file that fails to download is skipped and left untouched.
                if (content == null) continue;
                var mhlist = new LinkedList<OzApplicationSMS>();
                var newContent = new StringBuilder();
                if (fileFormat == "List")
                {
                    // List lines are "receiver message", split at the first space only. For
                    // example, "+3612345 Hello there" gives the receiver "+3612345" and the
                    // message "Hello there".
                    string[] lines = content.Split('\n');
                    for (int l = 0; l < lines.Length; l++)
                    {
                        // Empty lines, including a bare "\r" from a CRLF file, are neither matched
                        // nor kept, so the rewritten file loses them.
                        if (lines[l].Replace("\n", "").Replace("\r", "").Length > 0)
                        {
                            bool found = false;
                            // A report stays in the snapshot after it matches. Identical lines in
                            // several files, or repeated in one file, all match the same report.
                            foreach (OzApplicationSMS mh in callbackIds)
                            {
                                string[] lineParts = lines[l].Split(" ".ToCharArray(), 2);
                                if (mh.Receiver == lineParts[0] && mh.MessageData == lineParts[1])
                                {
                                    mhlist.AddLast(mh);
                                    found = true;
                                    break;
                                }
                            }
                            // Kept lines are written back with AppendLine, which uses
                            // Environment.NewLine as the line ending.
                            string line = lines[l].Replace("\r", "").Replace("\n", "");
                            if (!found && line.Length > 0)
                                newContent.AppendLine(line);
                        }
                    }
                }
                else
                {
                    // CSV lines are split on each character of the list separator. Field 0 is the
                    // receiver, fields 1 to n-2 are rejoined as the message, and the last field is
                    // dropped. With ";", the line "\"+36123\";\"Hi; there\";" gives the receiver
                    // "+36123" and the message "Hi; there".
                    char[] lstsep = CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray();
                    string[] lines = content.Split('\n');
                    for (int l = 0; l < lines.Length; l++)
                    {
                        // Line endings are stripped before splitting, so a CR from a CRLF file
                        // cannot end up inside a field.
                        lines[l] = lines[l].Replace("\n", "").Replace("\r", "");
                        bool found = false;
                        foreach (OzApplicationSMS mh in callbackIds)
                        {
                            string[] lineLF = lines[l].Split(lstsep);
                            string lf1;
                            string lf2;
                            lf1 = lineLF[0];
                            lf2 = "";
                            // Rejoining fields 1 to n-2 restores separators that appeared inside
                            // the message text. The final field is the trailing column, for
                            // example the received time or the empty field after the last
                            // separator.
                            for (int s = 1; s < lineLF.Length - 1; s++)
                            {
                                lf2 += (s > 1 ? listsep : "") + lineLF[s];
                            }
                            // Quotes are removed only when the field is longer than two characters
                            // and starts with a quote. Then the first and last characters are
                            // dropped.
                            if (lf1.Length > 2 && lf1[0] == '\"')
                            {
                                lf1 = lf1.Substring(1, lf1.Length - 2);
                            }
                            if (lf2.Length > 2 && lf2[0] == '\"')
                            {
                                lf2 = lf2.Substring(1, lf2.Length - 2);
                                // Doubled quotes inside a quoted message become single quotes,
                                // following the usual CSV escaping.
                                lf2 = lf2.Replace("\"\"", "\"");
                            }
                            // Report fields are stripped of CR and LF as well, so a message sent
                            // from a CRLF file still compares equal.
                            if (mh.Receiver.Replace("\n", "").Replace("\r", "") == lf1 && mh.MessageData.Replace("\n", "").Replace("\r", "") == lf2)
                            {
                                mhlist.AddLast(mh);
                                found = true;
                                break;
                            }
                        }
                        string line = lines[l].Replace("\r", "").Replace("\n", "");
                        if (!found && line.Length > 0)
                            newContent.AppendLine(line);
                    }
                }
                // The original is deleted and the unmatched remainder is uploaded under the same
                // name. A file whose lines all matched is not recreated.
                Delete(fileName, sent);
                // A remainder consisting of just one "\r\n" counts as empty.
                if (newContent.ToString().Length > 0 && newContent.ToString() != "\r\n")
                    Upload(fileName, sent, newContent.ToString(), false);
                if (fileFormat == "List")
                {
                    foreach (OzApplicationSMS mh in mhlist)
                    {
                        // With append, all matched lines go into a delivered file named like the
                        // sent file. Otherwise each message gets its own delivered file named by
                        // its callback id, overwritten on each upload.
                        if (ftpCanAppend)
                            Upload(fileName, delivered, mh.Receiver + " " + mh.MessageData + "\n", ftpCanAppend);
                        else
                            Upload(mh.CallbackId, delivered, mh.Receiver + " " + mh.MessageData + "\n", ftpCanAppend);
                    }
                }
                else // csv
                {
                    foreach (OzApplicationSMS mh in mhlist)
                    {
                        if (ftpCanAppend)
                            Upload(fileName, delivered, mh.Receiver + listsep + mh.MessageData + listsep + "\n", ftpCanAppend);
                        else
                            Upload(mh.CallbackId, delivered, mh.Receiver + listsep + mh.MessageData + listsep + "\n", ftpCanAppend);
                    }
                }
            }
        }

        /// <summary>
        /// Same reconciliation as ProcessDelivered, but it drains failedQueue and writes the
        /// matched lines to the failed directory.
        /// </summary>
        private void ProcessFailed()
        {
            LinkedList<OzApplicationSMS> callbackIds;
            lock (failedQueue)
            {
                // Copies and clears the queue under the lock, for the same reason as in
                // ProcessDelivered.
                callbackIds = new LinkedList<OzApplicationSMS>(failedQueue);
                failedQueue.Clear();
            }
            IEnumerable<string> fileList = GetFileList(sent);
            foreach (string fileName in fileList)
            {
                string content = Download(fileName, sent);
                if (content == null) continue;
                var mhlist = new LinkedList<OzApplicationSMS>();
                var newContent = new StringBuilder();
                if (fileFormat == "List")
                {
                    string[] lines = content.Split('\n');
                    for (int l = 0; l < lines.Length; l++)
                    {
                        if (lines[l].Replace("\n", "").Replace("\r", "").Length > 0)
                        {
                            bool found = false;
                            foreach (OzApplicationSMS mh in callbackIds)
                            {
                                string[] lineParts = lines[l].Split(" ".ToCharArray(), 2);
                                if (mh.Receiver == lineParts[0] && mh.MessageData == lineParts[1])
                                {
                                    mhlist.AddLast(mh);
                                    found = true;
                                    break;
                                }
                            }
                            string line = lines[l].Replace("\r", "").Replace("\n", "");
                            if (!found && line.Length > 0)
                                newContent.AppendLine(line);
                        }
                    }
                }
                else
                {
                    char[] lstsep = CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray();
                    string[] lines = content.Split('\n');
                    for (int l = 0; l < lines.Length; l++)
                    {
                        lines[l] = lines[l].Replace("\n", "").Replace("\r", "");
                        bool found = false;
                        foreach (OzApplicationSMS mh in callbackIds)
                        {
                            string[] lineLF = lines[l].Split(lstsep);
                            string lf1;
                            string lf2;
                            lf1 = lineLF[0];
                            lf2 = "";
                            for (int s = 1; s < lineLF.Length - 1; s++)
                            {
                                lf2 += (s > 1 ? listsep : "") + lineLF[s];
                            }
                            if (lf1.Length > 2 && lf1[0] == '\"')
                            {
                                lf1 = lf1.Substring(1, lf1.Length - 2);
                            }
                            if (lf2.Length > 2 && lf2[0] == '\"')
                            {
                                lf2 = lf2.Substring(1, lf2.Length - 2);
                                lf2 = lf2.Replace("\"\"", "\"");
                            }
                            if (mh.Receiver.Replace("\n", "").Replace("\r", "") == lf1 && mh.MessageData.Replace("\n", "").Replace("\r", "") == lf2)
                            {
                                mhlist.AddLast(mh);
                                found = true;
                                break;
                            }
                        }
                        string line = lines[l].Replace("\r", "").Replace("\n", "");
                        if (!found && line.Length > 0)
                            newContent.AppendLine(line);
                    }
                }
                // Deletes the file and re-uploads its unmatched lines, as in ProcessDelivered.
                Delete(fileName, sent);
                if (newContent.ToString().Length > 0 && newContent.ToString() != "\r\n")
                    Upload(fileName, sent, newContent.ToString(), false);
                if (fileFormat == "List")
                {
                    foreach (OzApplicationSMS mh in mhlist)
                    {
                        if (ftpCanAppend)
                            Upload(fileName, failed, mh.Receiver + " " + mh.MessageData + "\n", ftpCanAppend);
                        else
                            Upload(mh.CallbackId, failed, mh.Receiver + " " + mh.MessageData + "\n", ftpCanAppend);
                    }
                }
                else // csv
                {
                    foreach (OzApplicationSMS mh in mhlist)
                    {
                        if (ftpCanAppend)
                            Upload(fileName, failed, mh.Receiver + listsep + mh.MessageData + listsep + "\n", ftpCanAppend);
                        else
                            Upload(mh.CallbackId, failed, mh.Receiver + listsep + mh.MessageData + listsep + "\n", ftpCanAppend);
                    }
                }
            }
        }

        /// <summary>
        /// Handles one outbox file. A ".sending" marker makes GetFileList hide the file on later
        /// passes while it is being worked on. Lock errors are only logged, so processing goes
        /// ahead even when the marker could not be created.
        /// </summary>
        private void ProcessFile(string fileName, string directory)
        {
            LockFile(fileName, directory, "sending");
            string body = Download(fileName, outbox);
            if (body == null)
            {
                // When the download fails, the marker is removed and the file stays in the outbox
                // for the next pass.
                UnlockFile(fileName, directory, "sending");
                return;
            }
            switch (fileFormat)
            {
                case "Simple":
                    {
                        SendSimpleFileSms(body, fileName);
                        // The body is uploaded to sent under the same name, and the outbox copy is
                        // deleted.
                        Move(fileName, outbox, sent, body);
                        break;
                    }
                case "Verbose":
                    {
                        string newFileName = SendVerboseFileSms(body);
                        // The sent copy is named after the id returned by SendMessage plus ".sms".
                        Move(fileName, outbox, sent, body, (newFileName + ".sms"));
                        break;
                    }
                case "List":
                    {
                        SendListFileSms(body, fileName);
                        // SendListFileSms has already written every sent line into the sent
                        // directory, so the outbox file only needs deleting.
                        Delete(fileName, outbox);
                        break;
                    }
                case "CSV":
                    {
                        SendCsvFileSms(body);
                        Move(fileName, outbox, sent, body);
                        break;
                    }
                case "XML":
                    {
                        SendXmlFileSms(body);
                        break;
                    }
            }
            // The marker is removed after the file has been moved or deleted.
            UnlockFile(fileName, directory, "sending");
        }

        /// <summary>
        /// Simple layout: the file name is the receiver and the whole body is the message. For
        /// example, a file "+36201234567" containing "Hi" sends "Hi" to +36201234567.
        /// </summary>
        private void SendSimpleFileSms(string sms, string fileName)
        {
            fileName = fileName.Substring(fileName.LastIndexOf("/") + 1);
            OzApplicationSMS message = new OzApplicationSMS { Receiver = fileName, MessageData = sms };
            SmsServer.SendMessage(message);
        }

        /// <summary>
        /// Verbose layout: the first line is the sender, the second the receiver, and everything
        /// after is the message, which may span lines. For example, "SRV\n+361\nHello\nworld" gives
        /// the message "Hello\nworld". Returns the id from SendMessage, or "" when there are fewer
        /// than three lines.
        /// </summary>
        private string SendVerboseFileSms(string sms)
        {
            string[] lines = sms.Split("\n".ToCharArray(), 3);
            if (lines.Length == 3)
            {
                OzApplicationSMS message = new OzApplicationSMS { Sender = lines[0], Receiver = lines[1], MessageData = lines[2] };
                return SmsServer.SendMessage(message);
            }
            return "";
        }

        /// <summary>
        /// Sends one message per "receiver message" line. Lines without a space, including blank
        /// ones, are skipped.
        /// </summary>
        private void SendListFileSms(string sms, string fileName)
        {
            string[] lines = sms.Split('\n');
            foreach (string line in lines)
            {
                string[] lineInfo = line.Split(" ".ToCharArray(), 2);
                if (lineInfo.Length == 2)
                {
                    OzApplicationSMS message = new OzApplicationSMS { Receiver = lineInfo[0], MessageData = lineInfo[1] };
                    string callbackId = SmsServer.SendMessage(message);
                    // Each sent line is recorded in the sent directory at once. ProcessDelivered
                    // and ProcessFailed match these records against later reports.
                    if (ftpCanAppend)
                        Upload(fileName, sent, line + "\n", ftpCanAppend);
                    else
                        Upload(callbackId, sent, line + "\n", ftpCanAppend);
                }
            }
        }

        /// <summary>
        /// Sends one message per CSV line, using the same field rules as the reconciliation parser.
        /// A line needs at least three fields: "+361;Hello;" has three and is sent, while
        /// "+361;Hello" has two and is skipped.
        /// </summary>
        private void SendCsvFileSms(string sms)
        {
            string[] lines = sms.Split('\n');
            foreach (string line in lines)
            {
                char[] lstsep = CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray();
                string[] lineLF = line.Split(lstsep);
                if (lineLF.Length >= 3)
                {
                    string lineReceiver;
                    string lineMessageData;
                    lineReceiver = lineLF[0];
                    lineMessageData = "";
                    // On a CRLF file the trailing "\r" lands in the last field, which is discarded
                    // here.
                    for (int s = 1; s < lineLF.Length - 1; s++)
                    {
                        lineMessageData += (s > 1 ? listsep : "") + lineLF[s];
                    }
                    if (lineReceiver.Length > 2 && lineReceiver[0] == '\"')
                    {
                        lineReceiver = lineReceiver.Substring(1, lineReceiver.Length - 2);
                    }
                    if (lineMessageData.Length > 2 && lineMessageData[0] == '\"')
                    {
                        lineMessageData = lineMessageData.Substring(1, lineMessageData.Length - 2);
                        lineMessageData = lineMessageData.Replace("\"\"", "\"");
                    }
                    OzApplicationSMS message = new OzApplicationSMS { Receiver = lineReceiver, MessageData = lineMessageData };
                    SmsServer.SendMessage(message);
                }
            }
        }

        private void SendXmlFileSms(string sms)
        {
        }

        /// <summary>
        /// Writes an incoming SMS into the inbox. Returns false only when an exception escapes this
        /// method. Upload logs its own failures, so those still return true.
        /// </summary>
        public override bool OnMessageReceived(OzApplicationSMS sms)
        {
            Log("onMessageReceived (" + sms.CallbackId + "): " + sms.MessageData);
            string fileName = "";
            try
            {
                switch (fileFormat)
                {
                    case "Simple":
                        {
                            // ToFileName turns the value into a single path segment. Simple
                            // appends to a per-receiver file when appending is enabled.
                            fileName += ToFileName(sms.Receiver);
                            string content = (sms.MessageData + "\n");
                            Upload(fileName, inbox, content, ftpCanAppend);
                            break;
                        }
                    case "Verbose":
                        {
                            // Verbose writes five lines (sender, receiver, text, sent time,
                            // received time) into "<message id>.sms", overwriting any earlier
                            // file.
                            fileName += ToFileName(sms.MessageId);
                            string content = (sms.Sender + "\n");
                            content += (sms.Receiver + "\n");
                            content += (sms.MessageData + "\n");
                            content += (sms.SentTime + "\n");
                            content += (sms.ReceivedTime + "\n");
                            Upload((fileName + ".sms"), inbox, content, false);
                            break;
                        }
                    case "List":
                        {
                            // With appending, messages from one sender accumulate in one file.
                            // Without it, each message gets its own file named by message id.
                            if (ftpCanAppend) fileName += ToFileName(sms.Sender); else fileName += ToFileName(sms.MessageId);
                            string content = (sms.Receiver + " " + sms.MessageData + "\n");
                            Upload(fileName, inbox, content, ftpCanAppend);
                            break;
                        }
                    case "CSV":
                        {
                            if (ftpCanAppend) fileName += ToFileName(sms.Sender); else fileName += ToFileName(sms.MessageId);
                            // The row ends with the received time, giving the three-field shape
                            // the CSV parser expects.
                            string content = (sms.Receiver + listsep + sms.MessageData + listsep + sms.ReceivedTime + "\n");
                            Upload(fileName, inbox, content, ftpCanAppend);
                            break;
                        }
                    case "XML":
                        {
                            break;
                        }
                }
            }
            catch (Exception err)
            {
                Log(String.Format("Exception @ onMessageReceived: {0}", err.Message));
                LogLow(String.Format("StackTrace @ onMessageReceived: {0}", err.StackTrace));
                return false;
            }
            return true;
        }

        /// <summary>
        /// On a delivery report, Simple and Verbose rebuild the file content from the report. Move
        /// then uploads that content to the delivered directory and deletes the sent copy. List and
        /// CSV reports are only queued for the next timer pass.
        /// </summary>
        public override bool OnMessageDeliveredToHandset(OzApplicationSMS sms)
        {
            Log("onMessageDeliveredToNetwork (" + sms.CallbackId + "): " + sms.MessageData);
            string fileName, content;
            try
            {
                switch (fileFormat)
                {
                    case "Simple":
                        {
                            // Simple files in sent are named by receiver, as ProcessFile kept the
                            // outbox name, which SendSimpleFileSms reads as the receiver.
                            fileName = sms.Receiver;
                            content = sms.MessageData + "\n";
                            Move(fileName, sent, delivered, content);
                            break;
                        }
                    case "Verbose":
                        {
                            fileName = sms.MessageId + ".sms";
                            content = sms.Sender + "\n";
                            content += sms.Receiver + "\n";
                            content += (sms.MessageData);
                            // Makes sure the sent time starts on its own line, even when the
                            // message text lacks a final newline.
                            if (!content.EndsWith("\n")) content += "\n";
                            content += sms.SentTime + "\n";
                            content += sms.ReceivedTime + "\n";
                            Move(fileName, sent, delivered, content);
                            break;
                        }
                    case "List":
                    case "CSV":
                        {
                            // The lock guards against ProcessDelivered taking its snapshot on the
                            // timer thread at the same moment.
                            lock (deliveredQueue) deliveredQueue.AddLast(sms);
                            break;
                        }
                }
            }
            catch (Exception err)
            {
                Log(String.Format("Exception @ onMessageDeliveredToNetwork: {0}", err.Message));
                LogLow(String.Format("StackTrace @ onMessageDeliveredToNetwork: {0}", err.StackTrace));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same handling as delivery reports, but the target directory is failed and reports are
        /// queued in failedQueue.
        /// </summary>
        public override bool OnMessageDeliveryFailed(OzApplicationSMS sms)
        {
            Log("onMessageDeliveryFailed (" + sms.CallbackId + "): " + sms.MessageData);
            string fileName = "", content;
            try
            {
                switch (fileFormat)
                {
                    case "Simple":
                        {
                            fileName += sms.Receiver;
                            content = (sms.MessageData + "\n");
                            Move(fileName, sent, failed, content);
                            break;
                        }
                    case "Verbose":
                        {
                            fileName += (sms.MessageId) + ".sms";
                            content = sms.Sender + "\n";
                            content += (sms.Receiver + "\n");
                            content += (sms.MessageData);
                            if (!content.EndsWith("\n")) content += "\n";
                            content += (sms.SentTime + "\n");
                            content += (sms.ReceivedTime + "\n");
                            Move(fileName, sent, failed, content);
                            break;
                        }
                    case "List":
                    case "CSV":
                        {
                            // Locked for the same reason as the delivery queue.
                            lock (failedQueue) failedQueue.AddLast(sms);
                            break;
                        }
                }
            }
            catch (Exception err)
            {
                Log(String.Format("Exception @ onMessageDeliveryFailed: {0}", err.Message));
                LogLow(String.Format("StackTrace @ onMessageDeliveryFailed: {0}", err.StackTrace));
                return false;
            }
            return true;
        }

        private void LockFile(string fileName, string directory, string extension)
        {
            string uri = "";
            try
            {
                uri = "ftp://" + (ftpAddress + ":" + ftpPort + "/" + directory + "/" + fileName + "." + extension).Replace("//", "/");
                var ftpRequest = (FtpWebRequest)WebRequest.Create(new Uri(uri));
                ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;
                ftpRequest.UseBinary = false;
                ftpRequest.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                var ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                using (var reader = new StreamReader(ftpResponse.GetResponseStream(), FileEncoding))
                    reader.ReadToEnd();
            }
            catch (Exception err)
            {
                Log(String.Format("Exception @ lockFile({0}): {1}", uri, err.Message));
                LogLow(String.Format("StackTrace @ lockFile({0}): {1}", uri, err.StackTrace));
            }
        }

        /// <summary>
        /// Removes the marker created by LockFile with an FTP delete. A missing marker only
        /// produces a logged error.
        /// </summary>
        private void UnlockFile(string fileName, string directory, string extension)
        {
            string uri = "";
            try
            {
                uri = "ftp://" + (ftpAddress + ":" + ftpPort + "/" + directory + "/" + fileName + "." + extension).Replace("//", "/");
                var ftpRequest = (FtpWebRequest)WebRequest.Create(new Uri(uri));
                ftpRequest.Method = WebRequestMethods.Ftp.DeleteFile;
                ftpRequest.UseBinary = false;
                ftpRequest.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                var ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                using (var reader = new StreamReader(ftpResponse.GetResponseStream(), FileEncoding))
                    reader.ReadToEnd();
            }
            catch (Exception err)
            {
                Log(String.Format("Exception @ unlockFile({0}): {1}", uri, err.Message));
                LogLow(String.Format("StackTrace @ unlockFile({0}): {1}", uri, err.StackTrace));
            }
        }

        /// <summary>
        /// Writes the content to the server. With append it uses the FTP append command, which adds
        /// to the end of the file. Otherwise it uploads and replaces the file. Errors are logged
        /// and swallowed, so callers continue either way.
        /// </summary>
        private void Upload(string fileName, string directory, string content, bool append)
        {
            string uri = "";
            try
            {
                uri = "ftp://" + (ftpAddress + ":" + ftpPort + "/" + directory + "/" + fileName).Replace("//", "/");
                var ftpRequest = (FtpWebRequest)WebRequest.Create(new Uri(uri));
                ftpRequest.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                ftpRequest.Method = append ? WebRequestMethods.Ftp.AppendFile : WebRequestMethods.Ftp.UploadFile;
                if (proxyUse)
                {
                    // Only the proxy address and credentials are passed to WebProxy.
                    ftpRequest.Proxy = new WebProxy(proxyAddress) { Credentials = new NetworkCredential(proxyUsername, proxyPassword) };
                }
                ftpRequest.UsePassive = true;
                // The byte count after encoding sets ContentLength. Multi-byte encodings such as
                // UTF-8 can give more bytes than characters.
                byte[] byteContent = FileEncoding.GetBytes(content);
                ftpRequest.KeepAlive = false;
                // ASCII transfer mode, so the server may convert line endings.
                ftpRequest.UseBinary = false;
                ftpRequest.ContentLength = byteContent.Length;
                var requestStream = ftpRequest.GetRequestStream();
                requestStream.Write(byteContent, 0, byteContent.Length);
                requestStream.Close();
                var response = (FtpWebResponse)ftpRequest.GetResponse();
                response.Close();
            }
            catch (Exception err)
            {
                Log(String.Format("Exception @ Upload({0}): {1}", uri, err.Message));
                LogLow(String.Format("StackTrace @ Upload({0}): {1}", uri, err.StackTrace));
            }
        }

        /// <summary>
        /// Issues an FTP delete. A file that is already gone only produces a logged error.
        /// </summary>
        private void Delete(string fileName, string directory)
        {
            string uri = "";
            try
            {
                uri = "ftp://" + (ftpAddress + ":" + ftpPort + "/" + directory + "/" + fileName).Replace("//", "/");
                var ftpRequest = (FtpWebRequest)WebRequest.Create(new Uri(uri));
                ftpRequest.Method = WebRequestMethods.Ftp.DeleteFile;
                ftpRequest.KeepAlive = false;
                ftpRequest.UseBinary = false;
                ftpRequest.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                if (proxyUse)
                {
                    ftpRequest.Proxy = new WebProxy(proxyAddress) { Credentials = new NetworkCredential(proxyUsername, proxyPassword) };
                }
                ftpRequest.GetResponse();
            }
            catch (Exception err)
            {
                Log(String.Format("Exception @ Delete({0}): {1}", uri, err.Message));
                LogLow(String.Format("StackTrace @ Delete({0}): {1}", uri, err.StackTrace));
            }
        }

        /// <summary>
        /// Moves a file while keeping its name.
        /// </summary>
        private void Move(string fileName, string from, string to, string sms)
        {
            Move(fileName, from, to, sms, fileName);
        }

        /// <summary>
        /// Not a server-side rename. The given content is written into the target under
        /// newfileName, with a ".lock" marker named after the original file around the upload, and
        /// the source is then deleted. Each helper logs its own errors, so every step runs whatever
        /// happened in the earlier ones.
        /// </summary>
        private void Move(string fileName, string from, string to, string sms, string newfileName)
        {
            try
            {
                LockFile(fileName, to, "lock");
                Upload(newfileName, to, sms, false);
                UnlockFile(fileName, to, "lock");
                Delete(fileName, from);
            }
            catch (Exception err)
            {
                Log(String.Format("Exception @ Move(): {0}", err.Message));
                LogLow(String.Format("StackTrace @ Move(): {0}", err.StackTrace));
            }
        }

        /// <summary>
        /// Returns the whole file decoded with FileEncoding, or null on any error. Callers treat
        /// null as "skip this file".
        /// </summary>
        private string Download(string fileName, string directory)
        {
            string uri = "";
            try
            {
                uri = "ftp://" + (ftpAddress + ":" + ftpPort + "/" + directory + "/" + fileName).Replace("//", "/");
                var ftpRequest = (FtpWebRequest)WebRequest.Create(new Uri(uri));
                ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
                ftpRequest.KeepAlive = false;
                ftpRequest.UseBinary = false;
                ftpRequest.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                if (proxyUse)
                {
                    ftpRequest.Proxy = new WebProxy(proxyAddress) { Credentials = new NetworkCredential(proxyUsername, proxyPassword) };
                }
                // Disposing both response and reader closes the data connection before the text is
                // returned.
                using (var ftpResponse = (FtpWebResponse)ftpRequest.GetResponse())
                using (var reader = new StreamReader(ftpResponse.GetResponseStream(), FileEncoding))
                    return reader.ReadToEnd();
            }
            catch (Exception err)
            {
                Log(String.Format("Exception @ Download({0}): {1}", uri, err.Message));
                LogLow(String.Format("StackTrace @ Download({0}): {1}", uri, err.StackTrace));
                return null;
            }
        }

        /// <summary>
        /// Lists a directory by name with the FTP name-list command. Each entry keeps only the part
        /// after its last '/', so "outbox/a.txt" becomes "a.txt". On error it returns whatever was
        /// collected so far, possibly an empty list.
        /// </summary>
        private IEnumerable<string> GetFileList(string directory)
        {
            var lines = new LinkedList<string>();
            string uri = "";
            try
            {
                uri = "ftp://" + (ftpAddress + ":" + ftpPort + "/" + directory).Replace("//", "/");
                Log(String.Format("Listing directory: {0}", uri));

                FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(new Uri(uri));
                if (proxyUse)
                {
                    request.Proxy = new WebProxy(proxyAddress) { Credentials = new NetworkCredential(proxyUsername, proxyPassword) };
                }
                request.UseBinary = true;
                request.KeepAlive = false;
                request.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                request.Method = WebRequestMethods.Ftp.ListDirectory;
                using (WebResponse response = request.GetResponse())
                {
                    // Listing text is read with StreamReader's default encoding, not FileEncoding.
                    using (StreamReader listReader = new StreamReader(response.GetResponseStream()))
                    {
                        string s = listReader.ReadLine();
                        while (s != null)
                        {
                            lines.AddLast(s.Substring(s.LastIndexOf('/') + 1));
                            s = listReader.ReadLine();
                        }
                    }
                }
                // Let's remove the locked files and the corresponding files from the list.
                var toBeRemoved = new LinkedList<string>();
                // Any file with a companion ".lock", ".lck" or ".sending" entry is marked for
                // hiding. For example, ["a", "a.sending", "b"] ends up as ["b"].
                foreach (string line in lines)
                {
                    if (lines.Contains(line + ".lock")) toBeRemoved.AddLast(line);
                    if (lines.Contains(line + ".lck")) toBeRemoved.AddLast(line);
                    if (lines.Contains(line + ".sending")) toBeRemoved.AddLast(line);
                }
                // Removes each hidden file together with its markers. A marker whose base file is
                // absent stays in the list.
                foreach (string line in toBeRemoved)
                {
                    if (lines.Contains(line)) lines.Remove(line);
                    if (lines.Contains(line + ".lock")) lines.Remove(line + ".lock");
                    if (lines.Contains(line + ".lck")) lines.Remove(line + ".lck");
                    if (lines.Contains(line + ".sending")) lines.Remove(line + ".sending");
                }
                return lines;
            }
            catch (Exception err)
            {
                Log(String.Format("Exception @ Delete({0}): {1}", uri, err.Message));
                LogLow(String.Format("StackTrace @ Delete({0}): {1}", uri, err.StackTrace));
                return lines;
            }
        }

        /// <summary>
        /// Routine messages go to the server log only when message logging is enabled.
        /// </summary>
        private void Log(string message)
        {
            if (SmsServer.CanLogMsgs) SmsServer.Log(message);
        }

        /// <summary>
        /// Stack traces are written only when communication logging is enabled.
        /// </summary>
        private void LogLow(string message)
        {
            if (SmsServer.CanLogComm) SmsServer.Log(message);
        }

        /// <summary>
        /// Makes a value safe as a single file name. '/', '\\', '%' and control characters become
        /// '_', so "a/b" becomes "a_b". A name made only of dots, such as "..", becomes "__", so it
        /// cannot act as a directory reference. Null gives "".
        /// </summary>
        private static string ToFileName(string name)
        {
            if (name == null) return "";
            var sb = new StringBuilder(name.Length);
            foreach (char c in name)
                sb.Append(c == '/' || c == '\\' || c == '%' || char.IsControl(c) ? '_' : c);
            string result = sb.ToString();
            if (result.Length > 0 && result.Trim('.').Length == 0)
                result = result.Replace('.', '_');
            return result;
        }

        private static String Bool2String(bool b)
        {
            return b ? "on" : "off";
        }

        private static bool String2Bool(String s)
        {
            return s == "on";
        }

        /// <summary>
        /// Casts the value to string, so a non-string value throws. Null becomes "".
        /// </summary>
        private static String GetString(object o)
        {
            var s = (String)o;
            return s ?? "";
        }

        /// <summary>
        /// Parses with the current culture and returns the default on any failure, including empty
        /// text, a non-number or an overflowing value such as "99999999999".
        /// </summary>
        private static int String2Int(String s, int def)
        {
            try
            {
                return int.Parse(GetString(s));
            }
            catch
            {
                return def;
            }
        }
    }
}
