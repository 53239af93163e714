using System;
using System.Collections.Generic;
using System.Linq;
using ozReportingAPI;

namespace ozSMSServer
{
    /// <summary>
    /// The server's admin side: the reporting plugins, the HTTP admin on 127.0.0.1:ListenGUI and the
    /// remote clients' TcpChannel on 127.0.0.1:RemotingPort (each only when its port is set).
    /// </summary>
    public partial class SmsServer
    {
        public readonly List<ReportingHost> Reporting = new List<ReportingHost>();
        private readonly List<Type> reportingPlugins = new List<Type>();
        private HttpAdmin httpAdmin;
        private RemoteSMSClientFactory remoteClients;

        /// <summary>
        /// The account the name and password log in: the admin account, or a user by its Username/Password
        /// settings (its user name comes back); null when refused.
        /// </summary>
        public string Authenticate(string username, string password, out bool isAdmin)
        {
            isAdmin = AdminUsername.Length > 0 && username == AdminUsername && password == AdminPassword;
            if (isAdmin)
            {
                return username;
            }
            lock (Lock)
            {
                UserHost user = Users.Values.FirstOrDefault(u => u.Settings.GetString("Username").Length > 0
                    && u.Settings.GetString("Username") == username && u.Settings.GetString("Password") == password);
                return user == null ? null : user.Name;
            }
        }

        private void StartAdmin()
        {
            foreach (Type type in reportingPlugins)
            {
                Reporting.Add(new ReportingHost(this, (OzReportingEventsImpl)Activator.CreateInstance(type)));
            }
            if (Engine.ListenGUI > 0)
            {
                httpAdmin = new HttpAdmin(this, Engine.ListenGUI);
                Logger.Log("Admin pages on " + ProductUrl);
            }
            int port;
            if (int.TryParse(EngineSettings.GetString("RemotingPort"), out port) && port > 0)
            {
                remoteClients = RemoteSMSClientFactory.Open(this, port);
                Logger.Log("Remote clients on tcp://127.0.0.1:" + port + "/" + RemoteSMSClientFactory.Uri);
            }
        }

        private void StopAdmin()
        {
            if (httpAdmin != null)
            {
                httpAdmin.Stop();
            }
            if (remoteClients != null)
            {
                remoteClients.Close();
            }
            foreach (ReportingHost reporting in Reporting)
            {
                reporting.Plugin.OnShutdown();
            }
            Reporting.Clear();
        }
    }
}
