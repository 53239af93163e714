/*
 * Serves the remote management and messaging API, one service object per client session, and each
 * object holds the shared server. Provider is installed as a service behavior and builds every
 * instance with that server. A session's login state sits in two fields. Each operation is gated
 * through Check, runs through Admin for admin-only work or AsUser for per-user work, and goes
 * through Run. Run turns any exception into a failed result of the declared type. Shared server
 * collections are read or changed under server.Lock, while longer steps such as shutting down or
 * restarting a host run after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using CyneTra;
using CyvaRix;
using CyvaRix.Config;
using CyvaRix.Config.Driver;
using CyvaRix.Config.User;

namespace ozSMSServer
{
    /// <summary>
    /// The service behind IWebserviceAPI, one instance per session. Login admits the admin account
    /// (AdminUsername/AdminPassword) or a user by its Username/Password settings; a user may only send and
    /// read its own messages. Every call before Login, or after Logout, gets NotLoggedInResult.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public partial class WebserviceAPI : IWebserviceAPI
    {
        /// <summary>
        /// Hands each session's service instance the server it belongs to.
        /// </summary>
        public class Provider : IServiceBehavior, IInstanceProvider
        {
            private readonly SmsServer server;

            public Provider(SmsServer server)
            {
                this.server = server;
            }

            /// <summary>
            /// Called by WCF whenever it needs a service object, which with PerSession is once per
            /// session. Every instance gets the same server.
            /// </summary>
            public object GetInstance(InstanceContext instanceContext)
            {
                return new WebserviceAPI(server);
            }

            public object GetInstance(InstanceContext instanceContext, System.ServiceModel.Channels.Message message)
            {
                return GetInstance(instanceContext);
            }

            /// <summary>
            /// Nothing to release, and the instance is simply dropped.
            /// </summary>
            public void ReleaseInstance(InstanceContext instanceContext, object instance)
            {
            }

            /// <summary>
            /// Puts this provider on every endpoint of every channel dispatcher, so no endpoint
            /// falls back to the default constructor, which does not exist.
            /// </summary>
            public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
                foreach (ChannelDispatcher channel in serviceHostBase.ChannelDispatchers)
                {
                    foreach (EndpointDispatcher endpoint in channel.Endpoints)
                    {
                        endpoint.DispatchRuntime.InstanceProvider = this;
                    }
                }
            }

            public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
            {
            }

            public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
            }
        }

        private readonly SmsServer server;
        /// <summary>
        /// The name Authenticate returned, or null when the session is not logged in.
        /// </summary>
        private string loggedIn;
        private bool isAdmin;

        public WebserviceAPI(SmsServer server)
        {
            this.server = server;
        }

        #region session
        public OperationResult Login(string username, string password)
        {
            // A refused Login sets loggedIn to null, so it also ends a session that was logged in
            // before.
            loggedIn = server.Authenticate(username, password, out isAdmin);
            server.Logger.Log(loggedIn != null ? "Login " + username : "Login refused for " + username);
            return loggedIn != null ? OperationResult.OperationSuccessfulResult() : OperationResult.InvalidLoginResult();
        }

        public void Logout()
        {
            loggedIn = null;
            isAdmin = false;
        }

        /// <summary>
        /// Returns null when the call may go on, or else the refusal to send back.
        /// </summary>
        private OperationResult Check(bool adminOnly)
        {
            if (loggedIn == null)
            {
                return OperationResult.NotLoggedInResult();
            }
            return adminOnly && !isAdmin ? OperationResult.PermissionError() : null;
        }

        private OperationResult Admin(Func<OperationResult> action)
        {
            // The ?? runs the action only when Check returns null.
            return Check(true) ?? Run(action);
        }

        private OperationResult<T> Admin<T>(Func<OperationResult<T>> action) where T : new()
        {
            OperationResult refused = Check(true);
            return refused != null ? new OperationResult<T>(refused) : Run(action);
        }

        /// <summary>
        /// Runs the action on the named user ("" = the user logged in); a user may name only itself.
        /// null is the user logged in too, or for the admin no user (the action sees null).
        /// </summary>
        private OperationResult<T> AsUser<T>(string username, Func<UserHost, OperationResult<T>> action) where T : new()
        {
            // Access checks come before the lookup, so a user naming another user gets
            // PermissionError even when that name does not exist.
            OperationResult refused = Check(false);
            if (refused != null)
            {
                return new OperationResult<T>(refused);
            }
            if (username == null && isAdmin)
            {
                return Run(() => action(null));
            }
            if (string.IsNullOrEmpty(username))
            {
                username = loggedIn;
            }
            if (!isAdmin && username != loggedIn)
            {
                return new OperationResult<T>(OperationResult.PermissionError());
            }
            UserHost user;
            // Only the lookup holds server.Lock. The action runs after it is released.
            lock (server.Lock)
            {
                server.Users.TryGetValue(username, out user);
            }
            if (user == null)
            {
                return new OperationResult<T>(OperationResult.OperationFailedResult("Unknown user '" + username + "'."));
            }
            return Run(() => action(user));
        }

        /// <summary>
        /// Exceptions from the action, including the ArgumentException thrown by User and Driver,
        /// come back as a failed result carrying the exception's message.
        /// </summary>
        private static T Run<T>(Func<T> action) where T : OperationResult
        {
            try
            {
                return action();
            }
            catch (Exception e)
            {
                OperationResult failed = OperationResult.OperationFailedResult(e.Message);
                // For the untyped OperationResult the failure is returned as is. For
                // OperationResult<X> the constructor taking an OperationResult wraps it, the same
                // one used for refusals.
                return typeof(T) == typeof(OperationResult) ? (T)failed : (T)Activator.CreateInstance(typeof(T), failed);
            }
        }

        /// <summary>
        /// Success is the default state of a new OperationResult&lt;T&gt;, and only Data is set.
        /// </summary>
        private static OperationResult<T> Ok<T>(T data) where T : new()
        {
            return new OperationResult<T> { Data = data };
        }

        /// <summary>
        /// The untyped result an operation declares, so the serializer meets no other type.
        /// </summary>
        private static OperationResult Plain(OperationResult result)
        {
            // Keeps only the success flag and the errors and drops any Data.
            return result.Result ? OperationResult.OperationSuccessfulResult() : OperationResult.OperationFailedResult(result.Errors);
        }

        private static OperationResult Result(string errors)
        {
            // Driver Configure reports errors as text: an empty string means success, and any
            // other text becomes the error.
            return errors.Length == 0 ? OperationResult.OperationSuccessfulResult() : OperationResult.OperationFailedResult(errors);
        }

        private UserHost User(string name)
        {
            lock (server.Lock)
            {
                UserHost user;
                // A null name is looked up as "". A miss throws, and Run reports it as a failed
                // result.
                if (!server.Users.TryGetValue(name ?? "", out user))
                {
                    throw new ArgumentException("Unknown user '" + name + "'.");
                }
                return user;
            }
        }

        private DriverHost Driver(string name)
        {
            lock (server.Lock)
            {
                DriverHost driver;
                if (!server.Drivers.TryGetValue(name ?? "", out driver))
                {
                    throw new ArgumentException("Unknown driver '" + name + "'.");
                }
                return driver;
            }
        }
        #endregion

        #region users
        public OperationResult UserCreate(string name, UserTypes type)
        {
            // The new user starts with an empty settings table.
            return Admin(() => server.CreateUser(name, type, new ozHashtable()));
        }

        public OperationResult UserConfig(string name, ConfigUser config)
        {
            return Admin(() => { User(name).Configure(config); return OperationResult.OperationSuccessfulResult(); });
        }

        public OperationResult<ConfigUser> UserGetConfig(string name)
        {
            return Admin(() =>
            {
                UserHost user = User(name);
                // The config is filled from the user's settings over the defaults of
                // ConfigUser.Create for its type. Connected reports whether the user is started,
                // not a network link.
                ConfigUser config = ConfigMapper.FromSettings(user.Settings, ConfigUser.Create(user.Type));
                config.Connected = user.Started;
                return Ok(config);
            });
        }

        public OperationResult UserDelete(string name)
        {
            return Admin(() =>
            {
                UserHost user = User(name);
                // The user leaves the table under the lock, and Shutdown runs after it. Waiting
                // for the plugin and the logger therefore does not block other calls that take
                // server.Lock.
                lock (server.Lock)
                {
                    server.Users.Remove(name);
                }
                user.Shutdown();
                return OperationResult.OperationSuccessfulResult();
            });
        }

        public OperationResult UserStart(string name)
        {
            return Admin(() => { User(name).Start(); return OperationResult.OperationSuccessfulResult(); });
        }

        public OperationResult UserStop(string name)
        {
            return Admin(() => { User(name).Stop(); return OperationResult.OperationSuccessfulResult(); });
        }

        public OperationResult<Dictionary<string, UserTypes>> UserGetInstalled()
        {
            // A snapshot of name and type for every user, taken under the lock.
            return Admin(() => { lock (server.Lock) { return Ok(server.Users.Values.ToDictionary(u => u.Name, u => u.Type)); } });
        }

        public OperationResult<List<string>> UserGetLog(string name)
        {
            return Admin(() => Ok(SmsServer.LogLines(User(name).Logger)));
        }
        #endregion

        #region drivers
        /// <summary>
        /// The new driver is named after its type and the first free number ("HttpClient1"); DriverGetInstalled lists it.
        /// </summary>
        public OperationResult DriverCreate(DriverTypes type)
        {
            return Admin(() =>
            {
                // Picks the first driver plugin key whose type matches. With no match nothing is
                // created.
                string protocol = server.DriverPlugins.Keys.FirstOrDefault(p => SmsServer.DriverTypeOf(p) == type);
                if (protocol == null)
                {
                    return OperationResult.OperationFailedResult("No driver plugin for " + type + ".");
                }
                // The lock covers both the name search and CreateDriver, so two DriverCreate calls
                // cannot settle on the same free number.
                lock (server.Lock)
                {
                    // When "HttpClient1" and "HttpClient2" exist, n climbs to 3 and the driver is
                    // named "HttpClient3". A gap such as a missing "HttpClient1" is filled first.
                    int n = 1;
                    while (server.Drivers.ContainsKey(type.ToString() + n))
                    {
                        n++;
                    }
                    return server.CreateDriver(type.ToString() + n, protocol, new ozHashtable());
                }
            });
        }

        public OperationResult DriverConfig(string name, ConfigDriver config)
        {
            return Admin(() => Result(Driver(name).Configure(config)));
        }

        public OperationResult<ConfigDriver> DriverGetConfig(string name)
        {
            return Admin(() => Ok(Driver(name).GetConfig()));
        }

        public OperationResult DriverDelete(string name)
        {
            return Admin(() =>
            {
                // As with users, the driver is taken out of the table under the lock and shut down
                // after it.
                DriverHost driver = Driver(name);
                lock (server.Lock)
                {
                    server.Drivers.Remove(name);
                }
                driver.Shutdown();
                return OperationResult.OperationSuccessfulResult();
            });
        }

        public OperationResult DriverStart(string name)
        {
            // Start reports by its return value whether the driver connected, and false becomes a
            // failed result naming the driver.
            return Admin(() => Driver(name).Start() ? OperationResult.OperationSuccessfulResult() : OperationResult.OperationFailedResult("Driver '" + name + "' could not connect."));
        }

        public OperationResult DriverStop(string name)
        {
            return Admin(() => { Driver(name).Stop(); return OperationResult.OperationSuccessfulResult(); });
        }

        /// <summary>
        /// Drivers whose protocol has no DriverTypes are left out.
        /// </summary>
        public OperationResult<Dictionary<string, DriverTypes>> DriverGetInstalled()
        {
            return Admin(() =>
            {
                Dictionary<string, DriverTypes> installed = new Dictionary<string, DriverTypes>();
                lock (server.Lock)
                {
                    foreach (DriverHost driver in server.Drivers.Values)
                    {
                        // A driver is listed under its own name with the type of its protocol.
                        DriverTypes? type = SmsServer.DriverTypeOf(driver.Protocol);
                        if (type != null)
                        {
                            installed[driver.Name] = type.Value;
                        }
                    }
                }
                return Ok(installed);
            });
        }

        public OperationResult<List<string>> DriverGetLog(string name)
        {
            return Admin(() => Ok(Driver(name).GetLog()));
        }
        #endregion

        #region routes
        public OperationResult<List<RouteEntry>> GetRoutes()
        {
            // A copy, so the caller never holds the list the server changes.
            return Admin(() => { lock (server.Lock) { return Ok(new List<RouteEntry>(server.Routes)); } });
        }

        public OperationResult RouteCreate(RouteEntry route)
        {
            return Admin(() => server.RouteCreate(route));
        }

        public OperationResult RouteConfig(RouteEntry route)
        {
            return Admin(() =>
            {
                lock (server.Lock)
                {
                    // Routes are matched by name. The given entry replaces the old one whole,
                    // keeping its place in the order.
                    int index = server.Routes.FindIndex(r => r.Name == route.Name);
                    if (index < 0)
                    {
                        return OperationResult.OperationFailedResult("Unknown route '" + route.Name + "'.");
                    }
                    server.Routes[index] = route;
                    server.Renumber();
                }
                return OperationResult.OperationSuccessfulResult();
            });
        }

        public OperationResult RouteMove(RouteEntry route, RoutePosition direction)
        {
            return Admin(() =>
            {
                lock (server.Lock)
                {
                    int index = server.Routes.FindIndex(r => r.Name == route.Name);
                    if (index < 0)
                    {
                        return OperationResult.OperationFailedResult("Unknown route '" + route.Name + "'.");
                    }
                    // Moving B Down in [A,B,C]: removing it leaves [A,C], the index becomes min(2,
                    // 2) = 2, and inserting gives [A,C,B]. Moving the first route Up keeps it at
                    // index 0, and moving the last Down keeps it last.
                    RouteEntry moved = server.Routes[index];
                    server.Routes.RemoveAt(index);
                    switch (direction)
                    {
                        case RoutePosition.Up: index = Math.Max(0, index - 1); break;
                        case RoutePosition.Down: index = Math.Min(server.Routes.Count, index + 1); break;
                        case RoutePosition.First: index = 0; break;
                        case RoutePosition.Last: index = server.Routes.Count; break;
                    }
                    server.Routes.Insert(index, moved);
                    // server.Renumber is called after every change to the route list, here and in
                    // RouteConfig and RouteDelete.
                    server.Renumber();
                }
                return OperationResult.OperationSuccessfulResult();
            });
        }

        public OperationResult RouteDelete(string name)
        {
            return Admin(() =>
            {
                lock (server.Lock)
                {
                    // Every route with that name is removed, not just the first.
                    if (server.Routes.RemoveAll(r => r.Name == name) == 0)
                    {
                        return OperationResult.OperationFailedResult("Unknown route '" + name + "'.");
                    }
                    server.Renumber();
                }
                return OperationResult.OperationSuccessfulResult();
            });
        }
        #endregion

        #region engine
        public OperationResult EngineConfig(ConfigEngine config)
        {
            // The settings table and server.Engine are both updated, so EngineGetConfig then
            // returns this same config object.
            return Admin(() => { ConfigMapper.ToSettings(config, server.EngineSettings); server.Engine = config; return OperationResult.OperationSuccessfulResult(); });
        }

        public OperationResult<ConfigEngine> EngineGetConfig()
        {
            return Admin(() => Ok(server.Engine));
        }

        public OperationResult<List<string>> EngineGetLog()
        {
            return Admin(() => Ok(SmsServer.LogLines(server.Logger)));
        }

        /// <summary>
        /// The server keeps no SQL or database log of its own: both lists are empty.
        /// </summary>
        public OperationResult<List<string>> EngineSqlGetLog()
        {
            return Admin(() => Ok(new List<string>()));
        }

        public OperationResult<List<string>> EngineDbGetLog()
        {
            return Admin(() => Ok(new List<string>()));
        }

        /// <summary>
        /// Reconnects the connected drivers and restarts the started users.
        /// </summary>
        public OperationResult EngineRestart()
        {
            return Admin(() =>
            {
                List<DriverHost> drivers;
                List<UserHost> users;
                lock (server.Lock)
                {
                    // Both sets are taken under the lock. The restarts run outside it, drivers
                    // first and then users.
                    drivers = server.Drivers.Values.Where(d => d.ConnectionStateConnnected()).ToList();
                    users = server.Users.Values.Where(u => u.Started).ToList();
                }
                // Only drivers that were connected and users that were started are cycled. Stopped
                // ones stay stopped.
                drivers.ForEach(d => { d.Stop(); d.Start(); });
                users.ForEach(u => { u.Stop(); u.Start(); });
                server.Logger.Log("Engine restarted.");
                return OperationResult.OperationSuccessfulResult();
            });
        }

        public OperationResult<RegistrationInfo> RegistrationGetInfo()
        {
            // ComputerId is the machine name, and the other fields report an unregistered copy
            // with no trial days.
            return Admin(() => Ok(new RegistrationInfo { ComputerId = Environment.MachineName, Serial = "", Registered = false, TrialDays = 0 }));
        }

        /// <summary>
        /// There is no registration service here: every key is refused.
        /// </summary>
        public OperationResult Register(string key)
        {
            return Admin(() => OperationResult.OperationFailedResult("The registration key is not valid."));
        }
        #endregion

        #region messages
        public OperationResult SendMessage(ElteVexEnvelope envelope, string username = "")
        {
            // The message is submitted for the named user, and the result only tells whether
            // Submit threw.
            return Plain(AsUser<object>(username, user => { server.Submit(user, Message.FromEnvelope(envelope)); return Ok(new object()); }));
        }

        public OperationResult<int> FolderSize(Folder folder, string username = "")
        {
            // Loads the whole folder to count it.
            return AsUser(username, user => Ok(user.List(folder).Count));
        }

        /// <summary>
        /// Lists the folder from the index on, to its end.
        /// </summary>
        public OperationResult<List<ElteVexEnvelope>> ListFolder(Folder folder, int index, string username = "")
        {
            // Skip treats a negative index as 0, and an index past the end gives an empty list.
            return AsUser(username, user => Ok(user.List(folder).Skip(index).Select(m => m.ToEnvelope()).ToList()));
        }

        public OperationResult<ElteVexEnvelope> GetMessage(string messageId)
        {
            // The null username gives the admin no user and the folders of all users. A plain user
            // resolves to itself.
            return AsUser(null, own =>
            {
                foreach (UserHost user in Visible(own))
                {
                    Folder folder;
                    string recordId;
                    Message message = user.Find(messageId, out folder, out recordId);
                    if (message != null)
                    {
                        return Ok(message.ToEnvelope());
                    }
                }
                return new OperationResult<ElteVexEnvelope>(OperationResult.OperationFailedResult("Unknown message '" + messageId + "'."));
            });
        }

        public OperationResult DelMessage(string messageId)
        {
            // Any stops at the first user whose Delete succeeds, so at most one matching message
            // is removed.
            return Plain(AsUser<object>(null, own => Visible(own).Any(u => u.Delete(messageId)) ? Ok(new object())
                : new OperationResult<object>(OperationResult.OperationFailedResult("Unknown message '" + messageId + "'."))));
        }

        public OperationResult EmptyFolder(Folder folder, string username = "")
        {
            // Empties only the named user's folder, resolved as in AsUser.
            return Plain(AsUser<object>(username, user => { user.Empty(folder); return Ok(new object()); }));
        }

        /// <summary>
        /// The admin sees every user's messages, a user its own.
        /// </summary>
        private List<UserHost> Visible(UserHost own)
        {
            lock (server.Lock)
            {
                // For the admin, own is null and ignored. For a user, the list holds only its own
                // host.
                return isAdmin ? server.Users.Values.ToList() : new List<UserHost> { own };
            }
        }
        #endregion

        #region modems
        /// <summary>
        /// The MMS provider list belongs to the MMS part, which this build does not hold.
        /// </summary>
        public OperationResult<List<string>> GetMmsProviders()
        {
            return Admin(() =>
            {
                // A fresh settings object is filled by WSP.processSettings, and its operatorNames
                // come back as strings. Since ToList runs inside the action, a failed cast is
                // caught by Run.
                quareZo.quareZoSettings settings = new quareZo.quareZoSettings();
                quareZo.WSP.processSettings(settings);
                return Ok(settings.operatorNames.Cast<string>().ToList());
            });
        }

        public OperationResult<List<string>> GetComPorts()
        {
            // The serial port names this machine reports.
            return Admin(() => Ok(SerialPort.GetPortNames().ToList()));
        }

        public OperationResult ModemAutodetect(string name)
        {
            // Both modem calls are refused for every name with the same message.
            return Admin(() => OperationResult.OperationFailedResult("No GSM modem driver is installed."));
        }

        public OperationResult ModemStopDetect(string name)
        {
            return Admin(() => OperationResult.OperationFailedResult("No GSM modem driver is installed."));
        }
        #endregion
    }
}
