using CyneTra;

namespace quareZo
{
    /// <summary>
    /// Connection settings for one carrier's MMS service.
    /// </summary>
    public class ozMMSCEntry
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ozMMSCEntry()
        {

        }
        /// <summary>
        /// Name of the country from which an MMS Service Provider is operational.
        /// </summary>
        public string country;
        /// <summary>
        /// Name of the MMS Service Provider providing MMS Service.
        /// </summary>
        public string serviceprovider;
        /// <summary>
        /// URL of the Service Provider's MMSC (MMS Centre).
        /// </summary>
        public string URL;
        /// <summary>
        /// Wap gateway host.
        /// </summary>
        public string wapgw;
        /// <summary>
        /// Access Point Name required to access the MMS Service(if any).
        /// </summary>
        public string gprsapn;
        /// <summary>
        /// Username requred to access GPRS service(if any).
        /// </summary>
        public string gprslogin;
        /// <summary>
        /// PAssword required to access GPRS service(if any).
        /// </summary>
        public string gprspass;

    }
}
