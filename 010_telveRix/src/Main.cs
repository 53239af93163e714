/*
 * Sends pager messages over SNPP through one TCP session for the host's SMS connection framework.
 * OnConfigure must run first, because it stores the host, port and keepalive period that OnConnect
 * uses to open the socket and read the server greeting. When the period is positive, OnConnect
 * also starts a timer. OnSubmit then sends PAGE, MESS and SEND in turn. TimerTick runs on a
 * thread-pool thread and sends RESE when the session has been idle. Both hold the sync lock, so
 * the command and reply of one do not interleave with the other's on the shared reader and writer.
 * OnDisconnect stops the timer and sends QUIT.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using ozConnectionAPI;
using CyneTra;

namespace telveRix
{
    public class Main: OzConnectionEventsImpl
    {
        private readonly System.Timers.Timer timer = new System.Timers.Timer();
        private TelveRixConfigForm configForm;
        private TcpClient tcpClient;
        private string host;
        private int port;
        private NetworkStream stream;
        private System.IO.StreamReader streamReader;
        private System.IO.StreamWriter streamWriter;
        /// <summary>
        /// Time of the last activity. It is set when the greeting is read and at the start of each
        /// OnSubmit, and TimerTick compares it with the timer interval.
        /// </summary>
        private DateTime lastMessage;
        /// <summary>
        /// Keepalive period in seconds, taken from SNPPKeepAlive. Zero or less leaves the timer
        /// off.
        /// </summary>
        private int interval;
        /// <summary>
        /// Guards the stream reader and writer, which OnSubmit and the timer thread share.
        /// </summary>
        private readonly object sync = new object();

        public override Form OnGetConfigformControl()
        {
            // Created on the first request and then reused, so the host always gets the same form
            // instance.
            return configForm ?? (configForm = new TelveRixConfigForm());
        }

        public override string OnGetConfigFormControlName()
        {
            return "telveRix.telveRix_ConfigForm";
        }

        public override void OnInit()
        {
            Description.ServiceProviderConnectionName = "SNPP (Pager) Connection";
            Description.ServiceProviderConnectionDescription = "The Simple Network Paging Protocol (SNPP) allows you to send messages to pager over the Internet.";
            Description.ServiceProviderProtocol = "SNPP";
            Description.ServiceProviderConnectionIcon80X56 = "snpp.gif";
            Description.Page = "IP SMS connections (SMS)";
            Description.LicenceName = "PAG";
            Description.Order = 28;
        }

        public override string OnGetNiceName()
        {
            return "SNPP (Pager) Connection";
        }

        /// <summary>
        /// Connect
        /// </summary>
        /// <returns>The connection result.</returns>
        public override int OnConnect()
        {
            // Returns 1 on success and 0 on failure, the reverse of the codes OnSubmit returns.
            try
            {
                Log("Connecting...");
                
                // Any handler left by an earlier attempt is detached, then the handler is attached
                // before connecting. Each failure path that reaches the catch detaches it again.
                timer.Elapsed -= TimerTick;
                timer.Elapsed += TimerTick;

                tcpClient = new TcpClient();
                tcpClient.Connect(host, port);

                if (!tcpClient.Connected) return 0;

                stream = tcpClient.GetStream();
                streamReader = new System.IO.StreamReader(stream);
                streamWriter = new System.IO.StreamWriter(stream);
                streamWriter.NewLine = "\r\n";

                // A read or write that waits longer than 100 ms throws. Here that lands in the
                // catch, and in OnSubmit and TimerTick it leads to a disconnection request.
                stream.ReadTimeout = 100;
                stream.WriteTimeout = 100;
                streamWriter.AutoFlush = true;

                var response = streamReader.ReadLine();

                // Null means the stream ended before the server sent a greeting.
                if (response == null) return 0;

                LogLow(true, response);

                lastMessage = DateTime.Now;

                // SNPP replies begin with a three-digit code, and any code starting with 2 counts
                // as acceptance.
                if (!response.StartsWith("2")) return 0;

                // With no keepalive configured, the session stays open without a timer.
                if (interval <= 0) return 1;

                // This is integer division: a 45-second period gives 45/2 = 22, so the timer fires
                // every 22000 ms.
                timer.Interval = interval/2 * 1000;

                timer.Start();
            }
            catch (Exception ex)
            {
                try
                {
                    timer.Elapsed -= TimerTick;
                }
                catch (Exception)
                {
                }

                Log(ex.Message);
                return 0;
            }

            return 1;
        }

        private void TimerTick(object sender, EventArgs e)
        {
            lock (sync)
            {
                // A reset is sent only when the session has been idle at least one timer interval,
                // about half the keepalive period. Firing at half the period means an idle
                // session gets a reset before the full period passes.
                if (DateTime.Now - lastMessage < TimeSpan.FromMilliseconds(timer.Interval)) return;

                try
                {
                    LogLow(false, "RESE");

                    streamWriter.WriteLine("RESE");

                    var response = streamReader.ReadLine();

                    LogLow(true, response);
                }
                catch (Exception ex)
                {
                    Log(ex.Message);
                    // Any error during the reset exchange asks the host to disconnect.
                    SmsServer.RequestDisconnection();
                }
            }
        }

        public override void OnDisconnect()
        {
            try
            {
                timer.Elapsed -= TimerTick;
            }
            catch (Exception)
            {
            }

            if (timer.Enabled)
            {
                timer.Stop();
            }

            // QUIT is sent only while the socket still reports connected, and its reply is not
            // read before closing.
            if (tcpClient == null || !tcpClient.Connected)
            {
                return;
            }

            streamWriter.WriteLine("QUIT");
            tcpClient.Close();
        }

        public override void OnConfigure(ozHashtable settings, StringBuilder error)
        {
            OzValueProperties prop;

            // Each setting is read through the validator with a default and, for the numbers, a
            // bounds list: 444 for the port and 45 seconds for the keepalive. Problems are
            // reported into error.
            prop = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "SNPPServer", settings, "example.com", error);

            host = prop.GetStringParamValue;

            prop = OzValueValidator.CheckValue(SmsServer.Logwriter, "SNPPPort", settings, new ArrayList{1, 65536}, 444, true, true, false, OzValueValidator.ValueCheckBypassInt32MinMax, true, error);

            port = prop.GetInt32ParamValue;

            prop = OzValueValidator.CheckValue(SmsServer.Logwriter, "SNPPKeepAlive", settings, new ArrayList { 0 , 600 }, 45, true, true, false, OzValueValidator.ValueCheckBypassInt32MinMax, true, error);

            interval = prop.GetInt32ParamValue;
        }

        public override int OnSubmit(OzConnectionSMS sms, ref int errorCode, ref string errorMessage)
        {
            // The time is stamped before the lock is taken, so a timer tick waiting on the lock
            // sees recent activity and skips its RESE.
            lastMessage = DateTime.Now;
            
            lock (sync)
            try
            {
                var paging = "PAGE " + SingleLine(sms.Receiver);

                LogLow(false, paging);
                streamWriter.WriteLine(paging);
                
                var response = streamReader.ReadLine();

                // A null reply means the stream ended. The message is reported as failed without
                // asking for a disconnection.
                if (response == null) return 1;

                LogLow(true, response);

                if (!response.StartsWith("2"))
                {
                    // Substring(3) drops the three-digit code and logs the server's remaining
                    // text, so "550 Error" logs " Error".
                    Log(response.Substring(3));
                    return 1;
                }

                var message = "MESS " + SingleLine(sms.MessageData);

                LogLow(false, message);
                streamWriter.WriteLine(message);
                
                response = streamReader.ReadLine();

                if (response == null) return 1;

                LogLow(true, response);
                if (!response.StartsWith("2"))
                {
                    Log(response.Substring(3));
                    return 1;
                }

                LogLow(false, "SEND");
                // SEND asks the server to deliver the page built from the preceding PAGE and MESS.
                streamWriter.WriteLine("SEND");
                
                response = streamReader.ReadLine();

                if (response == null) return 1;

                LogLow(true, response);

                if (!response.StartsWith("2"))
                {
                    Log(response.Substring(3));
                    return 1;
                }
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                SmsServer.RequestDisconnection();
                return 1;
            }

            return 0;
        }

        #region helpers

        private static string SingleLine(string value)
        {
            // Carriage returns and line feeds become spaces so the value stays on one command
            // line. A newline inside it would end the command early, and the rest would be read as
            // a new command. Null stays null, which the string concatenation turns into an empty
            // argument.
            return value == null ? null : value.Replace('\r', ' ').Replace('\n', ' ');
        }

        private void Log(string entry)
        {
            // Human-readable entries, written only when message logging is enabled.
            if (!SmsServer.CanLogMsgs) return;

            SmsServer.Logwriter.Log(entry);
        }

        private void LogLow(bool incoming, string entry)
        {
            // Raw protocol lines, written only when communication logging is enabled. The arrow
            // shows direction: "<-" for server replies and "->" for commands sent.
            if (!SmsServer.CanLogComm) return;

            SmsServer.Logwriter.Log(incoming ? " <- " : " -> ", entry);
        }

        #endregion
    }
}
