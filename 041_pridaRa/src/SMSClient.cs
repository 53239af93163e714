/*
 * Declares the remotable contract for an SMS client: login and logout, four sendMessage overloads
 * that return a string, and events for network delivery, handset delivery, failure and incoming
 * messages. ServerEventSink lets a handler be subscribed to those events across remoting. wrap
 * stores the handler in a new MarshalByRefObject sink and returns a delegate bound to that sink,
 * so invoking the delegate forwards its arguments to the stored handler. Both types implement
 * ISponsor, so they can renew remoting leases.
 */
using System;
using System.Runtime.Remoting.Lifetime;

namespace pridaRa
{
    public abstract class SMSClient : System.MarshalByRefObject, ISponsor
    {
        public abstract bool login(String userName, String password);
        public abstract void logout();    
        public abstract String getErrorMessage(int errorCode);
        public abstract String sendMessage(String receiver, String message);
        public abstract String sendMessage(String sender, String receiver, String message);
        public abstract String sendMessage(String sender, String receiver, String message, String messagetype);
        public abstract String sendMessage(String sender, String receiver, String message, String messagetype, String serviceProvider);
        public abstract event DeliveryEventHandler onMessageDeliveredToNetwork;
        public abstract event DeliveryEventHandler onMessageDeliveredToHandset;
        public abstract event FailureEventHandler onMessageDeliveryFailed;
        public abstract event ReceivedEventHandler onMessageReceived;
        public abstract void log(String logmessage);
        public abstract bool keepAlive();
        /// <summary>
        /// ISponsor callback: the lease manager calls it, and the returned span is how long the
        /// lease is extended. Subclasses choose the value.
        /// </summary>
        public abstract TimeSpan Renewal(ILease lease);
    }

    public class ServerEventSink : MarshalByRefObject, ISponsor
    {
        /// <summary>
        /// Only the field matching the wrap overload that built this sink is set, and the other two
        /// stay null.
        /// </summary>
        private DeliveryEventHandler deliveryTarget;
        private FailureEventHandler failureTarget;
        private ReceivedEventHandler receivedTarget;

        /// <summary>
        /// Private, so sinks are created only through wrap, each holding one handler.
        /// </summary>
        private ServerEventSink() { }

        public TimeSpan Renewal(ILease lease)
        {
            // Each time the lease manager asks, the lease is extended by 25 seconds.
            return TimeSpan.FromSeconds(25);
        }

        public void DoInvokeDelivery(String param1, DateTime deliveryTime)
        {
            deliveryTarget(param1, deliveryTime);
        }

        public void DoInvokeFailure(String messageID, int errorCode, String errorMessage, DateTime errorTime)
        {
            failureTarget(messageID, errorCode, errorMessage, errorTime);
        }

        public void DoInvokeReceived(String sender, String receiver, String message, String messageType, DateTime sentTime, DateTime receivedTime, String serviceProvider)
        {
            receivedTarget(sender, receiver, message, messageType, sentTime, receivedTime, serviceProvider);
        }

        /// <summary>
        /// The returned delegate targets the sink, which is a MarshalByRefObject. It therefore
        /// crosses remoting by reference, and calls on it run the sink that holds the original
        /// handler.
        /// </summary>
        public static DeliveryEventHandler wrap(DeliveryEventHandler handler)
        {
            ServerEventSink sink = new ServerEventSink();
            sink.deliveryTarget = handler;
            return new DeliveryEventHandler(sink.DoInvokeDelivery);
        }

        public static FailureEventHandler wrap(FailureEventHandler handler)
        {
            ServerEventSink sink = new ServerEventSink();
            sink.failureTarget = handler;
            return new FailureEventHandler(sink.DoInvokeFailure);
        }

        public static ReceivedEventHandler wrap(ReceivedEventHandler handler)
        {
            ServerEventSink sink = new ServerEventSink();
            sink.receivedTarget = handler;
            return new ReceivedEventHandler(sink.DoInvokeReceived);
        }
    }
}
