/*
 * Delegate signatures for SMS events: delivery and failure keyed by message ID, a keep-alive
 * returning bool, and received messages carrying sender, receiver, type, times and provider.
 */
using System;

namespace pridaRa
{
    public delegate void DeliveryEventHandler(String messageID, DateTime deliveryTime);
    public delegate void FailureEventHandler(String messageID, int errorCode, String errorMessage, DateTime errorTime);
    public delegate bool KeepAliveEventHandler();
    public delegate void ReceivedEventHandler(String sender, String receiver, String message, String messageType, DateTime sentTime, DateTime receivedTime, String serviceProvider);

}
