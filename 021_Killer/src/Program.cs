/*
 * Kills every running process whose name matches a command-line argument and prints each attempt.
 * Per-process errors are caught so the loop continues.
 */
using System;
using System.Linq;
using System.Diagnostics;

namespace Killer
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // Each argument's matching processes are flattened into one lazy sequence, so a
                // failed name lookup stops the loop and reaches the outer catch.
                foreach (var process in args.Select(Process.GetProcessesByName).SelectMany(processes => processes))
                {
                    try
                    {
                        Console.WriteLine("Killing application with ID: {0}", process.Id);
                        process.Kill();
                    }
                    catch (Exception ex)
                    {
                        // Reports the failure and moves on to the next process.
                        Console.WriteLine("Error killing application with ID: {0}, Message: {1}", process.Id, ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error killing applications. Exception message: {0}", ex.Message);
            }
        }
    }
}
