using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Serialization.Formatters;
using CyneTra;
using pridaRa;

namespace ozSMSServer
{
    /// <summary>
    /// The server side of 041's remoting contract: the factory is published as tcp://127.0.0.1:PORT/SMSClientFactory
    /// on a TcpChannel bound to 127.0.0.1; each client it creates logs in as a user and sends through the server.
    /// Clients subscribe with ServerEventSink.wrap(handler), so the channel takes delegates (TypeFilterLevel.Full).
    /// </summary>
    public class RemoteSMSClientFactory : SMSClientFactory
    {
        public const string Uri = "SMSClientFactory";
        private readonly SmsServer server;
        private TcpChannel channel;

        private RemoteSMSClientFactory(SmsServer server)
        {
            this.server = server;
        }

        public static RemoteSMSClientFactory Open(SmsServer server, int port)
        {
            RemoteSMSClientFactory factory = new RemoteSMSClientFactory(server);
            IDictionary properties = new Hashtable { { "name", "ozSMSServer" + port }, { "port", port }, { "bindTo", "127.0.0.1" }, { "machineName", "127.0.0.1" } };
            factory.channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full });
            ChannelServices.RegisterChannel(factory.channel, false);
            RemotingServices.Marshal(factory, Uri);
            return factory;
        }

        public void Close()
        {
            RemotingServices.Disconnect(this);
            channel.StopListening(null);
            ChannelServices.UnregisterChannel(channel);
        }

        public override SMSClient CreateSMSClient()
        {
            return new RemoteSMSClient(server);
        }

        /// <summary>
        /// Published for as long as the server runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// One remote client. login admits a user's account as the service's Login does (the admin account has no
    /// folders to send from); the route table chooses the driver, as for the user's other messages, and the
    /// user's delivery and receive events are raised to the client's handlers.
    /// </summary>
    public class RemoteSMSClient : SMSClient
    {
        private readonly SmsServer server;
        private UserHost user;

        public RemoteSMSClient(SmsServer server)
        {
            this.server = server;
        }

        public override event DeliveryEventHandler onMessageDeliveredToNetwork;
        public override event DeliveryEventHandler onMessageDeliveredToHandset;
        public override event FailureEventHandler onMessageDeliveryFailed;
        public override event ReceivedEventHandler onMessageReceived;

        public override bool login(string userName, string password)
        {
            logout();
            bool isAdmin;
            string name = server.Authenticate(userName, password, out isAdmin);
            lock (server.Lock)
            {
                if (name != null && !isAdmin && server.Users.TryGetValue(name, out user))
                {
                    lock (user.RemoteClients)
                    {
                        user.RemoteClients.Add(this);
                    }
                }
            }
            server.Logger.Log(user != null ? "Remote client login " + userName : "Remote client login refused for " + userName);
            return user != null;
        }

        public override void logout()
        {
            if (user != null)
            {
                lock (user.RemoteClients)
                {
                    user.RemoteClients.Remove(this);
                }
                user = null;
            }
        }

        /// <summary>
        /// The text of one of the server's error codes (OzErrorLog).
        /// </summary>
        public override string getErrorMessage(int errorCode)
        {
            return new OzErrorLog(null).GetMessage(errorCode);
        }

        public override string sendMessage(string receiver, string message)
        {
            return sendMessage("", receiver, message);
        }

        public override string sendMessage(string sender, string receiver, string message)
        {
            return sendMessage(sender, receiver, message, "SMS:TEXT");
        }

        public override string sendMessage(string sender, string receiver, string message, string messagetype)
        {
            return sendMessage(sender, receiver, message, messagetype, "");
        }

        /// <summary>
        /// Returns the message id the events carry; null before login.
        /// </summary>
        public override string sendMessage(string sender, string receiver, string message, string messagetype, string serviceProvider)
        {
            UserHost from = user;
            if (from == null)
            {
                return null;
            }
            return server.Submit(from, new Message { Originator = sender ?? "", Recipient = receiver ?? "", MessageData = message ?? "", MessageType = string.IsNullOrEmpty(messagetype) ? "SMS:TEXT" : messagetype });
        }

        public override void log(string logmessage)
        {
            UserHost from = user;
            (from != null ? from.Logger : server.Logger).Log(logmessage);
        }

        public override bool keepAlive()
        {
            return user != null;
        }

        public override TimeSpan Renewal(ILease lease)
        {
            return lease.InitialLeaseTime;
        }

        public void DeliveredToNetwork(Message message)
        {
            Raise(onMessageDeliveredToNetwork, d => ((DeliveryEventHandler)d)(message.MessageId, message.SentTime));
        }

        public void DeliveredToHandset(Message message)
        {
            Raise(onMessageDeliveredToHandset, d => ((DeliveryEventHandler)d)(message.MessageId, DateTime.Now));
        }

        public void DeliveryFailed(Message message)
        {
            Raise(onMessageDeliveryFailed, d => ((FailureEventHandler)d)(message.MessageId, message.ErrorCode, message.ErrorMessage, DateTime.Now));
        }

        public void Received(Message message)
        {
            Raise(onMessageReceived, d => ((ReceivedEventHandler)d)(message.Originator, message.Recipient, message.MessageData, message.MessageType,
                message.SentTime, message.ReceivedTime, message.Provider));
        }

        /// <summary>
        /// Calls each subscriber on its own, so one that cannot be reached (logged) does not keep the others waiting.
        /// </summary>
        private void Raise(Delegate handlers, Action<Delegate> call)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate handler in handlers.GetInvocationList())
            {
                try
                {
                    call(handler);
                }
                catch (Exception e)
                {
                    server.Logger.Log("Remote client event not delivered: " + e.Message);
                }
            }
        }
    }

    public partial class UserHost
    {
        public readonly List<RemoteSMSClient> RemoteClients = new List<RemoteSMSClient>();

        private void RaiseRemote(Action<RemoteSMSClient> raise)
        {
            List<RemoteSMSClient> clients;
            lock (RemoteClients)
            {
                clients = new List<RemoteSMSClient>(RemoteClients);
            }
            clients.ForEach(raise);
        }
    }
}
