/*
 * Immutable event payload that names a stream, the method invoked on it and the arguments of that
 * call, all fixed when constructed.
 */
using System;

namespace WPClientSDK.OwnEventArgs
{
    public class MethodInvokedOnStreamReceivedEventArgs : EventArgs
    {
        public string StreamName { get;private set; }
        public string MethodName { get;private set; }
        public object[] Parameters { get; private set; }

        public MethodInvokedOnStreamReceivedEventArgs(string streamName, string methodName, object[] parameters)
        {
            this.StreamName = streamName;
            this.MethodName = methodName;
            this.Parameters = parameters;
        }
    }

}
