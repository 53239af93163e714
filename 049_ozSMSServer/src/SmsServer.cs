/*
 * Builds the server in a fixed order in Start: settings file, logger, plugin search, address book,
 * one object per settings section in file order, the net.tcp service, then the admin side; Stop
 * takes them down with the logger last. Drivers, users and routes live in dictionaries and a list
 * guarded by Lock. Submit and Receive walk the route table under that lock only to pick targets,
 * then hand messages to drivers or users after releasing it. Copies for extra targets are made by
 * a record round trip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using CyneTra;
using CyvaRix;
using CyvaRix.Config;
using CyvaRix.Config.Driver;
using CyvaRix.Config.User;
using ozApplicationAPI;
using ozConnectionAPI;
using ozReportingAPI;

namespace ozSMSServer
{
    /// <summary>
    /// The back end: reads its settings file, finds the plugins beside it, creates the drivers, users and
    /// routes the file names, routes messages between them and serves IWebserviceAPI over net.tcp.
    /// </summary>
    public partial class SmsServer
    {
        public const string SettingsFileName = "ozSMSServer.conf";
        public const string ProductName = "ozSMSServer";
        /// <summary>
        /// The assembly's version string, passed to every logger NewLogger makes.
        /// </summary>
        public static readonly string ProductVersion = typeof(SmsServer).Assembly.GetName().Version.ToString();
        /// <summary>
        /// CodeBase is a URI; LocalPath turns it into a file path. FindPlugins searches this
        /// directory.
        /// </summary>
        public static readonly string ExeDirectory = Path.GetDirectoryName(new Uri(typeof(SmsServer).Assembly.CodeBase).LocalPath);

        /// <summary>
        /// Application plugins announce no UserTypes; their description's LicenceName tells which they are.
        /// </summary>
        public static readonly Dictionary<string, UserTypes> UserTypeByLicenceName = new Dictionary<string, UserTypes>
        {
            { "FWD", UserTypes.Forwarder }, { "FTP", UserTypes.Ftp }, { "ARD", UserTypes.AutoreplyDatabase },
            { "ASP", UserTypes.Asp }, { "OMS", UserTypes.Oms }, { "RSS", UserTypes.Rss }, { "SNQ", UserTypes.SnmpQuery },
            { "SST", UserTypes.SmsToSnmpTrap }, { "SNA", UserTypes.SnmpAgent }, { "SNT", UserTypes.SnmpTrap }
        };

        public readonly string ConfigDir;
        /// <summary>
        /// Guards Drivers, Users and Routes; it is held only while choosing targets or changing the
        /// rosters, never while a driver or user handles a message.
        /// </summary>
        public readonly object Lock = new object();
        /// <summary>
        /// Null until Start; FindPlugins and every create method log through it.
        /// </summary>
        public OzLogger Logger;
        public ozHashtable EngineSettings = new ozHashtable();
        public ConfigEngine Engine = new ConfigEngine();
        /// <summary>
        /// Later plugins for the same protocol replace earlier ones; protocol names compare without
        /// case.
        /// </summary>
        public readonly Dictionary<string, Type> DriverPlugins = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<UserTypes, Type> UserPlugins = new Dictionary<UserTypes, Type>();
        public readonly Dictionary<string, DriverHost> Drivers = new Dictionary<string, DriverHost>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Names compare without case, so "Gsm1" and "gsm1" are one driver or user.
        /// </summary>
        public readonly Dictionary<string, UserHost> Users = new Dictionary<string, UserHost>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Order is priority: Submit and Receive take routes first to last, and Renumber keeps each
        /// Position equal to its index.
        /// </summary>
        public readonly List<RouteEntry> Routes = new List<RouteEntry>();
        public Uri ServiceUri;
        private ServiceHost serviceHost;

        public SmsServer(string configDir)
        {
            // A relative directory is resolved against the current directory at construction time.
            ConfigDir = Path.GetFullPath(configDir);
        }

        public string AdminUsername { get { return EngineSettings.GetString("AdminUsername"); } }

        public string AdminPassword { get { return EngineSettings.GetString("AdminPassword"); } }

        /// <summary>
        /// Without an admin port the URL has no port.
        /// </summary>
        public string ProductUrl { get { return Engine.ListenGUI > 0 ? "http://127.0.0.1:" + Engine.ListenGUI + "/" : "http://127.0.0.1/"; } }

        public void Start()
        {
            // Mono adds pool threads only slowly: drivers' HTTP requests would wait in its ServicePointScheduler.
            ThreadPool.SetMinThreads(32, 32);
            string file = Path.Combine(ConfigDir, SettingsFileName);
            // A missing file gives an empty configuration: default engine settings and no drivers,
            // users or routes.
            ServerConfigFile config = File.Exists(file) ? ServerConfigFile.Load(file) : new ServerConfigFile();
            EngineSettings = config.Engine;
            Engine = ConfigMapper.FromSettings(EngineSettings, new ConfigEngine());
            // Made before the plugin search, which logs unusable plugins through it.
            Logger = NewLogger("ozSMSServer");
            Logger.Log("Starting with " + ConfigDir);
            // Servers in one process (the tests) search one after the other: plugins build forms as they are made.
            lock (typeof(SmsServer))
            {
                FindPlugins();
            }
            StartAddressbook();
            // Routes refer to drivers and users by name only when a message is routed, so sections
            // may come in any order.
            foreach (ServerConfigFile.Section section in config.Sections)
            {
                OperationResult result = Create(section);
                // A failed section is logged and skipped; startup goes on.
                if (!result.Result)
                {
                    Logger.Log("[" + section.Kind + " " + section.Name + "]: " + string.Join(" ", result.Errors));
                }
            }
            // An ApiPort of 0 or below falls back to 9500.
            ServiceUri = new Uri("net.tcp://127.0.0.1:" + (Engine.ApiPort > 0 ? Engine.ApiPort : 9500) + "/");
            serviceHost = new ServiceHost(typeof(WebserviceAPI), ServiceUri);
            serviceHost.AddServiceEndpoint(typeof(IWebserviceAPI), new NetTcpBinding(SecurityMode.None), "");
            serviceHost.Description.Behaviors.Add(new WebserviceAPI.Provider(this));
            // If this throws, Start throws with the drivers and users already started.
            serviceHost.Open();
            Logger.Log("Serving " + ServiceUri);
            StartAdmin();
        }

        public void Stop()
        {
            if (serviceHost != null)
            {
                // Abort closes the host at once instead of waiting for calls in progress; it is
                // null when Start did not get this far.
                serviceHost.Abort();
            }
            StopAdmin();
            lock (Lock)
            {
                // Users are shut down before drivers, all under Lock, and both rosters are emptied
                // afterwards.
                foreach (UserHost user in Users.Values)
                {
                    user.Shutdown();
                }
                foreach (DriverHost driver in Drivers.Values)
                {
                    driver.Shutdown();
                }
                Users.Clear();
                Drivers.Clear();
            }
            StopAddressbook();
            Logger.Log("Stopped.");
            // Stopped last, after its final entry.
            Logger.StopAndWait();
        }

        /// <summary>
        /// A started logger writing to ConfigDir/Logs/NAME.txt and keeping its latest lines for the *GetLog calls.
        /// </summary>
        public OzLogger NewLogger(string name)
        {
            OzLogger logger = new OzLogger(ProductName, ProductVersion, name);
            ozHashtable settings = new ozHashtable();
            settings["LogDirectory"] = Path.Combine(ConfigDir, "Logs");
            logger.Init(settings);
            // Started before it is returned, so callers can log at once.
            logger.StartAndWait();
            return logger;
        }

        public static List<string> LogLines(OzLogger logger)
        {
            StringBuilder text = new StringBuilder();
            logger.LogReadLogCache(text);
            // Splitting on CR and LF and dropping empty entries turns "a\r\nb" into two lines, not
            // three.
            return text.ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// Connection and application plugins are the public types deriving the plugin bases in the assemblies
        /// beside the server; a driver plugin is known by its Description.ServiceProviderProtocol.
        /// </summary>
        private void FindPlugins()
        {
            // Only the top level of the server's own directory is searched.
            foreach (string file in Directory.GetFiles(ExeDirectory, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // When some types cannot load, the ones that did are still used; the failed
                    // ones are null and are dropped.
                    types = e.Types.Where(t => t != null).ToArray();
                }
                catch (Exception)
                {
                    // Files that cannot be loaded as assemblies are skipped without a log entry.
                    continue;
                }
                foreach (Type type in types)
                {
                    // Activator.CreateInstance below needs a public concrete type with a
                    // parameterless constructor.
                    if (type.IsAbstract || !type.IsPublic || type.GetConstructor(Type.EmptyTypes) == null)
                    {
                        continue;
                    }
                    try
                    {
                        if (typeof(OzConnectionEventsImpl).IsAssignableFrom(type))
                        {
                            OzConnectionEventsImpl plugin = (OzConnectionEventsImpl)Activator.CreateInstance(type);
                            // This instance exists only to read its Description; CreateDriver
                            // makes a fresh one for each driver.
                            plugin.OnInit();
                            if (!string.IsNullOrEmpty(plugin.Description.ServiceProviderProtocol))
                            {
                                DriverPlugins[plugin.Description.ServiceProviderProtocol] = type;
                            }
                        }
                        else if (typeof(OzApplicationEventsImpl).IsAssignableFrom(type))
                        {
                            UserTypes userType;
                            OzApplicationEventsImpl plugin = (OzApplicationEventsImpl)Activator.CreateInstance(type);
                            // A LicenceName not in UserTypeByLicenceName leaves the plugin unused;
                            // Standard users need no plugin.
                            if (UserTypeByLicenceName.TryGetValue(plugin.OnGetDescription().LicenceName, out userType))
                            {
                                UserPlugins[userType] = type;
                            }
                        }
                        else if (type.IsSubclassOf(typeof(OzReportingEventsImpl)))
                        {
                            // Only the type is kept here; StartAdmin creates one instance of each.
                            reportingPlugins.Add(type);
                        }
                    }
                    catch (Exception e)
                    {
                        // A constructor or init that throws disables that type only; the search
                        // goes on.
                        Logger.Log("Plugin " + type.FullName + " not usable: " + e.Message);
                    }
                }
            }
            Logger.Log("Drivers: " + string.Join(", ", DriverPlugins.Keys) + "; users: " + string.Join(", ", UserPlugins.Keys));
        }

        /// <summary>
        /// The DriverTypes whose settings class the protocol's ConfigDriver.Create gives, or null.
        /// </summary>
        public static DriverTypes? DriverTypeOf(string protocol)
        {
            // Finds the enum value whose ConfigDriver settings class has the same runtime type as
            // the protocol's; when two values share a class, the first in enum order wins.
            Type configType;
            try
            {
                configType = ConfigDriver.Create(protocol).GetType();
            }
            catch (Exception)
            {
                // A protocol ConfigDriver cannot create has no driver type.
                return null;
            }
            foreach (DriverTypes type in Enum.GetValues(typeof(DriverTypes)))
            {
                if (ConfigDriver.Create(type).GetType() == configType)
                {
                    return type;
                }
            }
            return null;
        }

        private OperationResult Create(ServerConfigFile.Section section)
        {
            switch (section.Kind)
            {
                case "driver":
                    OperationResult result = CreateDriver(section.Name, section.Settings.GetString("Protocol"), section.Settings);
                    if (result.Result)
                    {
                        // Without an Autoconnect setting the driver starts; with one, its on or
                        // off value decides.
                        if (section.Settings["Autoconnect"] == null || ConfigMapper.OnOff(section.Settings, "Autoconnect"))
                        {
                            Drivers[section.Name].Start();
                        }
                    }
                    return result;
                case "user":
                    UserTypes type;
                    try
                    {
                        // Case-insensitive; a missing Type throws ArgumentNullException, which
                        // derives from ArgumentException and is caught here too.
                        type = (UserTypes)Enum.Parse(typeof(UserTypes), section.Settings.GetString("Type"), true);
                    }
                    catch (ArgumentException)
                    {
                        return OperationResult.OperationFailedResult("Unknown user type '" + section.Settings.GetString("Type") + "'.");
                    }
                    OperationResult created = CreateUser(section.Name, type, section.Settings);
                    if (created.Result)
                    {
                        Users[section.Name].Start();
                    }
                    return created;
                case "route":
                    RouteEntry route = ConfigMapper.FromSettings(section.Settings, new RouteEntry());
                    // The section name overrides any Name in the settings.
                    route.Name = section.Name;
                    return RouteCreate(route);
                default:
                    return OperationResult.OperationFailedResult("Unknown section '" + section.Kind + "'.");
            }
        }

        #region drivers, users, routes
        /// <summary>
        /// Creates the plugin and hands it its settings (its ConfigDriver class's values, the ones given on top):
        /// DoInit, OnLoaded, OnConfigure.
        /// </summary>
        public OperationResult CreateDriver(string name, string protocol, ozHashtable given)
        {
            Type type;
            if (protocol == null || !DriverPlugins.TryGetValue(protocol, out type))
            {
                // A null or unknown protocol fails before anything is created; protocol lookup
                // ignores case.
                return OperationResult.OperationFailedResult("No driver plugin for protocol '" + protocol + "'.");
            }
            ozHashtable settings = new ozHashtable();
            // Protocols without a DriverTypes value get no defaults, only the given settings.
            if (DriverTypeOf(protocol) != null)
            {
                ConfigMapper.ToSettings(ConfigDriver.Create(protocol), settings);
            }
            foreach (DictionaryEntry entry in given)
            {
                // Given values override the defaults of the same key.
                settings[entry.Key] = entry.Value;
            }
            lock (Lock)
            {
                // Checking and adding under one lock keeps two creations of the same name from
                // both succeeding.
                if (Drivers.ContainsKey(name))
                {
                    return OperationResult.OperationFailedResult("Driver '" + name + "' exists.");
                }
                // Set after the merge, so the protocol argument wins over any Protocol in the
                // given settings.
                settings["Protocol"] = protocol;
                Drivers[name] = new DriverHost(this, name, protocol, (OzConnectionEventsImpl)Activator.CreateInstance(type), settings, type.Assembly.Location);
            }
            // Configure runs outside the lock, after the driver is already listed.
            Drivers[name].Configure(null);
            Logger.Log("Driver " + name + " (" + protocol + ") created.");
            return OperationResult.OperationSuccessfulResult();
        }

        public OperationResult CreateUser(string name, UserTypes type, ozHashtable settings)
        {
            Type pluginType = null;
            // Standard users need no plugin: pluginType stays null and the UserHost gets no plugin
            // instance.
            if (type != UserTypes.Standard && !UserPlugins.TryGetValue(type, out pluginType))
            {
                return OperationResult.OperationFailedResult("No user plugin for type " + type + ".");
            }
            lock (Lock)
            {
                if (Users.ContainsKey(name))
                {
                    return OperationResult.OperationFailedResult("User '" + name + "' exists.");
                }
                // Unlike CreateDriver, this writes into the caller's own table.
                settings["Type"] = type.ToString();
                Users[name] = new UserHost(this, name, type, pluginType == null ? null : (OzApplicationEventsImpl)Activator.CreateInstance(pluginType), settings);
            }
            Logger.Log("User " + name + " (" + type + ") created.");
            return OperationResult.OperationSuccessfulResult();
        }

        public OperationResult RouteCreate(RouteEntry route)
        {
            lock (Lock)
            {
                // Route names compare with case, unlike driver and user names.
                if (Routes.Any(r => r.Name == route.Name))
                {
                    return OperationResult.OperationFailedResult("Route '" + route.Name + "' exists.");
                }
                // A new route goes last, with the lowest priority.
                Routes.Add(route);
                Renumber();
            }
            return OperationResult.OperationSuccessfulResult();
        }

        public void Renumber()
        {
            for (int i = 0; i < Routes.Count; i++)
            {
                Routes[i].Position = i;
            }
        }
        #endregion

        #region routing
        /// <summary>
        /// Takes a user's outgoing message into its Outbox and hands it to the driver(s) the outbound routes
        /// choose, in table order: a Move route ends the search, a Copy route sends a copy and goes on.
        /// Returns the message id.
        /// </summary>
        public string Submit(UserHost user, Message message)
        {
            // Any id the caller set is replaced.
            message.MessageId = Message.NewId();
            message.CreateTime = DateTime.Now;
            // "s" is the sortable yyyy-MM-ddTHH:mm:ss form.
            message.History.Add(message.CreateTime.ToString("s") + " created by " + user.Name);
            // Stored before routing, so the Outbox holds the message even when no route takes it.
            user.Store(Folder.Outbox, message);
            List<DriverHost> drivers = new List<DriverHost>();
            lock (Lock)
            {
                foreach (RouteEntry route in Routes)
                {
                    DriverHost driver;
                    if (route.Direction != RouteDirection.Outbund || !Matches(route.Username, user.Name) || !Matches(route, message))
                    {
                        continue;
                    }
                    // A route names a driver, or with ANY or empty takes the first connected
                    // driver; a route whose driver does not exist is passed over even in Move
                    // mode. With routes [Copy to A, Move to B, Copy to C], A and B get the message
                    // and C does not.
                    if (Drivers.TryGetValue(route.Operator, out driver) || (IsAny(route.Operator) && (driver = Drivers.Values.FirstOrDefault(d => d.ConnectionStateConnnected())) != null))
                    {
                        drivers.Add(driver);
                        if (route.Mode == RouteMode.Move)
                        {
                            break;
                        }
                    }
                }
            }
            if (drivers.Count == 0)
            {
                message.ErrorMessage = "No route for the message.";
                Logger.Log("No outbound route for " + message.MessageId + " of " + user.Name + " to " + message.Recipient);
                // The id is still returned; the loop below does nothing.
                user.NotSent(message);
            }
            for (int i = 0; i < drivers.Count; i++)
            {
                // The first driver gets the original; each further driver gets a record round-trip
                // copy with a new id, stored in the Outbox too, so three drivers leave three
                // Outbox entries while the caller sees only the first id.
                Message copy = i == 0 ? message : Message.FromRecord(message.ToRecord());
                if (i > 0)
                {
                    copy.MessageId = Message.NewId();
                    user.Store(Folder.Outbox, copy);
                }
                // Enqueue runs outside Lock, so a slow driver does not block routing.
                drivers[i].Enqueue(user, copy);
            }
            return message.MessageId;
        }

        /// <summary>
        /// Hands a driver's incoming message to the user(s) the inbound routes choose, in table order.
        /// </summary>
        public void Receive(DriverHost driver, Message message)
        {
            List<UserHost> users = new List<UserHost>();
            lock (Lock)
            {
                foreach (RouteEntry route in Routes)
                {
                    if (route.Direction != RouteDirection.Inbound || !Matches(route.Operator, driver.Name) || !Matches(route, message))
                    {
                        continue;
                    }
                    // Adds every user whose name matches the route's Username pattern, skipping
                    // users already added by an earlier Copy route.
                    users.AddRange(Users.Values.Where(u => Matches(route.Username, u.Name) && !users.Contains(u)));
                    if (route.Mode == RouteMode.Move)
                    {
                        // A Move route ends the search even if its Username matched no user.
                        break;
                    }
                }
            }
            if (users.Count == 0)
            {
                Logger.Log("No inbound route for the message from " + message.Originator + " received by " + driver.Name);
            }
            foreach (UserHost user in users)
            {
                // Each user gets its own copy, so one user's changes do not show in another's.
                user.Received(Message.FromRecord(message.ToRecord()));
            }
        }

        private static bool Matches(RouteEntry route, Message message)
        {
            return Matches(route.Recipient, message.Recipient) && Matches(route.Originator, message.Originator)
                && Matches(route.Keyword, message.ToApplication().GetKeyWord());
        }

        private static bool IsAny(string pattern)
        {
            // "ANY" compares without case.
            return string.IsNullOrEmpty(pattern) || pattern.Equals("ANY", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// "ANY" (or empty) matches everything; otherwise the value, where '*' stands for any characters.
        /// </summary>
        private static bool Matches(string pattern, string value)
        {
            // Regex.Escape turns '*' into "\*", which becomes ".*"; other characters stay literal
            // and the match is anchored and ignores case: "+4930*" becomes ^\+4930.*$ and matches
            // "+49301234" and "+4930". A null value matches like an empty one.
            return IsAny(pattern) || Regex.IsMatch(value ?? "", "^" + Regex.Escape(pattern).Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase);
        }
        #endregion
    }
}
