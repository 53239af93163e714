/*
 * Copies /bin/sleep under a random name and starts the copy for 60 seconds. It then runs
 * Killer.exe under mono with that name, expecting Killer's output to report the copy's process id
 * and the copy to exit within five seconds.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class KillerTests
{
    [Fact]
    public void KillsTheProcessGivenByName()
    {
        // The random name keeps Killer from matching any other running process.
        string name = "zzk" + Guid.NewGuid().ToString("N").Substring(0, 10);
        string copy = Path.Combine(Path.GetTempPath(), name);
        File.Copy("/bin/sleep", copy);
        Process.Start("chmod", "+x " + copy).WaitForExit();
        Process target = Process.Start(copy, "60");
        try
        {
            var killer = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Killer.exe") + " " + name)
                { UseShellExecute = false, RedirectStandardOutput = true };
            Process run = Process.Start(killer);
            string output = run.StandardOutput.ReadToEnd();
            run.WaitForExit();

            Assert.Contains("Killing application with ID: " + target.Id, output);
            Assert.True(target.WaitForExit(5000));
        }
        finally
        {
            if (!target.HasExited) target.Kill();
            File.Delete(copy);
        }
    }
}
