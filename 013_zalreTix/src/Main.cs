/*
 * Answers incoming SMS messages by running SQL taken from a script file and turning the returned
 * rows into reply messages. On startup OnInit reads saved settings, writes a sample script if none
 * exists, registers two menu items and opens the database connection unless the connection string
 * is still the built-in default. For each message, OnMessageReceviedSendResponse makes sure the
 * connection is up. GetResponses then finds the first script entry whose condition regex matches
 * and collects its SQL lines, and ExecuteCommands fills escaped message values into each line,
 * runs it and builds one reply per result row. The settings fields are shared state: SetConfigData
 * rewrites them from the saved file or a posted form, and GetConfigData reads them back.
 */
using System;
using System.IO;
using System.Collections;
using ozApplicationAPI;
using ozDatabase;
using System.Text;
using System.Windows.Forms;

namespace zalreTix
{
    /// <summary>
    /// Database connected Autoreply application.
    /// This application can react to incoming SMS messages and
    /// and send response messages after query some information
    /// in a database.
    /// </summary>
    public class Main : OzApplicationEventsImpl
    {
        #region Database interaction

        /// <summary>
        /// Connection object created only in OnInit and shared by every database call here.
        /// ConnectToDatabase, DisConnectFromDatabase, IsConnectedToDatabase and ExecuteCommands all
        /// depend on OnInit having run first.
        /// </summary>
        ozDatabase.ozSQL db;
        /// <summary>
        /// Placeholder connection string that also acts as a sentinel. While connectionString still
        /// equals it, OnInit and OnFormPost skip connecting, so an unconfigured install does not
        /// try to reach a server.
        /// </summary>
        const string DefaultConnectionString = "Provider=SQLNCLI;" +
                                        "Server=YourServer;" +
                                        "Database=YourDatabase;" +
                                        "UID=YourUsername;" +
                                        "PWD=YourPassword;";
        string connectionString = DefaultConnectionString;
        /// <summary>
        /// Converted by ozSQL.getConnectionType both when db is created and on every
        /// ConnectToDatabase call.
        /// </summary>
        String connectionType = "OleDB";
            // Valid values "OleDB","MsSql","Odbc","Oracle"
        string dateFormatString = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Set by OnInit from the server's config directory. configFileName holds the saved
        /// settings form. scriptFileName starts as sqlscript.txt there, but SetConfigData replaces
        /// it with the SQLScriptFile setting whenever it runs.
        /// </summary>
        string configDir = "";
        string configFileName = "";
        string scriptFileName = "";

        /// <summary>
        /// Three search/replace pairs that EscapeSqlValue applies in order to every value placed
        /// into SQL. By default they double single quotes, double quotes and backslashes, so
        /// O'Brien becomes O''Brien. SetConfigData overwrites all six.
        /// </summary>
        string sqlValueReplaceFrom1 = "'";
        string sqlValueReplaceTo1 = "''";
        string sqlValueReplaceFrom2 = "\"";
        string sqlValueReplaceTo2 = "\"\"";
        string sqlValueReplaceFrom3 = "\\";
        string sqlValueReplaceTo3 = "\\\\";

        /// <summary>
        /// Copies the current connection string and type onto db before connecting, so settings
        /// changed by SetConfigData take effect on the next call. It returns true once connect
        /// returns.
        /// </summary>
        bool ConnectToDatabase()
        {
            db.connectionString = connectionString; //DB connectionString;
            db.connectionStringType = ozSQL.getConnectionType(connectionType);
            db.connect();
            return true;
        }

        void DisConnectFromDatabase()
        {
            db.disConnect();
        }

        bool IsConnectedToDatabase()
        {
            // Checked by OnMessageReceviedSendResponse to decide whether to connect before
            // handling a message.
            return db.connected;
        }
        #endregion

        #region Autoreply functions
        /// <summary>
        /// Parses the script file set in the configuration.
        /// Finds the first condition line that matches the incoming message
        /// and collects the action lines that follow it. Executes the action
        /// lines as SQL commands via the current Autoreply database connection
        /// and sets up the response messages from the result sets.
        /// </summary>
        /// <param name="sms">The sms that's received from the gsm modem</param>
        /// <returns>The response messages to be sent</returns>
        private OzApplicationSMS[] GetResponses(OzApplicationSMS sms)
        {
            // These three values are the inputs a condition line can test: 'k' lines test the
            // keyword, 'n' and 's' lines the sender, and 'm' lines the body.
            String keyword = sms.GetKeyWord();
            String sender = sms.Sender;
            String messageData = sms.MessageData;

            ArrayList responses = new ArrayList();

            String scriptfile = scriptFileName;
            SmsServer.Log("INFO 4105: Parsing script file '" + scriptfile + "'");

            try
            {
                // A missing file is handled in the else branch below: it is logged with ERROR 4002
                // and gives an empty reply array.
                FileInfo scriptFileInfo = new FileInfo(scriptfile);
                if (scriptFileInfo.Exists)
                {
                    // Open the stream and read it back.
                    TextReader tr = new StreamReader(scriptfile);
                    String totalContent = tr.ReadToEnd();
                    // Carriage returns are removed before splitting on newline, so CRLF and LF
                    // files give the same lines. A trailing newline leaves one empty last element.
                    totalContent = totalContent.Replace("\r", "");
                    String[] allLines = totalContent.Split('\n');
                    tr.Close();

                    // lineIdx lives outside the loop because the action scan continues from where
                    // the condition scan stops. The for increment still runs once after found is
                    // set, so on exit lineIdx points at the line just after the matching
                    // condition.
                    int lineIdx = 0;
                    bool found = false;
                    for (; lineIdx < allLines.Length && !found; lineIdx++)
                    {
                        String readLine = allLines[lineIdx].Trim();
                        if (readLine.Length > 0)
                        {
                            // A condition line starts with n, k, m or s. Lines beginning with
                            // 'select' in any case are excluded, so an SQL line starting with s is
                            // not taken for a sender condition. Lines starting with # or any other
                            // character are passed over.
                            if ((readLine[0] == 'n' || readLine[0] == 'k' ||
                                readLine[0] == 'm' || readLine[0] == 's') &&
                                !readLine.ToLower().StartsWith("select"))
                            {
                                // Everything after the option letter is the regex: 'k^RED' tests
                                // the keyword against '^RED'. The match is unanchored unless the
                                // pattern anchors it, and IgnoreCase lets 'red' match too.
                                String pattern = readLine.Substring(1);
                                String patternData = "";
                                switch (readLine[0])
                                {
                                    case 'n': // Select from the set of sender numbers
                                        patternData = sender;
                                        break;
                                    case 's': // Select from the set of sender numbers
                                        patternData = sender;
                                        break;
                                    case 'm': // Select from the set of message bodies
                                        patternData = messageData;
                                        break;
                                    case 'k': // Select from the set of keywords
                                        patternData = keyword;
                                        break;
                                    case 'l': // Label never matches
                                        break;
                                }
                                System.Text.RegularExpressions.Match match;
                                match = System.Text.RegularExpressions.Regex.Match(
                                            patternData, pattern,
                                            System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                // Only the first matching entry is used; setting found ends the
                                // scan, so later entries are never tested.
                                if (match.Success)
                                {
                                    found = true;
                                    // The logged index is zero-based, so the first line of the
                                    // script is reported as 0.
                                    SmsServer.Log("INFO 4101: Found matching condition in line " + lineIdx + ": '" + readLine + "'");
                                }
                            }
                        }
                    }
                    // Conditions not matched
                    if (!found)
                    {
                        // No entry matched, so an empty array is returned and the caller sends no
                        // reply.
                        SmsServer.Log("INFO 4102: No matching conditons found for message " + sms);
                        return new OzApplicationSMS[0];
                    }
                    // Conditions matched, read in the execution lines
                    ArrayList executeLines = new ArrayList();

                    // Starting at the next line parse the execution lines
                    bool execLineEndFound = false;
                    // Scans forward until the first blank line, which closes the entry, or until
                    // the end of the file. Comment lines and further condition lines are skipped.
                    // Any other non-empty line, including a 'SELECT' line that starts with s, is
                    // collected as SQL in file order.
                    while (lineIdx < allLines.Length && !execLineEndFound)
                    {
                        String readLine = allLines[lineIdx].Trim();
                        // Skip comment and condition lines unless they are select statements
                        if (readLine.Length > 0)
                        {
                            char firstChar = readLine[0];
                            if (firstChar == 'k' ||
                                firstChar == 'm' ||
                                firstChar == 'n' ||
                                firstChar == 's' ||
                                firstChar == '#')
                            {
                                // Not an execution line. Skip it
                                if (!readLine.ToLower().StartsWith("select"))
                                {
                                    // The index must advance before continue; otherwise the loop
                                    // would revisit the same line forever.
                                    lineIdx++;
                                    continue;
                                }
                                // else treat this line is the "select" line
                            }
                        }
                        // End of the execution lines is reached
                        if (readLine.Length == 0)
                        {
                            // A line that is empty after trimming ends the entry. A blank line
                            // directly after the condition therefore leaves the entry with no SQL.
                            execLineEndFound = true;
                        }
                        else
                        {
                            // OK, add it to the execution list and procees
                            executeLines.Add(readLine);
                            lineIdx++;
                            continue;
                        }
                    }
                    // If there are no final execution lines
                    if (executeLines.Count == 0)
                    {
                        SmsServer.Log("INFO 4103: No SQL commands found to execute for message " + sms);
                        return new OzApplicationSMS[0];
                    }
                    // Execute all the lines
                    responses = ExecuteCommands(sms, executeLines);
                }
                else
                {
                    SmsServer.Log("ERROR 4002: SQL script file (" + scriptfile + ") does not exists. See http://www.smsgateway.example/index.php?owpn=392 for more information!");
                    return new OzApplicationSMS[0];
                }
            }
            catch (Exception ex)
            {
                // Read errors, regex errors and any exception from ExecuteCommands are logged and
                // fall through. responses is then still the empty list created above, so an empty
                // array is returned.
                SmsServer.Log("ERROR 4002: Cannot process script file (" + scriptfile + "). " + ex.Message + " See http://www.smsgateway.example/index.php?owpn=392 for more information!");
            }

            // Copies the ArrayList into a typed array for the caller; with zero entries the array
            // is empty, not null.
            OzApplicationSMS[] responseSmses = new OzApplicationSMS[responses.Count];
            for (int i = 0; i < responses.Count; i++)
            {
                responseSmses[i] = (OzApplicationSMS)responses[i];
            }
            return responseSmses;
        }

        /// <summary>
        /// Executes the Action lines contained in the executeLines array
        /// </summary>
        /// <param name="sms">Info about the incoming SMS to the execution lines</param>
        /// <param name="executeLines">The SQL lines to be executed</param>
        /// <returns>The OzApplicationSMS objects built from the SQL results to be
        /// sent as response messages.</returns>
        ArrayList ExecuteCommands(OzApplicationSMS sms, ArrayList executeLines)
        {
            // Values that do not change per line are computed once. Sender, receiver and body are
            // escaped, and both timestamps use dateFormatString; an empty format string gives the
            // standard general date and time format.
            ArrayList responses = new ArrayList();
            String keyword = sms.GetKeyWord();
            String sender = EscapeSqlValue(sms.Sender);
            String receiver = EscapeSqlValue(sms.Receiver);
            String senttime = sms.SentTime.ToString(dateFormatString);
            String receivedtime = sms.ReceivedTime.ToString(dateFormatString);
            String sqlValue = EscapeSqlValue(sms.MessageData);

            for (int i = 0; i < executeLines.Count; i++)
            {
                String sql = (String)executeLines[i];
                // Each placeholder is replaced wherever it occurs. $originator and $recipient
                // receive the same values as $sender and $receiver.
                sql = sql.Replace("$sender", sender);   //The sender of the SMS
                sql = sql.Replace("$receiver", receiver);   //The receiver of the SMS
                sql = sql.Replace("$originator", sender);   //The sender of the SMS
                sql = sql.Replace("$recipient", receiver);   //The receiver of the SMS
                sql = sql.Replace("$messagedata", sqlValue);    //The message in the sms
                sql = sql.Replace("$keyword", EscapeSqlValue(keyword));

                // $after is the body with its first keyword.Length characters removed. 'RED hello'
                // with keyword 'RED' gives ' hello', keeping the leading space. A body no longer
                // than the keyword gives an empty string.
                sql = sql.Replace("$after", EscapeSqlValue(sms.MessageData.Length > keyword.Length ?
                    sms.MessageData.Substring(keyword.Length) : ""));

                sql = sql.Replace("$msg", sqlValue);
                sql = sql.Replace("$senttime", senttime);
                sql = sql.Replace("$receivedtime", receivedtime);
                sql = sql.Replace("$messagetype", EscapeSqlValue(sms.MessageType));
                sql = sql.Replace("$id", EscapeSqlValue(sms.MessageId));
                sql = sql.Replace("$operator", EscapeSqlValue(sms.OperatorNames));

                // The body is split on runs of non-word characters to fill the numbered
                // placeholders. 'Hi, Bob!' gives 'Hi', 'Bob' and a trailing empty string, so $1 is
                // Hi, $2 is Bob, $3 is empty and $U1 is HI.
                System.Text.RegularExpressions.Regex regex =
                    new System.Text.RegularExpressions.Regex(@"\W+");
                string[] messageWordsray = regex.Split(sms.MessageData);
                // Add all words in the message
                try
                {
                    for (int j = 0; j < messageWordsray.Length; j++)
                    {
                        sql = sql.Replace("$" + (j + 1).ToString(), EscapeSqlValue(messageWordsray[j]));
                        sql = sql.Replace("$U" + (j + 1).ToString(), EscapeSqlValue(messageWordsray[j].ToUpper()));
                    }
                }
                catch (Exception) { }

                // Carry out the SQL query
                String errorString;
                ArrayList results;
                // mExec returns false on failure. The connection is then reset with reconnect and
                // this line gives no replies, but the following lines still run.
                if (!db.mExec(sql, out results, out errorString))
                {
                    // Something went wrong, there will be no responses
                    db.reconnect();
                    continue;
                }
                // The row count is logged for SELECT statements, and for any other statement that
                // still returned rows.
                if (sql.ToUpper().StartsWith("SELECT") || results.Count > 0)
                {
                    SmsServer.Log("INFO 4111: " + results.Count + " row(s) in result set.");
                }

                for (int j = 0; j < results.Count; j++)
                {
                    string[] result = (string[])results[j];
                    // Each row must carry at least a recipient and a text. A shorter row stops
                    // processing at once: the replies built so far are returned, and the remaining
                    // rows and SQL lines are skipped.
                    if ((result.Length < 2))
                    {
                        SmsServer.Log("ERROR 4003: The result must contain at least two columns: recipient,messagetext. Invalid SQL query: " + sql);
                        return responses;
                    }

                    OzApplicationSMS responseSms = new OzApplicationSMS();
                    // Columns map by position. Column 0 is the recipient and 1 the text, both
                    // trimmed. The optional columns 2 message type, 3 sender and 4 operator names
                    // are copied as they are, and columns beyond the fifth are ignored.
                    responseSms.Receiver = result[0].Trim();
                    responseSms.MessageData = result[1].Trim();

                    if (result.Length > 2)
                    {
                        responseSms.MessageType = result[2];
                    }
                    if (result.Length > 3)
                    {
                        responseSms.Sender = result[3];
                    }
                    if (result.Length > 4)
                    {
                        responseSms.OperatorNames = result[4];
                    }
                    responses.Add(responseSms);
                }
            }
            return responses;
        }

        /// <summary>
        /// Applies the configured value transformations to a value
        /// before it is placed into an SQL command.
        /// </summary>
        /// <param name="value">The value to be transformed</param>
        /// <returns>The transformed value</returns>
        String EscapeSqlValue(String value)
        {
            // A null value is returned as null instead of being transformed.
            if (value == null)
            {
                return value;
            }
            // The from and to arrays are rebuilt from the fields on every call and paired by
            // index. Each pair runs on the output of the previous one; with the defaults, a'b"c
            // becomes a''b""c.
            String[] sqlValueTransformationList = GetReplaceFrom();
            String[] sqlvalueTransformationTo = GetReplaceTo();
            for (int i = 0; i < sqlValueTransformationList.Length; i++)
            {
                // An empty search string is skipped because String.Replace throws on an empty
                // oldValue. Clearing a From setting therefore turns that pair off.
                if (String.IsNullOrEmpty(sqlValueTransformationList[i]))
                {
                    continue;
                }
                value = value.Replace(sqlValueTransformationList[i],
                    sqlvalueTransformationTo[i]);
            }
            return value;
        }

        /// <summary>
        /// Display the script file in an HTML dialog.
        /// </summary>
        /// <param name="filename">Name of the script file</param>
        /// <returns>The HTML content showing the script file</returns>
        private string DisplayScriptFile(string filename)
        {
            try
            {
                // The HTML holds a title and a table: a header cell with the file name, then a PRE
                // cell with one FONT element per script line.
                StringBuilder buffer = new StringBuilder();

                buffer.Append("<center><br>");
                buffer.Append("<FONT style='font-size:16px;font-weight:bold;font-color=#ef57dd'>Script file</FONT><br><br>");
                buffer.Append("<TABLE BORDER=1>");
                buffer.Append("<TR bgcolor=#ceceef><TD><b>" + filename + "</b></TD></TR>");
                buffer.Append("<TR BGCOLOR=#dedede><TD><PRE>");

                FileInfo scriptFileInfo = new FileInfo(filename);
                // A missing file returns plain error text instead of HTML.
                if (!scriptFileInfo.Exists)
                {
                    string msg = "ERROR 4006: Cannot find script file: " + filename;
                    SmsServer.Log(msg);
                    return msg;
                }
                String[] allLines;
                // Open the stream and read it back.
                using (TextReader tr = new StreamReader(filename))
                {
                    String totalContent = tr.ReadToEnd();
                    totalContent = totalContent.Replace("\r", "");
                    allLines = totalContent.Split('\n');
                }
                // Colour follows the first non-blank character: # comments are green, k, m and n
                // conditions are red and bold, and every other non-blank line, including s lines
                // and SQL, is #303060. Blank lines stay black. Line text is appended as it is, so
                // its indentation shows inside PRE.
                for (int i = 0; i < allLines.Length; i++)
                {
                    string line = allLines[i];
                    string fontColor = "black";
                    string extraOpen = "";
                    string extraClose = "";
                    if (line.Trim().Length > 0)
                    {
                        char firstChar = line.Trim()[0];
                        switch (firstChar)
                        {
                            case '#':
                                fontColor = "green";
                                break;
                            case 'k':
                            case 'm':
                            case 'n':
                                fontColor = "red";
                                extraOpen = "<B>";
                                extraClose = "</B>";
                                break;
                            case 'l':
                            default:
                                fontColor = "#303060";
                                break;
                        }
                    }
                    buffer.Append("<FONT COLOR='" + fontColor + "'>" + extraOpen);
                    buffer.Append(line);
                    buffer.Append(extraClose + "</FONT>\r\n");
                }
                buffer.Append("</PRE></TD></TR>");
                // The count is the number of pieces from the split, so a file ending with a
                // newline is reported one higher; 'a\nb\n' shows 3.
                buffer.Append("<TR bgcolor=#ceceef><TD><b>Total number of lines: " + allLines.Length + "</b></TD></TR>");
                buffer.Append("</TABLE>");
                return buffer.ToString();
            }
            catch (Exception ex)
            {
                // A failure while reading or building is returned as message text, so the menu
                // click still gets a string to show.
                String msg = "ERROR 4007: Cannot display script file. Reason: " + ex.Message;
                SmsServer.Log(msg);
                return msg;
            }
        }
        #endregion

        /// <summary>
        /// Writes the sample script only when nothing exists at fileName, so an edited script is
        /// not overwritten. The text is written as UTF-16 through Encoding.Unicode.
        /// </summary>
        private void MakeDefaultScript(String fileName)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(fileName);
                if (!fileInfo.Exists)
                {
                    using (StreamWriter sw = new StreamWriter(fileName, true, System.Text.Encoding.Unicode))
                    {
                        // Template entries are separated by blank lines, which is what
                        // GetResponses uses to end an entry's SQL lines. Entries are tested top to
                        // bottom, so the catch-all n.* entry comes last.
                        sw.Write(
@"###########################################################################
# Default script file for Autoreply configuraiton. This script
# is executed every time a new message is sent to the system 
# from a mobile phone
# 
# Entry:
#     One entry contains a single condition line that starts
#     with a condition option. The condition line is followed
#     by one or more action lines. Action lines contain SQL
#     commands. The entry is closed by an empty line  
#
# Condition options:
#     n - if the sender telephone number matches the pattern
#     m - it the message text matches the pattern
#     k - if the keyword matches the pattern. (The keyword is first word 
#         of the messages. The keyword is converted to uppercase)
#
# Action:
#     Each line contains an SQL command. Before the SQL commands: 
#     are executed on the database, the following words are replaced:
#     $originator - is replaced to the sender telephone number of the messages 
#     $sender - is replaced to the sender telephone number of the messages (an alias for originator)
#     $recipient - is replaced to the telephone number that received the message 
#     $receiver - is replaced to the telephone number that received the messages (an alias for recipient)
#     $messagedata - is replaced to the message text
#     $keyword - is replaced to the keyword in the message
#     $after - is replaced to the message the message text after the keyword in the message
#     $senttime - is replaced to the timestamp, that represents when the message was sent
#     $receivedtime - is replaced to the timestamp, that represents when the message was received
#     $messagetype - is replaced to the message type (in most cases this will be SMS:TEXT)
#     $id - is replaced to the unique string identifier of the message
#     $operator - is replaced to the name of the service provider connection that received the message
#     
# Response:
#     The SQL commands in the Action section can return one or more response messages. 
#     A response message is a row in the result set of the SQL select. A row in the result
#     set should contain the following columns:
#     recipient - The 1st column in the result set (Mandatory)
#     messageData - The 2nd column in the result set (Mandatory)
#     messageType - The 3rd column in the result set (Optional)
#     sender - The 4th column in the result set (Optional)
#     operatorNames - The 5th column in the result set (Optional)
#
# Comments:
#     The hashmark sign (#) marks a single line comment
###########################################################################

###########################################################################
#Condition: 
#    The sender number starts with +44
#Action: 
#    One SQL statement is specified. Before the statement
#    is executed the word '$sender' is resplaced to the
#    phone number of the person who sent the message to the
#    system.  
#

n^\+44.*
SELECT '$sender',messagetext FROM defaultresponse 

###########################################################################
#Condition: 
#    The message startes with the keyword: RED
#Action: 
#    Two SQL statements are executed, the first one
#    updates a database table, the second one returns a
#    response message

k^RED
UPDATE stats SET incoming = incoming+1 WHERE keyword='RED'; 
SELECT '$sender',messagetext from defaultresponse where keyword='RED'

###########################################################################
#Condition: 
#    Message text contains the word ALERT
#Action: 
#    Many messages will be sent to the recipients stored in 
#    the alertrecipients database table

m.*ALERT.*
SELECT recipients,'Alert, somebody broke in!' FROM alertrecipients

###########################################################################
#Condition: 
#    All incoming messages (coming from any phone number)
#Action: 
#    Select a response based on keyword

n.*
SELECT '$sender',messagetext from keywordresponse where keyword='$keyword'

");
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failure to create the file is only logged. OnInit carries on, and GetResponses
                // later reports the missing script.
                SmsServer.Log("ERROR 4004: Cannot create default script file " + fileName + ". " + ex.Message);
            }
        }

        #region Format conversion
        /// <summary>
        /// Returns a new three-element array on each call; index i pairs with the same index of
        /// GetReplaceTo in EscapeSqlValue.
        /// </summary>
        public string[] GetReplaceFrom()
        {
            return new String[] { sqlValueReplaceFrom1, sqlValueReplaceFrom2, sqlValueReplaceFrom3 };
        }

        public string[] GetReplaceTo()
        {
            return new String[] { sqlValueReplaceTo1, sqlValueReplaceTo2, sqlValueReplaceTo3 };
        }
        #endregion
        #region Logging to database operations
        /// <summary>
        /// Assigned to db.onLog in OnInit, so the database layer's messages reach the server log
        /// tagged INFO 4110.
        /// </summary>
        void SqlLog(String logEntry)
        {
            SmsServer.Log("INFO 4110: " + logEntry);
        }
        #endregion

        /// <summary>
        /// Turns a missing settings entry (null) into an empty string; a non-string value would
        /// throw InvalidCastException.
        /// </summary>
        private static string GetString(object o) { return (string)o ?? ""; }

        /// <summary>
        /// Code that is executed on startup
        /// </summary>
        public override void OnInit()
        {
            // Order matters here. Paths are set first, and saved settings are applied before db is
            // created so the configured type and connection string are used. The sample script is
            // then written at the default path, whatever SQLScriptFile says.
            configDir = SmsServer.GetConfigDir();
            configFileName = configDir + Path.DirectorySeparatorChar + "dbconnection.txt";
            String defaultScriptFileName = configDir + Path.DirectorySeparatorChar + "sqlscript.txt";
            scriptFileName = defaultScriptFileName;
            FileInfo fileInfo = new FileInfo(configFileName);
            // Without a saved settings file the field defaults stay in effect, including the
            // sentinel connection string, so no connection is attempted.
            if (fileInfo.Exists)
            {
                Hashtable table;
                SmsServer.LoadForm(ConfigFormName, configFileName, out table);
                SetConfigData(table);
            }
            MakeDefaultScript(defaultScriptFileName);
            RegisterMenuItems();

            db = new ozSQL(ozSQL.getConnectionType(connectionType),
                     connectionString, null, new object());
            db.onLog = new onLogType(SqlLog);

            // Connects at startup only when the connection string differs from the sentinel. An
            // empty DBConnectionString setting also differs from it, so a connect is attempted in
            // that case too.
            if (connectionString != DefaultConnectionString)
            {
                ConnectToDatabase();
            }
        }

        /// <summary>
        /// Form name used to load and save the settings file. GetFormWithSettings returns it to the
        /// host so the matching form is shown.
        /// </summary>
        const String ConfigFormName = "zalreTix.Form1";

        /// <summary>
        /// Tells whether a tab of the configuration form is visible
        /// </summary>
        /// <returns></returns>
        public override bool OnGetConfigFormTabVisibility(String tabName)
        {
            // Every tab name, listed or not, is reported as visible.
            switch (tabName)
            {
                case "General": return true;
                case "ServicePeriod": return true;
                case "Logging": return true;
                case "Advanced": return true;
                default: return true;
            }
        }

        /// <summary>
        /// Describes the application
        /// </summary>
        /// <returns></returns>
        public override OzApplicationDescription OnGetDescription()
        {
            // Fills the fixed texts the server shows for this application; the short description
            // is built from four pieces.
            OzApplicationDescription appDescription = new OzApplicationDescription();
            appDescription.ServiceName = "Autoreply database";
            appDescription.ServiceIcon80X56 = "dbreply.gif";
            appDescription.ServiceDescription = "This is an autoreply " +
                "application, that allows you to setup keywords that " +
                "trigger SQL queries in a database. SQL queries can " +
                "return response messages based on information " +
                "in database tables. (Hint: A keyword is the first " +
                "word in the SMS message.)";
            appDescription.ServiceDescriptionShort = "An autoreply ";
            appDescription.ServiceDescriptionShort += "application that ";
            appDescription.ServiceDescriptionShort += "interacts with your ";
            appDescription.ServiceDescriptionShort += "database.";
            appDescription.ServiceGroup = "Incoming SMS message processing and autoresponding services";
            appDescription.LicenceName = "ARD";
            return appDescription;
        }

        #region Menu Items
        /// <summary>
        /// These names must match the strings OnMenuItemClick and OnFormPost compare against.
        /// </summary>
        private void RegisterMenuItems()
        {
            SmsServer.RegisterMenuItem("Database setup", true, true);
            SmsServer.RegisterMenuItem("Script file", true, true);
        }

        /// <summary>
        /// THe user clicked a menu item
        /// </summary>
        /// <param name="menuItemName"></param>
        /// <returns></returns>
        public override object OnMenuItemClick(string menuItemName)
        {
            // Returns a settings Hashtable for the setup form, an HTML string for the script view,
            // and an empty string for any other name.
            switch (menuItemName)
            {
                case "Database setup": return GetFormWithSettings();
                case "Script file": return DisplayScriptFile(scriptFileName);
                default: return "";
            }
        }

        /// <summary>
        /// Event when the user submits a form
        /// </summary>
        /// <param name="postData">The posted settings configurations form</param>
        /// <returns>The settings form as a hash table</returns>
        public override object OnFormPost(Hashtable postData, string menuItemName)
        {
            // Only the setup form is handled. The posted values are saved to the settings file and
            // applied to the fields. Unless the connection string is still the sentinel, they are
            // then used to reconnect, and the refreshed settings are returned for display.
            if (menuItemName == "Database setup")
            {
                SmsServer.SaveForm(ConfigFormName, configFileName, postData);
                SetConfigData(postData);
                if (connectionString != DefaultConnectionString)
                {
                    ConnectToDatabase();
                }
                return GetFormWithSettings();
            }

            return "";
        }

        private Hashtable GetFormWithSettings()
        {
            // GetConfigData builds a fresh table on each call, so adding formName cannot collide
            // with an existing key.
            Hashtable config = GetConfigData();
            config.Add("formName", ConfigFormName);
            return config;
        }

        private void SetConfigData(Hashtable configData)
        {
            // Keys are looked up in upper case, so the table passed in must use upper-case keys.
            // GetString turns a missing key into an empty field; an absent SQLScriptFile, for
            // example, sets scriptFileName to an empty string.
            connectionString = GetString(configData["DBConnectionString".ToUpper()]);
            connectionType = GetString(configData["DBConnectionType".ToUpper()]);
            dateFormatString = GetString(configData["DateFormatString".ToUpper()]);

            scriptFileName = GetString(configData["SQLScriptFile".ToUpper()]);

            sqlValueReplaceFrom1 = GetString(configData["SQLVALUEREPLACEFROM1".ToUpper()]);
            sqlValueReplaceTo1 = GetString(configData["SQLVALUEREPLACETO1".ToUpper()]);
            sqlValueReplaceFrom2 = GetString(configData["SQLVALUEREPLACEFROM2".ToUpper()]);
            sqlValueReplaceTo2 = GetString(configData["SQLVALUEREPLACETO2".ToUpper()]);
            sqlValueReplaceFrom3 = GetString(configData["SQLVALUEREPLACEFROM3".ToUpper()]);
            sqlValueReplaceTo3 = GetString(configData["SQLVALUEREPLACETO3".ToUpper()]);
        }

        private Hashtable GetConfigData()
        {
            // The first four keys are written in mixed case and the replace pairs in upper case;
            // these are the names the settings form receives.
            Hashtable configData = new Hashtable();
            configData.Add("DBConnectionString", connectionString);
            configData.Add("DBConnectionType", connectionType);
            configData.Add("DateFormatString", dateFormatString);

            configData.Add("SQLScriptFile", scriptFileName);

            configData.Add("SQLVALUEREPLACEFROM1", sqlValueReplaceFrom1);
            configData.Add("SQLVALUEREPLACETO1", sqlValueReplaceTo1);
            configData.Add("SQLVALUEREPLACEFROM2", sqlValueReplaceFrom2);
            configData.Add("SQLVALUEREPLACETO2", sqlValueReplaceTo2);
            configData.Add("SQLVALUEREPLACEFROM3", sqlValueReplaceFrom3);
            configData.Add("SQLVALUEREPLACETO3", sqlValueReplaceTo3);

            return configData;
        }
        #endregion


        /// <summary>
        /// The application is shutting down
        /// </summary>
        public override void OnShutdown()
        {
            // Requires db to have been created by OnInit.
            DisConnectFromDatabase();
        }

        /// <summary>
        /// An incoming SMS is received the first parameter are the data of the
        /// received SMS. The application can answer by filling in the second
        /// parameter.
        /// </summary>
        /// <param name="sms">At the application is configured to accept
        /// messages that meet specified conditions the ones that
        /// fits the conditions are passed to this parameter</param>
        /// <param name="responseSms">If a response sms is needed, it has to be
        /// specified in this object server will send this message. If
        /// the application handled this message, and no response message
        /// should be sent null has to be specified</param>
        /// <returns>Returns whether the application handled the sms (if true)
        /// or not (if false)</returns>
        public override bool OnMessageReceviedSendResponse(OzApplicationSMS sms, out OzApplicationSMS responseSms)
        {
            // As an out parameter, responseSms must be assigned before any return.
            responseSms = new OzApplicationSMS();
            // Connects on demand when the startup connect was skipped or the connection is no
            // longer open.
            if (!IsConnectedToDatabase())
            {
                if (!ConnectToDatabase())
                {
                    return false;
                }
            }

            // Fallback response addressed back to the sender with no text. It remains the response
            // only if an exception escapes below.
            OzApplicationSMS sms1 = new OzApplicationSMS();
            sms1.Receiver = sms.Sender;
            responseSms = sms1;
            try
            {
                OzApplicationSMS[] responses = GetResponses(sms);
                // All replies except the last are sent directly, and the last becomes the out
                // response for the server to send. With three replies, indices 0 and 1 go through
                // SendMessage and index 2 is returned; with none, null means no reply is sent.
                for (int i = 0; i < responses.Length - 1; i++)
                {
                    SmsServer.SendMessage(responses[i]);
                }
                responseSms = responses.Length > 0 ? responses[responses.Length - 1] : null;
            }
            catch (Exception ex)
            {
                SmsServer.Log("ERROR 4001: Cannot create response SMS messages. " + ex.Message);
            }
            // The message counts as handled once the connection check passes, even when no reply
            // was built.
            return true;
        }
    }
}
