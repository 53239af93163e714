using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ozDatabase;
using ozReportingAPI;

namespace ozSMSServer
{
    /// <summary>
    /// The IOzReporting a reporting plugin (012) is handed: its menu items for the admin pages, a config dir
    /// under Reporting/INSTANCE/ (with a trailing separator: 012 appends its file name), and the engine's
    /// SQL logging database and date format as the parameters "reportDBConn" and "dateFormat".
    /// </summary>
    public class ReportingHost : IOzReporting
    {
        public readonly SmsServer Server;
        public readonly OzReportingEventsImpl Plugin;
        // menu item -> admin only
        public readonly Dictionary<string, bool> MenuItems = new Dictionary<string, bool>();
        private ozSQL database;

        public ReportingHost(SmsServer server, OzReportingEventsImpl plugin)
        {
            Server = server;
            Plugin = plugin;
            Directory.CreateDirectory(GetConfigDir());
            Plugin.DoInit(this);
        }

        public void RegisterMenuItem(IOzReportingEvents sender, string menuItemName, bool adminonly)
        {
            MenuItems[menuItemName] = adminonly;
        }

        public string GetConfigDir()
        {
            return Path.Combine(Path.Combine(Server.ConfigDir, "Reporting"), Plugin.GetInstanceName()) + Path.DirectorySeparatorChar;
        }

        public bool LoadForm(Form Form1, string fileName)
        {
            return UserHost.LoadFormFile(Form1, fileName);
        }

        public bool SaveForm(Form Form1, string fileName)
        {
            return UserHost.SaveFormFile(Form1, fileName);
        }

        /// <summary>
        /// "reportDBConn": an ozSQL on the engine's DbProviderType/DbConnectionString (null while no connection
        /// string is set); "dateFormat": SQLDateTimeFormat, "yyyy-MM-dd HH:mm:ss" when not set; any other name:
        /// the engine setting of that name.
        /// </summary>
        public object GetParameter(string parametername)
        {
            switch (parametername)
            {
                case "reportDBConn":
                    if (database == null && !string.IsNullOrEmpty(Server.Engine.DbConnectionString))
                    {
                        database = new ozSQL(ozSQL.getConnectionType(Server.Engine.DbProviderType ?? ""), Server.Engine.DbConnectionString, Server.Logger, new object());
                    }
                    return database;
                case "dateFormat":
                    return string.IsNullOrEmpty(Server.Engine.SqlDateTimeFormat) ? "yyyy-MM-dd HH:mm:ss" : Server.Engine.SqlDateTimeFormat;
                default:
                    return Server.EngineSettings[parametername];
            }
        }

        public void Log(string logEntry)
        {
            Server.Logger.Log(Plugin.GetInstanceName() + ": " + logEntry);
        }

        /// <summary>
        /// The server has no translations: the text stays as it is.
        /// </summary>
        public string Tr(IOzReportingEvents sender, string texttotranslate)
        {
            return texttotranslate;
        }
    }
}
