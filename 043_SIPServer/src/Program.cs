/*
 * Reads key=value settings, starts the PBX and then its admin listener, and blocks until Ctrl+C
 * stops the admin first and the PBX after it. Any exception during startup is printed, and the
 * program exits with code 1. The settings dictionary is shared through the PBX's ConfigData, which
 * is how Main reads AdminPort back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SIPServer
{
    public static class Program
    {
        // SIPServer.exe [settings file]: runs the PBX and its admin listener until Ctrl+C
        public static int Main(string[] args)
        {
            string settingsFile = args.Length > 0 ? args[0] : "SIPServer.settings";
            EvvofenPBX pbx;
            EvvofenPbxAdmin admin;
            try
            {
                admin = Start(settingsFile, out pbx);
            }
            catch (Exception e)
            {
                Console.WriteLine("Cannot start: " + e.Message);
                return 1;
            }

            var stop = new ManualResetEvent(false);
            // Cancelling the event keeps the process alive, so the shutdown steps after WaitOne
            // still run.
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            Console.WriteLine("SIP server on {0}:{1}, admin on UDP port {2}. Ctrl+C stops.", pbx.LocalAddress, pbx.SipPort, pbx.ConfigData.configs["AdminPort"]);
            stop.WaitOne();

            admin.Stop();
            pbx.Stop();
            return 0;
        }

        public static EvvofenPbxAdmin Start(string settingsFile, out EvvofenPBX pbx)
        {
            var settings = ReadSettings(settingsFile);
            // This entry is added before the PBX takes the dictionary, so its ConfigData holds it
            // too.
            if (!settings.ContainsKey("AdminPort"))
                settings["AdminPort"] = EvvofenPbxAdmin.DefaultAdminPort.ToString();

            pbx = new EvvofenPBX(settings);
            pbx.Start();

            var admin = new EvvofenPbxAdmin(pbx, settings);
            admin.StartServer();
            return admin;
        }

        // "key=value" lines; blank lines and lines starting with '#' are skipped
        private static Dictionary<string, string> ReadSettings(string settingsFile)
        {
            var settings = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(settingsFile))
            {
                string text = line.Trim();
                int equals = text.IndexOf('=');
                // A '=' at index 0 means an empty key, so that line is skipped like one without
                // '='.
                if (text.Length == 0 || text.StartsWith("#") || equals < 1)
                    continue;
                // The text splits at the first '=', so the value may contain '='. A repeated key
                // keeps its last value, and "SipPort = 5070" becomes "SipPort" → "5070".
                settings[text.Substring(0, equals).Trim()] = text.Substring(equals + 1).Trim();
            }
            return settings;
        }
    }
}
