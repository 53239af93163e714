/*
 * Holds one SIP extension's account data (number, user id, password), its enabled and gateway
 * flags and its network endpoint, built from explicit values or from a configuration element.
 */
using System;
using System.Timers;

using Ozeki.Media;
using Ozeki.VoIP;
using System.Net;

namespace SIPServer
{
    public class Extension
    {
        public string ExtensionNumber { get; set; }
        public string UserId { get; set; }
        public string Password { get; set; }

        private const int DefaultRegistrationSeconds = 3600;

        public bool Enabled = true;
        /// <summary>
        /// Set only by a constructor, so unlike Enabled it cannot change afterwards.
        /// </summary>
        public readonly bool IsGatewayExtension;
        public IPAddress IpAddress { get; set; }
        public int Port { get; set; }
        public int ReceivePort
        {
            get { return receivePort; }
            set { receivePort = value; }
        }

        private System.Random rnd = new Random();
        private readonly System.Timers.Timer registrationTimer = new System.Timers.Timer(1000.0);
        /// <summary>
        /// ReceivePort reads 5060 until a caller sets it.
        /// </summary>
        private int receivePort = 5060;

        public Extension(string extensionNumber, string userId, string password, bool enabled = true, bool isGatewayExtension = false)
        {
            ExtensionNumber = extensionNumber;
            UserId = userId;
            Password = password;
            Enabled = enabled;
            IsGatewayExtension = isGatewayExtension;
        }

        /// <summary>
        /// Passes the configuration element's fields to the main constructor, turning the extension
        /// number into a string with ToString.
        /// </summary>
        public Extension(ExtensionConfigurationElement e)
            : this(e.extensionNumber.ToString(), e.userName, e.password, e.enabled, e.isGateWayExtension)
        {

        }
    }
}
