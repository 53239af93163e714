using System.Text;
using System.Windows.Forms;
using CyneTra;

namespace ozConnectionAPI
{
    /// <summary>
    /// Describes a connection type to the server and its configuration pages.
    /// </summary>
    public class OzConnectionDescription
    {
        public string ServiceProviderConnectionName = "";
        public string ServiceProviderProtocol = "";
        public string ServiceProviderConnectionDescription = "";
        public string ServiceProviderConnectionIcon80X56 = "";
        public string Page = "";
        public string LicenceName = "";
        public int Order;
    }

    /// <summary>
    /// Base class for connection plugins: every event has a harmless default, so a plugin
    /// overrides only what it handles. The server calls DoInit, then OnConfigure, OnConnect,
    /// OnSubmit (and OnPoll when polling), OnDisconnect and OnShutdown.
    /// </summary>
    public class OzConnectionEventsImpl
    {
        /// <summary>
        /// The server; null while the plugin is only asked for its description or form.
        /// </summary>
        public IConnection SmsServer;

        public OzConnectionDescription Description = new OzConnectionDescription();

        /// <summary>
        /// SmsServer is assigned before OnInit, so overrides of OnInit can already use the server.
        /// </summary>
        public void DoInit(IConnection myServer)
        {
            SmsServer = myServer;
            OnInit();
        }

        public virtual void OnInit() {}

        public virtual void OnLoaded(string assemblyPath) {}

        /// <summary>
        /// Called when the driver starts, before it connects.
        /// </summary>
        public virtual void OnStart() {}

        public virtual void OnShutdown() {}

        public virtual Form OnGetConfigformControl()
        {
            return null;
        }

        public virtual string OnGetConfigFormControlName()
        {
            return "";
        }

        public virtual string OnGetNiceName()
        {
            return SmsServer == null ? "" : SmsServer.NiceName;
        }

        /// <summary>
        /// Settings come from the configuration form; problems are appended to error.
        /// </summary>
        public virtual void OnConfigure(ozHashtable settings, StringBuilder error) {}

        /// <summary>
        /// 1 connected, 0 failed.
        /// </summary>
        public virtual int OnConnect()
        {
            return 1;
        }

        public virtual void OnDisconnect() {}

        /// <summary>
        /// Called every second while idle, and on the interval given to SmsServer.StartPolling.
        /// </summary>
        public virtual void OnPoll() {}

        /// <summary>
        /// 0 sent, 1 failed (errorCode and errorMessage tell why), 2 pending: the result follows
        /// through SmsServer.OnSubmitAccepted or OnSubmitRejected.
        /// </summary>
        public virtual int OnSubmit(OzConnectionSMS sms, ref int errorCode, ref string errorMessage)
        {
            errorMessage = "This connection cannot send messages.";
            return 1;
        }

        /// <summary>
        /// Whether the server is to split long text into segments before OnSubmit.
        /// </summary>
        public virtual bool SendSegmented()
        {
            return false;
        }

        /// <summary>
        /// Whether text is to be handed over as binary (Udh/Ud, Encoded set).
        /// </summary>
        public virtual bool SendTextAsBinary()
        {
            return false;
        }

        public virtual bool SendMultipartTextAsBinary()
        {
            return false;
        }

        public virtual bool SendUnicodeTextAsBinary()
        {
            return false;
        }
    }
}
