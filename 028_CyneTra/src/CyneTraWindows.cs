using System;
using System.IO;

namespace CyneTra
{
    /// <summary>
    /// File system and host helpers (named after the system they were first written for; they use
    /// only what Mono has too).
    /// </summary>
    public static class CyneTraWindows
    {
        public static bool OzCreateDirIfNe(string directory)
        {
            string errorMessage;
            return OzCreateDirIfNe(directory, out errorMessage);
        }

        /// <summary>
        /// Creates the directory unless it exists. On failure errorMessage tells why; on success it
        /// is "".
        /// </summary>
        public static bool OzCreateDirIfNe(string directory, out string errorMessage)
        {
            errorMessage = "";
            try
            {
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                return true;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// The program's directory, ending with a separator.
        /// </summary>
        public static string OzExeDir()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (!dir.EndsWith(CyneTraStrings.FileSep))
            {
                dir += CyneTraStrings.FileSep;
            }
            return dir;
        }

        /// <summary>
        /// The operating system's name and version; verbose adds the runtime's version.
        /// </summary>
        public static string OzGetOsVersion(bool verbose)
        {
            string os = Environment.OSVersion.ToString();
            if (verbose)
            {
                os += " (CLR " + Environment.Version + (Environment.Is64BitProcess ? ", 64 bit)" : ", 32 bit)");
            }
            return os;
        }
    }
}
