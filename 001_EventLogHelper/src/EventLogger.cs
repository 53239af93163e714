/*
 * Writes messages to the Windows event log under a source named after the current application
 * domain, creating that source in a custom log when it is missing. Information entries are written
 * only when debug is positive, while other entry types are written regardless of debug.
 * WriteErrorToEventLog finds its caller on the stack and forwards an Error entry with debug 1, so
 * its logging failures are rethrown.
 */
using System;
using System.Diagnostics;


namespace EventLogHelper
{
    public static class EventLogger
    {
        public static void WriteToEventLog(String evtString, EventLogEntryType evtType, int debug)
        {
            try
            {
                if (evtType == EventLogEntryType.Information)
                {
                    // A debug of zero or less drops Information entries without writing anything.
                    if (debug > 0)
                    {
                        if (!EventLog.SourceExists(AppDomain.CurrentDomain.FriendlyName))
                            EventLog.CreateEventSource(AppDomain.CurrentDomain.FriendlyName, "EVVOFEN");
                        EventLog.WriteEntry(AppDomain.CurrentDomain.FriendlyName, evtString, evtType);
                    }
                }
                else
                {
                    if (!EventLog.SourceExists(AppDomain.CurrentDomain.FriendlyName))
                        EventLog.CreateEventSource(AppDomain.CurrentDomain.FriendlyName, "EVVOFEN");
                    EventLog.WriteEntry(AppDomain.CurrentDomain.FriendlyName, evtString, evtType);
                }
            }
            catch (Exception ex)
            {
                // With debug at zero, failures such as missing rights to create the source are
                // swallowed.
                if (debug != 0)
                    throw ex;
            }          
            
        }


        public static void WriteErrorToEventLog(Exception ex)
        {
            StackTrace stackTrace = new StackTrace();
            // Frame 1 is the method that called WriteErrorToEventLog; a constructor appears as
            // .ctor and is reported as Constructor.
            string funcName = stackTrace.GetFrame(1).GetMethod().Name == ".ctor" ? "Constructor" :
                              stackTrace.GetFrame(1).GetMethod().Name;
            WriteToEventLog("There was an error calling " + funcName + " method in " + stackTrace.GetFrame(1).GetMethod().ReflectedType.Name + " class" + 
                  Environment.NewLine + "Error Message:" + Environment.NewLine + ex.Message, EventLogEntryType.Error, 1);
        }

    }
}
