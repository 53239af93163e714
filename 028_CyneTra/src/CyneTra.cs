/*
 * Converts between DateTime values and seconds counted from midnight 1970-01-01, and formats a
 * DateTime as an email-style date string. A comparer orders objects by the length of their string
 * form, longest first, and a small holder pairs a success flag with rows of string columns. Both
 * conversions measure from the same epoch, so whole seconds round-trip through them.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;

namespace CyneTra
{
    public static class CyneTraDate
    {
        static public int DaySecCount = 24 * 60 * 60;
        static public string[] Days = new string[] { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" };
        static public string[] Months = new string[] { "jan", "feb", "mar", "apr", "may", "jun", "jul", "aug", "sep", "oct", "nov", "dec" };

        static public double UnixNow()
        {
            // DateTime.UtcNow is UTC and the epoch here is midnight 1970-01-01, so the result
            // counts seconds from midnight 1970-01-01 UTC.
            TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);

            return t.TotalSeconds;
        }

        static public DateTime UnixToDateTime(double unixt)
        {
            DateTime Dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // The epoch is built with unspecified Kind, so the returned value has unspecified Kind
            // too.
            Dt = Dt.AddSeconds(unixt);
            return Dt;
        }

        static public long DateTimeToUnix(DateTime dt)
        {
            TimeSpan t = dt - new DateTime(1970, 1, 1, 0, 0, 0, 0);

            // The cast truncates toward zero, so 90.7 seconds becomes 90 and -1.5 becomes -1.
            long un = (long)t.TotalSeconds;
            return un;
        }

        static public string ToEmailDate(DateTime dt)
        {
            string gday = "";
            DayOfWeek dw = dt.DayOfWeek;

            switch (dw)
            {
                case DayOfWeek.Monday: gday = "Mon";break;
                case DayOfWeek.Tuesday: gday = "Tue";break;
                case DayOfWeek.Wednesday: gday = "Wed"; break;
                case DayOfWeek.Thursday: gday = "Thu";break;
                case DayOfWeek.Friday: gday = "Fri";break;
                case DayOfWeek.Saturday: gday = "Sat";break;
                case DayOfWeek.Sunday: gday = "Sun";break;
                default: break;
            }

            // Month runs 1 to 12, so subtracting one gives indexes 0 to 11 into Months.
            int m = dt.Month - 1;
            string mnt = Months[m];
            // The "zz" specifier gives a signed two-digit hour offset such as "+02", and the
            // appended "00" makes it "+0200"; the day has no leading zero.
            string gmonth = gday + dt.ToString(", d ") + mnt + " " + dt.ToString("yyyy HH:mm:ss zz") + "00";

            return gmonth;
        }                
    }

    public class LengthComparer : IComparer
    {
        int IComparer.Compare(object x, object y)
        {
            // Passing y before x reverses the order, so a sort puts the longest strings first.
            return new CaseInsensitiveComparer().Compare(y.ToString().Length, x.ToString().Length);
        }
    }public class OzResultSet
    {public bool Result;
        public List<List<string>> ResultSet;

        public OzResultSet()
        {
            Result = false;
            ResultSet = new List<List<string>>();
        }

        public OzResultSet(bool result, List<List<string>> resultSet)
        {
            Result = result;
            // The list reference is stored as given, so later changes by the caller show up here.
            ResultSet = resultSet;
        }
    }    
}
