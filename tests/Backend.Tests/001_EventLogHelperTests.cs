/*
 * Points Mono's event log at a fresh temp directory, writes one error and one information entry
 * through EventLogger, then reads the stored entry files back to check that only the error was
 * written, naming its calling method and class.
 */
using System;
using System.Diagnostics;
using System.IO;
using EventLogHelper;
using Xunit;

public class EventLogHelperTests
{
    [Fact]
    public void ErrorEntryIsStoredInTheLocalEventLog()
    {
        string dir = Path.Combine(Path.GetTempPath(), "evlog" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + dir);
        EventLogger.WriteErrorToEventLog(new Exception("disk full"));
        EventLogger.WriteToEventLog("skipped without debug", EventLogEntryType.Information, 0);

        string[] entries = Directory.GetFiles(Path.Combine(dir, "EVVOFEN"), "*.log");
        // Exactly one file shows that the Information entry was not stored.
        Assert.Single(entries);
        string text = File.ReadAllText(entries[0]);
        Assert.Contains("ErrorEntryIsStoredInTheLocalEventLog method in EventLogHelperTests class", text);
        Assert.Contains("disk full", text);
    }
}
