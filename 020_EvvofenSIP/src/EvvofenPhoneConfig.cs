using System;
using System.Net;

namespace Evvofen.SIP
{
    /// <summary>
    /// This class is how we configure the EvvofenPhone object.
    /// You construct an instance of  this object,popuulate it, and then 
    /// assign it to  EvvofenPhone.Configuration 
    /// </summary>
    public class EvvofenPhoneConfig
    {
        /// <summary>
        /// This is the lower bound that RegistrationRetrySeconds clamps to.
        /// </summary>
        public const int MiniumRegistrationRetrySeconds = 10;
        /// <summary>
        /// This is the upper bound enforced by SecondsEarlytoReregister, and also its default.
        /// </summary>
        public const int MaxSecondsEarlyToReregister = 10;
        public EvvofenSipTransportType TransportType;
        /// <summary>
        /// We need to make sure that the min port is always less than the max port.
        /// We can't do this validation in the accessors, because accessors are
        /// processed in the order that they occur in the class, and there is no
        /// guaranteed order of assignment from the XML serializer.  Therefore
        /// the check only runs once at least one of the two ports has been set.
        /// </summary>
        private bool bothRtpPortsSet;
        /// <summary>
        /// Both ports stay 0 until assigned.
        /// </summary>
        private int minRtpPort;
        private int maxRtpPort;

        public IPAddress LocalAddress { get; set; }

        /// <summary>
        /// Inclusive lower port used by all RTP streams. Make sure this is set lower than maxRtpPort
        /// </summary>
        public int MinRtpPort
        {
            get { return minRtpPort; }
            set
            {
                if (bothRtpPortsSet) // no point in checking the first time through, as there will be no 
                    // preexisting value of maxRtpValue
                {
                    // The port checked against is whichever was set first. With MaxRtpPort 10000,
                    // a MinRtpPort of 10000 throws (10000 - 10000 = 0) and 9999 passes, so the
                    // range always holds at least two ports.
                    if (MaxRtpPort - value < 1)
                        throw new Exception("MinRtpPort must be less than MaxRtpPort.");
                }
                minRtpPort = value;
                // Any assignment to either port turns on checking for every later assignment to
                // both, so only the very first value goes unchecked.
                bothRtpPortsSet = true;
            }
        }
        /// <summary>
        /// Inclusive upper port used by all RTP streams. Should be higher than minRtpPort
        /// </summary>
        public int MaxRtpPort
        {
            get { return maxRtpPort; }
            set
            {
                if (bothRtpPortsSet) // no point in checking the first time through, as there will be no 
                // preexisting value of maxRtpValue
                {
                    // This mirrors the MinRtpPort check. With MinRtpPort 10000, a MaxRtpPort of
                    // 10000 throws and 10001 is accepted.
                    if (value - MinRtpPort < 1)
                        throw new Exception("MinRtpPort must be less than MaxRtpPort.");
                }
                maxRtpPort = value;
                bothRtpPortsSet = true;
            }
        }

        public int SipPort { get; set; }

        /// <summary>
        /// Gets or sets whether a REGISTER message is sent to a registrar to 
        /// establish a public-private address binding.
        /// 
        /// In a corporate environment, not registering a phone is an unorthodox configuration.
        /// 
        /// In a practical sense, even if this value is false, you may want to
        /// register if you anticipate registering in the future, 
        /// because you can call phone.Register()
        /// after initializing or constructing the EvvofenPhone instance.
        /// </summary>
        public bool RegistrationRequired { get; set; }

        /// <summary>
        /// Gets or sets the SIP display name (e.g., Jane Doe).
        /// </summary>
        /// <value>SIP display name.</value>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the SIP user name.
        /// </summary>
        /// <value>SIP user name.</value>
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the authentication name for signalling requests.
        /// </summary>
        /// <value>Authentication name.</value>
        public string AuthenticationName { get; set; }

        /// <summary>
        /// Gets or sets the authentication password for signalling requests.
        /// </summary>
        /// <value>Authentication password.</value>
        public string AuthenticationPassword { get; set; }

        /// <summary>
        /// Gets or sets the SIP domain.
        /// </summary>
        /// <value>SIP domain name.</value>
        public string DomainHost { get; set; }

        /// <summary>
        /// Gets or sets the SIP domain port.
        /// </summary>
        /// <value>SIP domain port.</value>
        public int DomainPort { get; set; }

        /// <summary>
        /// Gets or sets the SIP Proxy.
        /// </summary>
        /// <value>SIP Proxy.</value>
        public string Proxy { get; set; }
        /// <summary>
        /// Gets or sets the SIP Outbound Registration Proxy.
        /// </summary>
        /// <value>SIP Proxy.</value>
        public string OutboundRegistrationProxy { get; set; }

        /// <summary>
        /// Gets or sets the Method that is used to traverse NATs for RTP streams.
        /// </summary>
        public NatTraversal NatTraversalMethod { get; set; }
        /// <summary>
        /// Gets or sets address of STUN (RFC3489) server. 
        /// </summary>
        /// <value>STUN server host[:port].</value>
        public string StunServerAddress { get; set; }
        /// <summary>
        /// Gets or sets whether NAT settings should be detected automatically.
        /// </summary>
        public bool AutoDetectNatSettings { get; set; }


        public SrtpMode Srtpmode { get; set; }

        /// <summary>
        /// Defaults to the upper limit of the allowed range.
        /// </summary>
        private int expiration = 3600;

        /// <summary>
        /// How long our registration with the registrar should last. (5-3600 seconds).
        /// A lower value results in more frequent re-REGISTERing in the background.
        /// Maybe this would be useful if you were implementing a triggering mechanism to
        /// get a phone back online if it is unable to make calls.
        /// </summary>
        public int Expiration
        {
            get { return expiration; }
            set
            {
                // Both ends are inclusive, so 5 and 3600 are accepted while 4 and 3601 throw. A
                // rejected value leaves the previous expiration unchanged.
                if (value < 5 || value > 3600)
                {
                    throw new ArgumentOutOfRangeException("Expiration", value, "Valid range is 5-3600 seconds.");
                }
                expiration = value;
            }
        }

        /// <summary>
        /// Starts at the minimum, which is the smallest value the setter can store.
        /// </summary>
        private int registrationRetrySeconds = EvvofenPhoneConfig.MiniumRegistrationRetrySeconds;

        /// <summary>
        /// minimum value is 10 seconds.
        /// A higher value means you'll wait longer before trying local registration. 
        /// You'd only need to change this if you discovered that EvvofenPhone couldn't reliabley
        /// obtain local registration.
        /// </summary>
        public int RegistrationRetrySeconds
        {
            get { return registrationRetrySeconds; }
            // Zero is ignored and the previous value is kept. Anything below the minimum is raised
            // to it rather than rejected, so 3 becomes 10.
            set { if (value == 0) { return; }
                // Because of the Math.Max, the stored value is never below
                // MiniumRegistrationRetrySeconds.
                registrationRetrySeconds = Math.Max(value, MiniumRegistrationRetrySeconds);
            }
        }

        /// <summary>
        /// Defaults to the largest allowed lead time of 10 seconds.
        /// </summary>
        private int secondsEarlytoReregister = EvvofenPhoneConfig.MaxSecondsEarlyToReregister;

        /// <summary>
        /// the absolute maximum is 10 seconds. 
        /// A lower value results in more frequent re-REGISTERing in the background 
        /// but it may also put you in an untenable state if all of your calls 
        /// are from users within your own domain.
        /// </summary>
        public int SecondsEarlytoReregister
        {
            get { return secondsEarlytoReregister; }
            set
            {
                // Zero is ignored and leaves the current value in place, the same as in
                // RegistrationRetrySeconds.
                if (value == 0)
                    return;
                // Values above the maximum throw instead of being clamped, unlike
                // RegistrationRetrySeconds, which raises low values.
                if (value > MaxSecondsEarlyToReregister)
                {
                    throw new ArgumentOutOfRangeException("SecondsEarlyToReregister", 
                        value, string.Format("Value must be <= {0} seconds.", 
                        MaxSecondsEarlyToReregister));
                }
                secondsEarlytoReregister = value;
            }
        }
    }
}
