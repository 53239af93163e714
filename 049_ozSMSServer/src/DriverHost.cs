/*
 * Wraps one connection plugin as a driver: the constructor gives the plugin this object as its
 * IConnection, Configure hands it the settings table, and Start connects it and starts a single
 * background worker. Enqueue adds messages to a queue that the worker passes to Submit one at a
 * time, holding back while the driver is disconnected or while the pending submits fill
 * WindowSize. A submit ends in Complete, reached from OnSubmit's direct result, from the plugin's
 * OnSubmitAccepted/OnSubmitRejected callbacks, or from a timeout timer. Sent messages with a
 * CallbackId then wait in awaitingReport until a final delivery report arrives. The queue object
 * is the lock and wait handle for the queue, pending, worker and stopping; awaitingReport has its
 * own lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CyneTra;
using CyvaRix.Config.Driver;
using ozConnectionAPI;

namespace ozSMSServer
{
    /// <summary>
    /// One driver: the connection plugin, its settings and logger, and the IConnection the plugin calls.
    /// Outgoing messages wait in a queue that a worker thread submits while the driver is connected.
    /// </summary>
    public class DriverHost : IConnection
    {
        /// <summary>
        /// Keeps the message with the user to be told when its submit or its delivery report ends.
        /// </summary>
        private class Outgoing
        {
            public UserHost User;
            public Message Message;
        }

        public readonly SmsServer Server;
        public readonly string Name;
        public readonly string Protocol;
        public readonly OzConnectionEventsImpl Plugin;
        public ozHashtable Settings;
        private readonly OzLogger logger;
        /// <summary>
        /// Volatile because it is read without the lock by ConnectionStateConnnected, Stop and the
        /// reconnect callback, and written both inside and outside the queue lock.
        /// </summary>
        private volatile bool connected;
        /// <summary>
        /// Set by Stop and left set afterwards; only Start clears it, and only when it creates a
        /// new worker.
        /// </summary>
        private bool stopping;
        private Thread worker;
        private Timer pollTimer;
        /// <summary>
        /// Incremented with Interlocked, so the first submit gets 1 and numbers stay unique even if
        /// submits overlap.
        /// </summary>
        private int sequenceNumber;
        private readonly Queue<Outgoing> queue = new Queue<Outgoing>();
        // submits the plugin answered with 2, by the OzConnectionSMS it was given
        private readonly Dictionary<OzConnectionSMS, Outgoing> pending = new Dictionary<OzConnectionSMS, Outgoing>();
        // sent messages waiting for a delivery report, by the CallbackId the plugin set
        private readonly Dictionary<string, Outgoing> awaitingReport = new Dictionary<string, Outgoing>();

        /// <summary>
        /// The instance directory and the logger exist before DoInit, so both are already there
        /// when the plugin first gets this object.
        /// </summary>
        public DriverHost(SmsServer server, string name, string protocol, OzConnectionEventsImpl plugin, ozHashtable settings, string assemblyPath)
        {
            Server = server;
            Name = name;
            Protocol = protocol;
            Plugin = plugin;
            Settings = settings;
            Directory.CreateDirectory(InstanceDir);
            logger = server.NewLogger("driver_" + name);
            Plugin.DoInit(this);
            Plugin.OnLoaded(assemblyPath);
        }

        /// <summary>
        /// Hands the settings to the plugin (the ones given merged into the driver's) and returns the
        /// values it rejected: its ERROR lines. Its warnings, and a parameter it needs but the settings
        /// contract has no field for (ERROR 1801, e.g. 003's PollInterval), are only logged.
        /// </summary>
        public string Configure(ConfigDriver config)
        {
            // A null config means the caller has already written into Settings, as the admin form
            // post does. Otherwise the contract's non-null fields overwrite their keys, and
            // Protocol is set back to the driver's own.
            if (config != null)
            {
                ConfigMapper.ToSettings(config, Settings);
                Settings["Protocol"] = Protocol;
            }
            StringBuilder error = new StringBuilder();
            Plugin.OnConfigure(Settings, error);
            StringBuilder rejected = new StringBuilder();
            // Splitting on both CR and LF with empty entries removed turns CRLF into a single
            // line. The colon in the skipped prefix keeps a longer code that starts with the same
            // digits from being dropped.
            foreach (string line in error.ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (line.StartsWith("ERROR") && !line.StartsWith("ERROR " + OzErrorLog.CONFIG_VALUEERROR_MAN_NULL_NODEF + ":"))
                {
                    rejected.AppendLine(line);
                }
            }
            // Trim removes AppendLine's last newline, so when nothing is rejected the result is
            // empty and callers can test its Length.
            return rejected.ToString().Trim();
        }

        public ConfigDriver GetConfig()
        {
            // Starts from the protocol's defaults and overlays only the settings that parse.
            // Connected comes from the live state, not from the settings.
            ConfigDriver config = ConfigMapper.FromSettings(Settings, ConfigDriver.Create(Protocol));
            config.Connected = connected;
            return config;
        }

        public bool Start()
        {
            // OnStart and OnConnect run under the queue lock, so a second Start while connected
            // returns true without calling them again. Only an OnConnect result of 1 counts as
            // connected.
            lock (queue)
            {
                if (connected)
                {
                    return true;
                }
                Plugin.OnStart();
                connected = Plugin.OnConnect() == 1;
                logger.Log(connected ? "Connected." : "Connection failed.");
                if (connected && worker == null)
                {
                    stopping = false;
                    worker = new Thread(Work) { IsBackground = true, Name = "driver " + Name };
                    worker.Start();
                }
                // Wakes a worker that is waiting on the queue so it checks connected again.
                Monitor.PulseAll(queue);
                return connected;
            }
        }

        public void Stop()
        {
            // The worker is taken and stopping is set under the lock, but it is joined outside the
            // lock. Work needs the lock to see stopping and return, so joining while holding it
            // would never finish.
            Thread stopped;
            lock (queue)
            {
                stopping = true;
                stopped = worker;
                worker = null;
                Monitor.PulseAll(queue);
            }
            if (stopped != null)
            {
                stopped.Join();
            }
            // Polling stops and OnDisconnect runs only after the worker has exited, so no submit
            // from the worker overlaps the disconnect.
            StopPolling();
            if (connected)
            {
                connected = false;
                Plugin.OnDisconnect();
                logger.Log("Disconnected.");
            }
        }

        public void Shutdown()
        {
            Stop();
            Plugin.OnShutdown();
            logger.StopAndWait();
        }

        /// <summary>
        /// Messages are accepted whether or not the driver is connected; they wait until a
        /// connected worker takes them.
        /// </summary>
        public void Enqueue(UserHost user, Message message)
        {
            lock (queue)
            {
                queue.Enqueue(new Outgoing { User = user, Message = message });
                Monitor.PulseAll(queue);
            }
        }

        /// <summary>
        /// Submits the queued messages while connected; when idle (and no StartPolling interval is set)
        /// the plugin's OnPoll runs every second.
        /// </summary>
        private void Work()
        {
            while (true)
            {
                Outgoing item = null;
                bool idle = false;
                lock (queue)
                {
                    // Math.Max keeps at least one submit possible. For example, with WindowSize 2
                    // and two pending, the worker waits until Complete frees a slot and pulses. A
                    // 1 s wait that times out while connected, with no poll timer, sets idle and
                    // leaves the loop.
                    while (!stopping && !idle && (!connected || queue.Count == 0 || pending.Count >= Math.Max(1, WindowSize)))
                    {
                        idle = !Monitor.Wait(queue, 1000) && connected && pollTimer == null;
                    }
                    if (stopping)
                    {
                        return;
                    }
                    // If the loop ended without stopping or idle, its condition was false, so the
                    // queue is not empty and Dequeue has an item.
                    if (!idle)
                    {
                        item = queue.Dequeue();
                    }
                }
                // Poll and Submit run outside the lock, so plugin callbacks that take it, such as
                // Complete and Enqueue, do not block on the worker.
                if (idle)
                {
                    Poll(null);
                }
                else
                {
                    Submit(item);
                }
            }
        }

        private void Submit(Outgoing item)
        {
            // The OzConnectionSMS built here is the key in pending, and Complete looks the submit
            // up by the object the plugin hands back.
            OzConnectionSMS sms = item.Message.ToConnection(DeliveryReportRequest);
            sms.SequenceNumber = Interlocked.Increment(ref sequenceNumber);
            int errorCode = 0;
            string errorMessage = "";
            int result;
            try
            {
                // The submit is registered before OnSubmit, so an accept or reject callback that
                // arrives during or right after the call finds it.
                lock (queue)
                {
                    pending[sms] = item;
                }
                result = Plugin.OnSubmit(sms, ref errorCode, ref errorMessage);
            }
            catch (Exception e)
            {
                // An exception from the plugin counts as a failed submit, with its message as the
                // error.
                result = 1;
                errorMessage = e.Message;
            }
            // With 2 the submit stays pending and the worker moves on, within the window. With
            // SubmitTimeout 30 the one-shot timer fires after 30000 ms. If an answer came first,
            // Complete finds nothing pending and does nothing.
            if (result == 2)
            {
                // unanswered within SubmitTimeout seconds, the submit counts as SubmitTimeoutAction says
                Timer timeout = null;
                timeout = new Timer(state =>
                {
                    timeout.Dispose();
                    sms.ErrorMessage = "No answer to the submit in " + SubmitTimeout + " s.";
                    Complete(sms, SubmitTimeoutAct == 0);
                }, null, SubmitTimeout * 1000, Timeout.Infinite);
                return;
            }
            // 0 is sent; any other result, such as 1, is not sent.
            sms.ErrorCode = errorCode;
            sms.ErrorMessage = errorMessage;
            Complete(sms, result == 0);
        }

        /// <summary>
        /// Ends a submit: the message goes to Sent (and waits for its report by CallbackId) or to Notsent.
        /// </summary>
        private void Complete(OzConnectionSMS sms, bool accepted)
        {
            Outgoing item;
            lock (queue)
            {
                // Looking up and removing the submit under the lock ends each submit at most once.
                // Whichever of the direct result, the callback or the timer comes later returns
                // here, and the pulse frees a window slot for the worker.
                if (!pending.TryGetValue(sms, out item))
                {
                    return;
                }
                pending.Remove(sms);
                Monitor.PulseAll(queue);
            }
            Message message = item.Message;
            message.Provider = Name;
            // Only a non-empty CallbackId puts the message in awaitingReport, so a message sent
            // without one never has its report matched.
            message.CallbackId = sms.CallbackId ?? "";
            if (accepted)
            {
                message.SentTime = DateTime.Now;
                message.History.Add(message.SentTime.ToString("s") + " sent by " + Name);
                if (message.CallbackId.Length > 0)
                {
                    lock (awaitingReport)
                    {
                        // A repeated CallbackId replaces the earlier entry.
                        awaitingReport[message.CallbackId] = item;
                    }
                }
                if (CanLogMsgs)
                {
                    logger.Log("Sent " + message.MessageId + " to " + message.Recipient);
                }
                item.User.Sent(message);
            }
            else
            {
                message.ErrorCode = sms.ErrorCode;
                message.ErrorMessage = sms.ErrorMessage ?? "";
                message.History.Add(DateTime.Now.ToString("s") + " not sent by " + Name + ": " + message.ErrorMessage);
                logger.Log("Not sent " + message.MessageId + ": " + message.ErrorMessage);
                item.User.NotSent(message);
            }
        }

        public List<string> GetLog()
        {
            return SmsServer.LogLines(logger);
        }

        /// <summary>
        /// Only positive integers count: missing, "0", "-5" or "abc" give the default. For example,
        /// WindowSize "0" gives 1.
        /// </summary>
        private int IntSetting(string key, int defaultValue)
        {
            int value;
            return int.TryParse(Settings.GetString(key), out value) && value > 0 ? value : defaultValue;
        }

        #region IConnection
        public OzLogger Logwriter { get { return logger; } }

        /// <summary>
        /// Settings are read on each call, so a change made from the admin form takes effect at
        /// once.
        /// </summary>
        public bool CanLogComm { get { return ConfigMapper.OnOff(Settings, "LogCommunication"); } }

        public bool CanLogMsgs { get { return ConfigMapper.OnOff(Settings, "LogMessages"); } }

        public string NiceName { get { return Name; } }

        public string PhoneNum { get { return Settings.GetString("PhoneNumber"); } }

        public string ProductName { get { return SmsServer.ProductName; } }

        public string ProductVersion { get { return SmsServer.ProductVersion; } }

        public string ProductUrl { get { return Server.ProductUrl; } }

        public string ExeDir { get { return SmsServer.ExeDirectory; } }

        /// <summary>
        /// The path is the config dir, then "Drivers", then the driver's name.
        /// </summary>
        public string InstanceDir { get { return Path.Combine(Path.Combine(Server.ConfigDir, "Drivers"), Name); } }

        public string InstanceId { get { return Name; } }

        public bool DeliveryReportRequest
        {
            get { return ConfigMapper.OnOff(Settings, "DeliveryReport"); }
            // Writes "on"/"off", the same form ConfigMapper uses for bools.
            set { Settings["DeliveryReport"] = value ? "on" : "off"; }
        }

        /// <summary>
        /// Seconds; 30 when not set. A pending submit (OnSubmit gave 2) ends after it as SubmitTimeoutAct says.
        /// </summary>
        public int SubmitTimeout
        {
            get { return IntSetting("SubmitTimeout", 30); }
            set { Settings["SubmitTimeout"] = value.ToString(); }
        }

        /// <summary>
        /// The OnSubmit result a timed out submit counts as: TimeoutAction's order follows the codes (0 ok, 1 failed).
        /// </summary>
        public int SubmitTimeoutAct
        {
            // Only "Success", in any case, gives 0. A missing or other value gives 1, a failed
            // submit.
            get { return string.Equals(Settings.GetString("SubmitTimeoutAction"), "Success", StringComparison.OrdinalIgnoreCase) ? 0 : 1; }
        }

        /// <summary>
        /// How many submits may wait for OnSubmitAccepted/Rejected at once; 1 when not set.
        /// </summary>
        public int WindowSize
        {
            get { return IntSetting("WindowSize", 1); }
            set { Settings["WindowSize"] = value.ToString(); }
        }

        public bool PollingEnabled { get { return pollTimer != null; } }

        /// <summary>
        /// Replaces any earlier timer. An interval below 1 becomes 1 s, and the first poll comes
        /// after one full period. While the timer is set, the worker's idle poll is off.
        /// </summary>
        public void StartPolling(int intervalSeconds)
        {
            StopPolling();
            int period = Math.Max(1, intervalSeconds) * 1000;
            pollTimer = new Timer(Poll, null, period, period);
        }

        /// <summary>
        /// Exceptions from OnPoll are logged here instead of escaping the timer callback or ending
        /// the worker thread.
        /// </summary>
        private void Poll(object state)
        {
            try
            {
                Plugin.OnPoll();
            }
            catch (Exception e)
            {
                logger.Log("OnPoll: " + e.Message);
            }
        }

        /// <summary>
        /// The field is cleared before Dispose, so the worker sees no timer at once; a callback
        /// already running may still finish.
        /// </summary>
        public void StopPolling()
        {
            Timer timer = pollTimer;
            pollTimer = null;
            if (timer != null)
            {
                timer.Dispose();
            }
        }

        /// <summary>
        /// A new MessageId is always assigned, replacing whatever FromConnection produced.
        /// </summary>
        public void MessageReceived(OzConnectionSMS sms)
        {
            Message message = Message.FromConnection(sms);
            message.MessageId = Message.NewId();
            message.Provider = Name;
            message.ReceivedTime = DateTime.Now;
            message.History.Add(message.ReceivedTime.ToString("s") + " received by " + Name);
            if (CanLogMsgs)
            {
                logger.Log("Received from " + message.Originator + ": " + message.MessageData);
            }
            Server.Receive(this, message);
        }

        /// <summary>
        /// Matches the report to the sent message by CallbackId, or by the message's own id, which some drivers
        /// name it by (037 sends it as the receipt's correlator); a final status moves it on to the user.
        /// </summary>
        public void DeliveryReportReceived(OzConnectionDeliveryReport report)
        {
            // Statuses in neither list are intermediate: they go into the history, and the message
            // keeps waiting for a final report.
            string status = report.StatusCode.ToString().ToUpperInvariant();
            bool delivered = status == "SUCCESS" || status == "DELIVERED" || status == "SENDED";
            bool failed = status == "NOTDELIVERED" || status == "FAILED" || status == "FAILEDANDNOMORERETRIED" || status == "EXPIRED" || status == "REJECTED";
            Outgoing item;
            lock (awaitingReport)
            {
                // The lookup is first by key and then a linear scan by MessageId; a null
                // ReferenceMessageId goes straight to the scan.
                if (report.ReferenceMessageId == null || !awaitingReport.TryGetValue(report.ReferenceMessageId, out item))
                {
                    item = awaitingReport.Values.FirstOrDefault(o => o.Message.MessageId == report.ReferenceMessageId);
                }
                if (item == null)
                {
                    logger.Log("Delivery report for unknown message " + report.ReferenceMessageId);
                    return;
                }
                if (delivered || failed)
                {
                    // Removed by the item's own CallbackId, which works whichever way the item was
                    // found.
                    awaitingReport.Remove(item.Message.CallbackId);
                }
            }
            item.Message.History.Add(DateTime.Now.ToString("s") + " report: " + report.StatusCode + " " + report.StatusMessage);
            if (delivered || failed)
            {
                if (failed)
                {
                    item.Message.ErrorMessage = report.StatusMessage ?? report.StatusCode.ToString();
                }
                item.User.DeliveryReport(item.Message, delivered);
            }
        }

        public void OnSubmitAccepted(OzConnectionSMS sms)
        {
            Complete(sms, true);
        }

        public void OnSubmitRejected(OzConnectionSMS sms)
        {
            Complete(sms, false);
        }

        public void RequestDisconnection()
        {
            // Stop joins the worker, so it runs on its own thread. A plugin calling from the
            // worker, inside OnSubmit or OnPoll, would otherwise join its own thread.
            new Thread(Stop) { IsBackground = true }.Start();
        }

        public void ConnectionBrokenRequestReconnect()
        {
            // a request that the disconnection itself broke (an aborted poll) asks for nothing
            if (connected && !stopping)
            {
                new Thread(() => { Stop(); Start(); }) { IsBackground = true }.Start();
            }
        }

        public bool ConnectionStateConnnected()
        {
            return connected;
        }

        public string Encrypt(string plain)
        {
            return OzCypher.Encrypt(plain, true);
        }

        public string Decrypt(string cipher)
        {
            return OzCypher.Decrypt(cipher, true);
        }

        public IEnumerable<string> SentMessageId
        {
            // Returns a copy made under the lock, so the caller can enumerate it while reports
            // keep changing the dictionary.
            get { lock (awaitingReport) { return new List<string>(awaitingReport.Keys); } }
        }
        #endregion
    }
}
