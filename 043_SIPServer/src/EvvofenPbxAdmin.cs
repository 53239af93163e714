/*
 * Runs a UDP admin listener beside the PBX that takes plain-text requests from a management client
 * and answers them. The constructor pulls the call manager, extension container and settings from
 * the PBX. StartServer starts a background task that binds the admin port, drops datagrams not
 * sent from loopback or the configured local address, and passes each message to processMessage on
 * its own task. The first line of a message picks STATUS, which sends a text report to the address
 * and port on lines two and three, or KILLCALL, which hangs up matching calls and then posts a
 * STATUS request back to its own port. Stop, DieGracefully and Dispose close the socket and wait
 * for the listener task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

using System.Runtime.InteropServices;

using Ozeki.Media;
using Ozeki.VoIP;

using Ozeki.VoIP.PBX;
using Ozeki.VoIP.PBX.Session;
using Ozeki.VoIP.PBX.Services;
using Ozeki.VoIP.SIP;

namespace SIPServer
{
    // class to communicate with management application (web-gui, c# command program, bash script, ...)
    public class EvvofenPbxAdmin : IDisposable
    {
        /// <summary>
        /// Used only until the constructor overwrites adminPort from the "AdminPort" setting.
        /// </summary>
        public const uint DefaultAdminPort = 6060;
        private uint adminPort = DefaultAdminPort;

        private Task serverTask;
        private UdpClient receivingUdpClient;
        private IPEndPoint remoteIpEndPoint;

        private IPAddress localIPAddressToUse;
        /// <summary>
        /// Shared by the listener loop and DieGracefully; a cancelled source stays cancelled, so a
        /// stopped instance cannot listen again.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private bool Disposed = false;
        private Dictionary<string, string> globalSettings;

        // variables from EvvofenPbx
        private ICallManager callManager;
        private IExtensionContainer extensionContainer;
        private IBindingsContainer bindingsContainer;
        private IExtensionFactory extensionFactory;
        EvvofenPBX pbx;

        public EvvofenPbxAdmin(EvvofenPBX pbx, Dictionary<string, string> settings)
        {
            this.pbx = pbx;
            callManager = pbx.GetCallManager();
            extensionContainer = pbx.GetExtensionContainer();
            extensionFactory = pbx.GetExtensionFactory();
            bindingsContainer = pbx.GetBindingsContainer();
            this.globalSettings = settings;

            adminPort = uint.Parse(globalSettings["AdminPort"]);
            localIPAddressToUse = IPAddress.Parse(globalSettings["LocalIPToUse"]);

            pbx.Registration += registrationReceived;
            pbx.UnRegistration += unregistrationReceived;
        }

        public void Stop()
        {
            DieGracefully();
        }

        public void DieGracefully()
        {
            // Closing the socket first makes the blocking Receive in startListening throw, which
            // is what lets the loop reach its cancellation check; StartServer must have run so the
            // client exists.
            receivingUdpClient.Close();
            Console.WriteLine("Wait for Server shutdown.");
            cancellationTokenSource.Cancel();

            try
            {
                // Any exception from the task is swallowed so shutdown always reaches the
                // completion message.
                serverTask.Wait();
            }
            catch (Exception)
            {
            }
            Console.WriteLine("Server shutdown complete.");
        }

        public void StartServer()
        {
            // The socket is created inside the task, so receivingUdpClient stays null until the
            // task has begun running.
            serverTask = Task.Factory.StartNew(() => { startListening(); });
        }

        // loop to listen for messages from management application and process requests
        private void startListening()
        {
            // Binds on all interfaces at the admin port; if the port is already taken this throws
            // and the task ends.
            receivingUdpClient = new UdpClient((int)adminPort);
            while (!cancellationTokenSource.IsCancellationRequested)
            {
                try
                {
                    // Blocks until a message returns on this socket from a remote host.
                    remoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);
                    byte[] receiveBytes = receivingUdpClient.Receive(ref remoteIpEndPoint);
                    string receivedMessage = Encoding.ASCII.GetString(receiveBytes);
                    // Datagrams from any other address are dropped silently with no reply.
                    if (!IPAddress.IsLoopback(remoteIpEndPoint.Address) && !remoteIpEndPoint.Address.Equals(localIPAddressToUse))
                        continue;
                    // Each message gets its own task so building a report does not hold up
                    // receiving; handlers may therefore run at the same time against the call
                    // manager.
                    Task.Factory.StartNew(() => { processMessage(receivedMessage); });
                }
                catch (SocketException e)
                {
                    // Whatever the code, the error is absorbed and control returns to the loop
                    // condition, which ends the loop once DieGracefully has cancelled.
                    switch (e.ErrorCode)
                    {
                        case 10004:
                            /* timeout */
                            break;
                        case 10060:
                            /* timeout */
                            break;
                        default:
                            break;
                    }
                }
            }
            receivingUdpClient.Close();
            Console.WriteLine("Out of Listening Loop.");
        }

        // process admin message from admin client (web-gui, command prog, etc.)
        private void processMessage(string receivedMessage)
        {
            List<string> messageLines = new List<string>();
            messageLines.AddRange(Regex.Split(receivedMessage, @"\r?\n"));

            // first line of command identifies the type, other elements depend on type

            string type = messageLines[0];
            // The type is matched exactly and case-sensitively; unknown types get no reply.
            switch (type)
            {
                case "STATUS":
                    sendSystemStatus(messageLines);
                    break;
                case "KILLCALL":
                    killCall(messageLines);
                    break;
                default:
                    break;
            }
        }

        private void sendSystemStatus(List<string> messageLines)
        {
            // Needs the type, reply IP and reply port; a missing or unparseable value returns
            // without replying.
            if (messageLines.Count < 3)
                return;

            IPAddress ip = IPAddress.None;
            if (!IPAddress.TryParse(messageLines[1], out ip))
                return;
            // The reply target is limited the same way as the sender, so reports go only to this
            // host.
            if (!IPAddress.IsLoopback(ip) && !ip.Equals(localIPAddressToUse))
                return;

            int port;
            if (!int.TryParse(messageLines[2], out port))
                return;

            // build status report
            var sb = new StringBuilder();

            // add system configurations
            var pbxConfigs = pbx.ConfigData;
            // Keys starting with "user" are held back for the Extensions section below.
            foreach (var c in pbxConfigs.configs.Where(kv => (!kv.Key.StartsWith("user"))))
            {
                if (c.Key.StartsWith("user"))
                    continue;
                sb.AppendLine(c.Key.ToString() + ": " + c.Value.ToString());
            }

            sb.AppendLine();
            sb.AppendLine("Extensions");
            var currentExtensions = extensionContainer.GetExtensions();
            foreach (var kv in pbxConfigs.configs.Where(kv => (kv.Key.StartsWith("user"))))
            {
                // Looks for an online extension whose ID is a prefix of the configured value; with
                // no match the line is printed with an empty location.
                var ie = currentExtensions.SingleOrDefault(e => (kv.Value.StartsWith(e.ExtensionID)));
                string locationInfo = "";
                if (ie != null)
                {
                    var ui = pbx.GetUserInfo(ie.ExtensionID);
                    locationInfo = string.Format("Registered to {0}:{1}", ui.RemoteEndpoint, ui.Protocol);
                }
                // Pads the value to width five, e.g. "  101: Registered to ...".
                sb.AppendLine(string.Format("{0,5}: {1}", kv.Value, locationInfo));
            }
                // add current call status
                sb.AppendLine();
            sb.AppendLine(string.Format("Current Calls Status"));
            // ActiveSessions is enumerated once for the count and again for the loop, so calls can
            // start or end between the two.
            if (callManager.ActiveSessions.Count() == 0)
            {
                sb.AppendLine("None.");
            }
            if (callManager.ActiveSessions.Count() > 0)
            {
                foreach (var session in callManager.ActiveSessions)
                {
                    sb.AppendLine(string.Format("Call: From:[{0}] To:[{1}] Status:{2} Start Time:{3}, Duration:{4:0.00} seconds. sessionId:{5}",
                                    session.CallerInfo.DialInfo.SIPCallerID.ToString(),
                                    session.CalleeInfo.DialInfo.SIPDialed.ToString(),
                                    session.SessionState.ToString(),
                                    session.StartTime,
                                    session.TalkDuration.TotalSeconds,
                                    session.SessionID));
                }
            }

            sendAdminMessage(ip, port, sb.ToString());
        }

        private void killCall(List<string> messageLines)
        {
            // Needs four lines: type, reply IP, reply port and the SIP user name whose calls are
            // ended.
            if (messageLines.Count < 4)
                return;

            IPAddress ip = IPAddress.None;
            if (!IPAddress.TryParse(messageLines[1], out ip))
                return;

            int port;
            if (!int.TryParse(messageLines[2], out port))
                return;

            string extensionToKill = messageLines[3];
            foreach (var session in callManager.ActiveSessions)
            {
                // Compares the user name exactly against either side of the call, so every
                // matching session is affected.
                if (session.CalleeInfo.DialInfo.SIPDialed.UserName == extensionToKill ||
                    session.CallerInfo.DialInfo.SIPCallerID.UserName == extensionToKill)
                {
                    // Only connected sessions are hung up; calls in any other state are left
                    // alone.
                    if (session.SessionState == SessionState.Connected)
                    {
                        session.CloseWithHangUp();
                    }
                }
            }

            // send back a result
            StringBuilder sb = new StringBuilder();
            // Instead of replying directly, builds a STATUS request carrying the requester's IP
            // and port and sends it to this admin port at localIPAddressToUse, so the listener
            // accepts it and the requester receives a fresh report; sendSystemStatus still rejects
            // a reply IP that is not local.
            sb.AppendLine("STATUS");
            sb.AppendLine(ip.ToString());
            sb.AppendLine(port.ToString());

            sendAdminMessage(localIPAddressToUse, (int)adminPort, sb.ToString());
        }

        public void sendAdminMessage(IPAddress ipDest, int port, string st)
        {
            // ASCII, matching the receiving side; characters outside ASCII are sent as '?'.
            byte[] sendBytes = Encoding.ASCII.GetBytes(st);
            try
            {
                IPEndPoint ipEndPoint = new IPEndPoint(ipDest, port);
                // A new client is used for each message and closed after one send; failures are
                // only logged.
                UdpClient udpClient = new UdpClient();
                udpClient.Connect(ipEndPoint);
                udpClient.Send(sendBytes, sendBytes.Length);
                udpClient.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("sendSIPMessage Exception is " + e.Message);
            }
        }

        private void registrationReceived(object sender, RegistrationEventArgs e)
        {
        }

        private void unregistrationReceived(object sender, RegistrationEventArgs e)
        {
        }

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern. 
        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless by running shutdown once.
            if (Disposed)
                return;

            if (disposing)
            {
                // Shutdown runs only on an explicit Dispose call, when disposing is true.
                DieGracefully();
            }

            Disposed = true;
        }

    }
}
