/*
 * Holds the Twilio account credentials and web server URL read from a settings table. Configure
 * validates each value and accumulates problems in the shared error builder. It also rewrites the
 * auth token in the settings into an encrypted, prefixed form.
 */
using System;
using System.Text;

using CyneTra;

namespace torneLioTwilio
{
    class TwilioConfig
    {
        OzLogger logger;
        public String AccountSID { get; set; }
        public String AuthToken { get; set; }
        public String WebServerUrl { get; set; }

        /// <summary>
        /// Every value starts as an empty string, so none is null before Configure runs.
        /// </summary>
        public TwilioConfig (OzLogger logger)
	    {
            AccountSID = "";
            AuthToken = "";
            WebServerUrl = "";
            this.logger = logger;
	    }

        public void Configure(ozHashtable settings, StringBuilder error)
        {
            OzValueProperties v = OzValueValidator.CheckValue(logger, "AccountSID", settings, null, "", true, true, false, OzValueValidator.ValueCheckGeneral, false, error);
            AccountSID = v.GetStringParamValue;

            v = OzValueValidator.CheckValue(logger, "AuthToken", settings, null, "", true, true, false, OzValueValidator.ValueCheckGeneral, false, error);
            AuthToken = v.GetStringParamValue;

            // A token stored with the _ENC_ prefix is decrypted from the text after those five
            // characters.
            if (AuthToken.StartsWith("_ENC_"))
            {
                AuthToken = OzCypher.Decrypt(AuthToken.Substring(5), true);
            }
            
            // Stores the token back in encrypted, prefixed form, so a plain token in the settings
            // is replaced by its encrypted form.
            if (settings.ContainsKey("AUTHTOKEN"))
            {
                settings["AUTHTOKEN"] = "_ENC_" + OzCypher.Encrypt(AuthToken, true);
                v.ParamValue = settings["AUTHTOKEN"];
            }

            v = OzValueValidator.CheckValue(logger, "WSURL", settings, null, "http://+:8089/", true, true, false, OzValueValidator.ValueCheckGeneral, false, error);
            WebServerUrl = v.GetStringParamValue;

        }

    }
}
