using System;
using System.Collections.Generic;
using System.Threading;

namespace CyneTra
{
    /// <summary>
    /// A message posted to an OzThreadModule and handed to its OnMessage on the module's thread.
    /// </summary>
    public class OzThreadMessage
    {
        public object Sender;
        public int MessageId;
        public object MessageParam1;
        public object MessageParam2;
    }

    /// <summary>
    /// A worker thread with a message queue. Messages are handed to OnMessage one by one, in the
    /// order they were posted. Stop queues a quit message behind those already posted, so they are
    /// all handled before the thread ends.
    /// </summary>
    public class OzThreadModule
    {
        private const int WM_QUIT = -1;

        private readonly string name;
        private readonly Queue<OzThreadMessage> messageQueue = new Queue<OzThreadMessage>();
        private Thread thread;
        private volatile bool stopped;

        protected readonly object ThreadIdLock = new object();
        protected int FirstThreadCallingGetMessage;
        protected readonly EventWaitHandle ModuleStarted = new ManualResetEvent(false);
        protected readonly EventWaitHandle ModuleStopped = new ManualResetEvent(false);

        public OzThreadModule(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Set to end the Execute loop after the message being handled.
        /// </summary>
        protected bool Stopped
        {
            get { return stopped; }
            set { stopped = value; }
        }

        public void Start()
        {
            ModuleStarted.Reset();
            ModuleStopped.Reset();
            thread = new Thread(Run);
            thread.Name = name;
            thread.IsBackground = true;
            thread.Start();
        }

        public void StartAndWait()
        {
            Start();
            ModuleStarted.WaitOne();
        }

        public virtual void Stop()
        {
            PostMessage(this, WM_QUIT);
        }

        /// <summary>
        /// Returns at once when the thread is not running or when called from the thread itself.
        /// </summary>
        public void StopAndWait()
        {
            Stop();
            Thread running = thread;
            if (running != null && running.IsAlive && running != Thread.CurrentThread)
            {
                ModuleStopped.WaitOne();
            }
        }

        private void Run()
        {
            try
            {
                Execute();
            }
            catch (Exception)
            {
                Stopped = true;
            }
            finally
            {
                ModuleStarted.Set();
                ModuleStopped.Set();
            }
        }

        protected virtual void Execute()
        {
            Stopped = false;
            lock (ThreadIdLock)
            {
                FirstThreadCallingGetMessage = Thread.CurrentThread.GetHashCode();
            }
            ModuleStarted.Set();
            while (!Stopped)
            {
                GetMessages();
            }
            ModuleStopped.Set();
        }

        /// <summary>
        /// Waits for a message, then hands every queued message to OnMessage until the queue is
        /// empty or a handler sets Stopped.
        /// </summary>
        protected void GetMessages()
        {
            lock (messageQueue)
            {
                while (messageQueue.Count == 0 && !Stopped)
                {
                    Monitor.Wait(messageQueue);
                }
            }
            while (!Stopped)
            {
                OzThreadMessage message;
                lock (messageQueue)
                {
                    if (messageQueue.Count == 0)
                    {
                        return;
                    }
                    message = messageQueue.Dequeue();
                }
                OnMessage(message);
            }
        }

        /// <summary>
        /// Handles the quit message; other unknown messages are ignored.
        /// </summary>
        protected virtual void OnMessage(OzThreadMessage threadMessage)
        {
            if (threadMessage.MessageId == WM_QUIT)
            {
                Stopped = true;
            }
        }

        public void PostMessage(object sender, int messageId)
        {
            PostMessage(sender, messageId, null, null);
        }

        public void PostMessage(object sender, int messageId, object messageParam1)
        {
            PostMessage(sender, messageId, messageParam1, null);
        }

        public void PostMessage(object sender, int messageId, object messageParam1, object messageParam2)
        {
            Enqueue(sender, messageId, messageParam1, messageParam2, false);
        }

        /// <summary>
        /// Posts unless a message with the same id and parameters is still waiting in the queue.
        /// </summary>
        public void PostMessageIfNotInQueue(object sender, int messageId, object messageParam1, object messageParam2)
        {
            Enqueue(sender, messageId, messageParam1, messageParam2, true);
        }

        private void Enqueue(object sender, int messageId, object messageParam1, object messageParam2, bool unlessQueued)
        {
            lock (messageQueue)
            {
                if (unlessQueued)
                {
                    foreach (OzThreadMessage queued in messageQueue)
                    {
                        if (queued.MessageId == messageId && Equals(queued.MessageParam1, messageParam1) && Equals(queued.MessageParam2, messageParam2))
                        {
                            return;
                        }
                    }
                }
                messageQueue.Enqueue(new OzThreadMessage { Sender = sender, MessageId = messageId, MessageParam1 = messageParam1, MessageParam2 = messageParam2 });
                Monitor.PulseAll(messageQueue);
            }
        }
    }
}
