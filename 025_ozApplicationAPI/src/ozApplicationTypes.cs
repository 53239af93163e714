/*
 * Supplies the message type, the description record and a default base class for applications run
 * by a host, plus the host-side IApplication contract. OzApplicationEventsImpl implements every
 * IApplicationEvents member with neutral defaults that subclasses override. DoInit must come
 * first: it stores the host in SmsServer and then calls the parameterless OnInit, so overrides can
 * use SmsServer from OnInit onward. IApplication gives the application menus, sending, logging,
 * form persistence and message parsing.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CyneTra;

namespace ozApplicationAPI
{
    /// <summary>
    /// A plain data holder with public fields and no validation, so any field may be null or empty.
    /// </summary>
    public class OzApplicationSMS
    {
        // displayformat for sms texting
        public enum DisplayFormat {FORMAT_SENDER_INFO, FORMAT_RECEIVER_INFO, FORMAT_CSV};

        public string MessageId;
        public string MessageType;
        public string Sender;
        public string Receiver;
        public string MessageData;
        public DateTime SentTime;
        public DateTime ReceivedTime;
        public string OperatorNames;
        public string CallbackId;
        public string Tag;
        public string Tag2; 
        public string ErrorMessage;

        /// <summary>
        /// Method which returns the user-level keyword (remove all blank), e.g. QUOTE Intruder Alarm, => QUOTE
        /// </summary>
        public string GetKeyWord()
        {
            // MessageData must not be null here, because Trim is called on it directly.
            string key = MessageData.Trim(); // remove the blanks
            string ret = "";
            if (key.Length > 0)
            {
                // For example, "QUOTE Intruder Alarm" trims unchanged, the space is found at index
                // 5, and Substring gives "QUOTE".
                int tempPos = key.IndexOfAny(new Char[] {' ', '.', ',', ';', '!', ':', '\n', '\r'});
                // A separator at index 0, as in ".abc def", gives tempPos 0, so the whole trimmed
                // text ".ABC DEF" becomes the keyword.
                if (tempPos > 0) 
                    ret = key.Substring(0, tempPos);
                    else
                    ret = key;

                ret = ret.ToUpper(); // convert to upper case
            }
            return ret;
        }

        public override string ToString()
        {
            return ToString(OzApplicationSMS.DisplayFormat.FORMAT_SENDER_INFO);
        }

        public string ToString(OzApplicationSMS.DisplayFormat format)
        {
            switch (format)
            {
                case DisplayFormat.FORMAT_SENDER_INFO:
                {
                    // The DateTime values are concatenated using their default ToString, which
                    // follows the current culture's format.
                    string strOut = SentTime + ", " +  Sender +", " + MessageData;
                    return strOut;
                }

                case DisplayFormat.FORMAT_RECEIVER_INFO:
                {
                    string strOut = ReceivedTime + ", " + Receiver + ", " + MessageData;
                    return strOut;
                }

                default:
                {
                    // Produces six quoted, comma-separated fields in a fixed order. Only
                    // MessageData has its embedded quotes prefixed with a backslash.
                    string dbfields = "\"" + MessageId + "\",\"" + SentTime + "\",\"" + ReceivedTime + "\",\"" 
                                   + Sender + "\",\"" + Receiver + "\",\"" + MessageData.Replace("\"", "\\\"") + "\""; 
                    return dbfields;
                }
            }
        }

    }


    /// <summary>
    /// This is the application description
    /// </summary>
    public class OzApplicationDescription
    {
        /// <summary>
        /// These are defaults shown when a subclass does not override OnGetDescription.
        /// </summary>
        public string ServiceName = "Sample Application";
        public string ServiceIcon80X56 = "appicon.gif";
        public string ServiceDescription = "This is a sample application";
        public string ServiceDescriptionShort = "This is sample application";
        public string ServiceGroup = "General applications";
        public string LicenceName = "ALL";
    }


    public class OzApplicationEventsImpl : IApplicationEvents
    {
        protected IApplication SmsServer;
        /// <summary>
        /// Both flags start true and can be changed only by subclasses through the protected
        /// setters.
        /// </summary>
        private bool allowedByAll = true;
        private bool allowedInTrial = true;

         /// <summary>
         /// Hook for subclasses. It runs once SmsServer has been assigned.
         /// </summary>
         public virtual void OnInit() {}

        public virtual void OnEnable() {}

        public virtual void OnDisable() {}

        public virtual void OnShutdown() {}

        /// <summary>
        /// This method is not virtual, so the order is fixed: the server reference is stored first,
        /// and then OnInit runs.
        /// </summary>
        public void DoInit(IApplication myServer)
        {
            SmsServer = myServer; 
            OnInit();
        }

        public virtual OzApplicationDescription OnGetDescription()
        {
            return new OzApplicationDescription();
        }

        /// <summary>
        /// Registers "About" in both the main and quick menus, which the About case in
        /// OnMenuItemClick answers. It dereferences SmsServer, so DoInit must have run first.
        /// </summary>
        public virtual void OnInit(IApplication myServer)
        {
            SmsServer.RegisterMenuItem("About", true, true);
        }

        public virtual bool OnMessageReceived(OzApplicationSMS sms) 
        {
            return true;
        }
               

        public virtual bool OnMessageDeliveredToNetwork(OzApplicationSMS sms) 
        {
            return true;
        }

        public virtual bool OnMessageDeliveredToHandset(OzApplicationSMS sms) 
        {
            return true;
        }

        public virtual bool OnMessageDeliveryFailed(OzApplicationSMS sms) 
        {
            return true;
        }

        /// <summary>
        /// By default it sends no reply: the out value is null and the result is false.
        /// </summary>
        public virtual bool OnMessageReceviedSendResponse(OzApplicationSMS sms, out OzApplicationSMS responseSms)
        {
            responseSms = null;
            return false;
        }

        /// <summary>
        /// Returns the About text, or an empty string for any other menu name.
        /// </summary>
        public virtual object OnMenuItemClick(string menuItemName)
        {
            switch (menuItemName)
            {
                case "About": return "This is a demo application";
                default: return "";
            }
        }

        public virtual object OnFormPost(Hashtable postData, string menuItemName)
        {
            return "";
        }

        public virtual bool OnWebRequest(System.Net.HttpListenerContext context)
        {
            // Returns false, so the default implementation does not handle web requests.
            return false;
        }

        public virtual bool OnGetConfigFormTabVisibility(string tabName)
        {
            // All configuration tabs are visible by default.
            return true;
        }

        public bool AllowedByAll
        {
            get { return allowedByAll; }
            protected set { allowedByAll = value; }
        }

        public bool AllowedInTrial
        {
            get { return allowedInTrial; }
            protected set { allowedInTrial = value; }
        }
        
        public virtual Form OnGetFormControl(string formName)
        {
            // A null result means the application supplies no form with that name.
            return null;
        }

        public virtual void OnConfigure(ozHashtable settings)
        {
        }
    }  

    /// <summary>
    /// Services the host offers to an application through the SmsServer reference.
    /// </summary>
    public interface IApplication
    {

        void RegisterMenuItem(string menuItemName, bool mainMenu, bool quickMenu);
        void UnRegisterMenuItem(string menuItemName);
        string SendMessage(OzApplicationSMS sms);

        bool  CanLogMsgs { get; }
        bool  CanLogComm { get; }

        string GetConfigDir();
        string GetInstanceName();
        void Log(string logEntry);

        DateTime GetStartDate();
        DateTime GetStopDate();

        bool ServiceExpired();
        bool ServiceNotStarted();
        bool ServiceRunning();

        void CacheForm(Form form1);
        bool LoadForm(Form form1, string fileName);
        bool SaveForm(Form form1, string fileName);
        /// <summary>
        /// These overloads persist settings by form name as a Hashtable, without a Form instance.
        /// </summary>
        bool LoadForm(string formName, string fileName, out Hashtable settings);
        bool SaveForm(string formName, string fileName, Hashtable settings);

        bool ParseMessagesAndSend(string text);
        /// <summary>
        /// Parsed messages are returned through the out array, and the bool reports whether parsing
        /// succeeded.
        /// </summary>
        bool ParseMessages(string text, out OzApplicationSMS[] messages);

    }
}
