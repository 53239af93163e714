/*
 * Blocks the main thread on one ManualResetEvent that either Ctrl+C or the end of standard input
 * sets, then stops the server and exits with 0; without a config directory argument it exits with
 * 2 before starting anything.
 */
using System;
using System.Threading;

namespace ozSMSServer
{
    /// <summary>
    /// Starts the server on a config directory and runs it until stdin closes or Ctrl+C.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: mono ozSMSServer.exe <configdir>");
                return 2;
            }

            SmsServer server = new SmsServer(args[0]);
            server.Start();
            Console.WriteLine("ozSMSServer running: " + server.ServiceUri + " (close stdin or press Ctrl+C to stop)");

            ManualResetEvent stop = new ManualResetEvent(false);
            // Cancelling keeps the process alive so that Stop runs.
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            // Background, so this reader does not hold the process open after Main returns.
            new Thread(() => { while (Console.In.ReadLine() != null) { } stop.Set(); }) { IsBackground = true }.Start();
            stop.WaitOne();

            server.Stop();
            return 0;
        }
    }
}
