using System;
using System.Net;

namespace ozSupportedHttp
{
    /// <summary>
    /// The HTTP listener the connections serve their operators with: a thin wrapper over
    /// System.Net.HttpListener whose contexts hold the request body buffered.
    /// </summary>
    public class ozSupportedHttpListener
    {
        private readonly HttpListener listener = new HttpListener();

        public HttpListenerPrefixCollection Prefixes
        {
            get { return listener.Prefixes; }
        }

        public bool IsListening
        {
            get { return listener.IsListening; }
        }

        public void Start()
        {
            listener.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        public void Close()
        {
            listener.Close();
        }

        /// <summary>
        /// The state is handed through untouched, so callbacks read this listener back from
        /// AsyncState when they passed it.
        /// </summary>
        public IAsyncResult BeginGetContext(AsyncCallback callback, object state)
        {
            return listener.BeginGetContext(callback, state);
        }

        public ozSupportedHttpListenerContext EndGetContext(IAsyncResult asyncResult)
        {
            return new ozSupportedHttpListenerContext(listener.EndGetContext(asyncResult));
        }
    }
}
