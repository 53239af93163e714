/*
 * Declares the WCF service contract for managing the engine remotely. It covers login and logout,
 * the lifecycle and configuration of users and drivers, routes, engine settings, logs and
 * registration, and messages by folder. It also covers contacts and contact groups, import and
 * export, and modem and port helpers. Every operation except Logout returns OperationResult,
 * generic where data comes back. Configuration travels as the ConfigEngine, ConfigUser and
 * ConfigDriver data contracts, and enums such as Folder, DataType and RoutePosition select
 * targets.
 */
using System.Collections.Generic;
using CyvaRix.Config;
using CyvaRix.Config.Driver;
using CyvaRix.Config.User;
using CyvaRix.Config.Types;
using System.ServiceModel;

namespace CyvaRix
{
    /// <summary>
    /// SessionMode.Required makes the host demand a binding that supports sessions, and a binding
    /// without sessions fails when the service opens. Calls through one proxy then share one
    /// session.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required,
        Namespace = "http://www.ozekisms.com")]
    public interface IWebserviceAPI
    {
        // Authentication methods
        [OperationContract(IsInitiating = true)]
        OperationResult Login(string username, string password);

        /// <summary>
        /// IsTerminating closes the session once Logout returns. Any further calls need a new
        /// proxy, which opens a new session.
        /// </summary>
        [OperationContract(IsTerminating = true)]
        void Logout();

        // User methods
        [OperationContract]
        OperationResult UserCreate(string name, UserTypes type);

        /// <summary>
        /// UserConfig and UserGetConfig carry the ConfigUser base type. A subtype such as
        /// ConfigUserStandard crosses the wire as that subtype only if the serializer knows it as a
        /// known type.
        /// </summary>
        [OperationContract]
        OperationResult UserConfig(string name, ConfigUser config);

        [OperationContract]
        OperationResult<ConfigUser> UserGetConfig(string name);

        [OperationContract]
        OperationResult UserDelete(string name);

        [OperationContract]
        OperationResult UserStart(string name);

        [OperationContract]
        OperationResult UserStop(string name);

        [OperationContract]
        OperationResult<Dictionary<string, UserTypes>> UserGetInstalled();

        // User logs
        [OperationContract]
        OperationResult<List<string>> UserGetLog(string name);

        // Driver methods
        [OperationContract]
        OperationResult DriverCreate(DriverTypes type);

        [OperationContract]
        OperationResult DriverConfig(string name, ConfigDriver config);

        [OperationContract]
        OperationResult<ConfigDriver> DriverGetConfig(string name);

        [OperationContract]
        OperationResult DriverDelete(string name);

        [OperationContract]
        OperationResult DriverStart(string name);

        [OperationContract]
        OperationResult DriverStop(string name);

        /// <summary>
        /// The string-keyed dictionaries pair each installed entry with its type. DriverCreate
        /// takes only a DriverTypes value, while the other driver calls use a string name.
        /// </summary>
        [OperationContract]
        OperationResult<Dictionary<string, DriverTypes>> DriverGetInstalled();

        // Driver logs
        [OperationContract]
        OperationResult<List<string>> DriverGetLog(string name);

        // Route methods
        [OperationContract]
        OperationResult<List<RouteEntry>> GetRoutes();

        [OperationContract]
        OperationResult RouteCreate(RouteEntry route);

        [OperationContract]
        OperationResult RouteConfig(RouteEntry route);

        [OperationContract]
        OperationResult RouteMove(RouteEntry route, RoutePosition direction);

        [OperationContract]
        OperationResult RouteDelete(string name);

        // Engine methods
        [OperationContract]
        OperationResult EngineConfig(ConfigEngine config);

        [OperationContract]
        OperationResult<ConfigEngine> EngineGetConfig();

        [OperationContract]
        OperationResult<List<string>> EngineGetLog();

        [OperationContract]
        OperationResult<List<string>> EngineSqlGetLog();

        [OperationContract]
        OperationResult<List<string>> EngineDbGetLog();

        [OperationContract]
        OperationResult EngineRestart();

        [OperationContract]
        OperationResult<RegistrationInfo> RegistrationGetInfo();

        [OperationContract]
        OperationResult Register(string key);

        // Message methods
        [OperationContract]
        OperationResult SendMessage(ElteVexEnvelope envelope, string username = "");

        /// <summary>
        /// The C# compiler fills in the empty-string default for username at the call site. The
        /// default is not part of the WSDL contract, so proxies generated from metadata must pass
        /// the value themselves.
        /// </summary>
        [OperationContract]
        OperationResult<int> FolderSize(Folder folder, string username = "");

        [OperationContract]
        OperationResult<List<ElteVexEnvelope>> ListFolder(Folder folder, int index, string username = "");

        [OperationContract]
        OperationResult<ElteVexEnvelope> GetMessage(string messageId);

        [OperationContract]
        OperationResult DelMessage(string messageId);

        [OperationContract]
        OperationResult EmptyFolder(Folder folder, string username = "");

        // Address book methods
        [OperationContract]
        OperationResult<List<ElteVexContact>> GetContacts();

        [OperationContract]
        OperationResult<List<ElteVexContactGroup>> GetContactGroups();

        [OperationContract]
        OperationResult<ElteVexContact> AddContact(ElteVexContact contact);

        [OperationContract]
        OperationResult RemoveContact(ElteVexContact contact);

        /// <summary>
        /// Update operations take both the old and the new object whole, and both are serialized.
        /// </summary>
        [OperationContract]
        OperationResult UpdateContact(ElteVexContact oldContact, ElteVexContact newContact);

        [OperationContract]
        OperationResult<ElteVexContactGroup> AddContactGroup(ElteVexContactGroup group);

        [OperationContract]
        OperationResult RemoveContactGroup(ElteVexContactGroup contactGroup);

        [OperationContract]
        OperationResult UpdateContactGroup(ElteVexContactGroup oldContactGroup, ElteVexContactGroup newContactGroup);

        [OperationContract]
        OperationResult AddToGroup(ElteVexContactGroup group, ElteVexContact contact);

        [OperationContract]
        OperationResult RemoveFromGroup(ElteVexContactGroup group, ElteVexContact contact);

        /// <summary>
        /// The null default for group, like the username defaults, applies only to callers compiled
        /// against this interface.
        /// </summary>
        [OperationContract]
        OperationResult Export(string fileName, DataType dataType, ElteVexContactGroup group = null);

        [OperationContract]
        OperationResult Import(string fileName, DataType dataType);

        [OperationContract]
        OperationResult<List<string>> GetMmsProviders();

        [OperationContract]
        OperationResult<List<string>> GetComPorts();

        [OperationContract]
        OperationResult ModemAutodetect(string name);

        [OperationContract]
        OperationResult ModemStopDetect(string name);
    }
}
