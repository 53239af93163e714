/*
 * Reads Linux system details from the /proc text files through CyneTraStrings.OzReadFile and pulls
 * single values out with regular expressions. Each method reads its file on every call, returns
 * the captured text as it stands with no unit, and falls back to the string "Unkonwn" when nothing
 * matches or reading throws.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Web;

namespace CyneTra
{
    public static class OzLinux
    {

        public static string GetTotalMemory()
        {
            try
            {
                string strMemInfo = CyneTraStrings.OzReadFile("/proc/meminfo");
                // Without Multiline, ^ anchors only at the start of the whole text, so this
                // matches only when MemTotal is the first line. "MemTotal:   16318480 kB" yields
                // "16318480".
                Match mat = Regex.Match(strMemInfo, "^MemTotal:[^0-9]*([0-9]*).*");
                if (mat.Success)
                {
                    GroupCollection gc = mat.Groups;

                    return gc[1].ToString();
                }
                else
                {
                    return "Unkonwn";
                }
            }
            catch
            {
                return "Unkonwn";
            }
        }

        public static string GetFreeMemory()
        {
            try
            {
                string strMemFree = CyneTraStrings.OzReadFile("/proc/meminfo");
                // Multiline lets ^ match at any line start. Because [0-9]* may be empty, the match
                // can succeed with an empty capture.
                Match mat1 = Regex.Match(strMemFree, "^MemFree:[^0-9]*([0-9]*).*", RegexOptions.Multiline);
                if (mat1.Success)
                {
                    GroupCollection gc = mat1.Groups;

                    return gc[1].ToString();
                }
                else
                {
                    return "Unkonwn";
                }
            }
            catch
            {
                return "Unkonwn";
            }
        }

        public static string GetCpUname()
        {
            try
            {
                string strCpUname = CyneTraStrings.OzReadFile("/proc/cpuinfo");
                // Splitting on both characters leaves empty entries between \r\n pairs. These
                // cannot match and are passed over.
                string[] arrCpuName = strCpUname.Split(new char[] { '\r', '\n' });
                foreach (string strCName in arrCpuName)
                {
                    // Exactly one non-colon character must sit on each side of the colon. "model
                    // name\t: X" captures "X", and the first matching line wins.
                    System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(strCName, "model name[^:]:[^:](.*)");
                    if (match.Success)
                    {
                        GroupCollection gc = match.Groups;
                        string value = gc[1].ToString();
                        return value;
                    }
                }
                
                return "Unkonwn";
                

            }
            catch
            {
                return "Unkonwn";
            }
        }
    }


}
