using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CyvaRix;
using ozApplicationAPI;
using ozSMSServer;

namespace Backend.Tests
{
    /// <summary>
    /// A started server hosting one driver "d" (for the Standard user "u", routed both ways) against an
    /// operator stand-in from stubs/ run as a process: its stdout lines can be awaited, its stdin takes
    /// the commands that make the operator send. Shared by the tests of 015, 037 and 038.
    /// </summary>
    public class SoapDriverRig : IDisposable
    {
        public readonly SmsServer Server;
        private readonly Process peer;
        private readonly BlockingCollection<string> peerLines = new BlockingCollection<string>();
        private readonly string dir = Path.Combine(Path.GetTempPath(), "rig" + Guid.NewGuid().ToString("N"));

        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <param name="peerScript">the stand-in, relative to stubs/</param>
        /// <param name="driverSettings">"key=value" lines of the driver section</param>
        public SoapDriverRig(string peerScript, string peerArgs, string protocol, string driverSettings)
        {
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs"));
            peer = Process.Start(new ProcessStartInfo("python3", "-u " + Path.Combine(stubs, peerScript) + " " + peerArgs)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            });
            peer.OutputDataReceived += (sender, e) => { if (e.Data != null) peerLines.Add(e.Data); };
            peer.BeginOutputReadLine();
            PeerSays("listening");

            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, SmsServer.SettingsFileName),
                "APIPort=" + FreePort() + "\n[driver d]\nProtocol=" + protocol + "\nLogCommunication=on\n" + driverSettings
                + "\n[user u]\nType=Standard\n[route out]\nUsername=u\nOperator=d\nDirection=Outbund\n"
                + "[route in]\nUsername=u\nOperator=d\nDirection=Inbound\n");
            Server = new SmsServer(dir);
            Server.Start();
        }

        /// <summary>
        /// The user "u" sends a text; returns the message id.
        /// </summary>
        public string Send(string recipient, string text)
        {
            return Server.Users["u"].SendMessage(new OzApplicationSMS { Receiver = recipient, Sender = "", MessageData = text });
        }

        public void Tell(string line)
        {
            peer.StandardInput.WriteLine(line);
            peer.StandardInput.Flush();
        }

        /// <summary>
        /// The next line of the stand-in starting with prefix (earlier other lines are dropped).
        /// </summary>
        public string PeerSays(string prefix)
        {
            string line;
            while (peerLines.TryTake(out line, 20000))
            {
                if (line.StartsWith(prefix))
                {
                    return line;
                }
            }
            throw new TimeoutException("The stand-in did not say '" + prefix + "'.");
        }

        /// <summary>
        /// The first message in the user's folder that matches, waiting for it up to 20 s (or the seconds given).
        /// </summary>
        public ozSMSServer.Message WaitFor(Folder folder, Func<ozSMSServer.Message, bool> match, int seconds = 20)
        {
            for (int i = 0; i < seconds * 10; i++)
            {
                ozSMSServer.Message found = Server.Users["u"].List(folder).FirstOrDefault(match);
                if (found != null)
                {
                    return found;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("No such message in " + folder + ".");
        }

        public void Dispose()
        {
            Server.Stop();
            if (!peer.HasExited)
            {
                peer.Kill();
            }
            peer.Dispose();
            try
            {
                Directory.Delete(dir, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
