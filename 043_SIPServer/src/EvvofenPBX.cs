/*
 * Runs a SIP PBX whose settings and extensions come from one dictionary. The constructor binds the
 * base PBX to LocalIPToUse and SipPort, or to 5060 when SipPort is absent. It then turns each
 * "user" key into an Extension in a private list, and IsAuthorized checks logins against that
 * list. The getters pass through the base's call, extension and binding services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using Ozeki.VoIP.PBX;
using Ozeki.VoIP.PBX.Services;

namespace SIPServer
{
    // the settings the PBX was started with; keys starting with "user" hold the extensions
    public class EvvofenPbxConfig
    {
        /// <summary>
        /// This is the caller's dictionary itself, so entries added to it later are visible here.
        /// </summary>
        public Dictionary<string, string> configs;

        public EvvofenPbxConfig(Dictionary<string, string> settings)
        {
            configs = settings;
        }
    }

    // PBX serving the extensions of the settings: "userN=<extension>,<user id>,<password>"
    public class EvvofenPBX : PBXBase
    {
        public const int DefaultSipPort = 5060;

        private readonly List<Extension> extensions = new List<Extension>();

        public EvvofenPbxConfig ConfigData { get; private set; }

        /// <summary>
        /// A missing LocalIPToUse key, an unparsable address or a non-numeric SipPort throws before
        /// any extension is read.
        /// </summary>
        public EvvofenPBX(Dictionary<string, string> settings)
            : base(IPAddress.Parse(settings["LocalIPToUse"]), settings.ContainsKey("SipPort") ? int.Parse(settings["SipPort"]) : DefaultSipPort)
        {
            ConfigData = new EvvofenPbxConfig(settings);

            foreach (var kv in settings.Where(kv => kv.Key.StartsWith("user")))
            {
                string[] fields = kv.Value.Split(',');
                // For example, "201, u1, pw" gives ("201", "u1", "pw"), while "201" alone gives
                // ("201", "201", "").
                extensions.Add(new Extension(fields[0].Trim(), fields.Length > 1 ? fields[1].Trim() : fields[0].Trim(), fields.Length > 2 ? fields[2].Trim() : ""));
            }
        }

        protected override bool IsAuthorized(string extensionId, string password)
        {
            // A login passes when any enabled extension matches both strings exactly, case
            // included.
            return extensions.Any(e => e.Enabled && e.ExtensionNumber == extensionId && e.Password == password);
        }

        public ICallManager GetCallManager()
        {
            return CallManager;
        }

        public IExtensionContainer GetExtensionContainer()
        {
            return ExtensionContainer;
        }

        public IExtensionFactory GetExtensionFactory()
        {
            return ExtensionFactory;
        }

        public IBindingsContainer GetBindingsContainer()
        {
            return BindingsContainer;
        }

        // where a registered extension is reached: its endpoint and protocol
        public Binding GetUserInfo(string extensionId)
        {
            return BindingsContainer.GetBinding(extensionId);
        }
    }
}
