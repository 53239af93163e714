/*
 * Abstract remotable factory whose subclasses create and return SMSClient instances.
 */
using System;
using System.Runtime.Remoting.Lifetime;

namespace pridaRa
{
    public abstract class SMSClientFactory : System.MarshalByRefObject
    {
        public abstract SMSClient CreateSMSClient();
    }
}
