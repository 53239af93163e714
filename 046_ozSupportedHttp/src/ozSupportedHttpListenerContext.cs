using System.Net;

namespace ozSupportedHttp
{
    /// <summary>
    /// One request and its response. The request body is read in full when the context is made.
    /// </summary>
    public class ozSupportedHttpListenerContext
    {
        /// <summary>
        /// Set once something has written the response (CyneTraHttp.ServeFileWithError).
        /// </summary>
        public bool served;

        public ozSupportedHttpListenerRequest Request { get; private set; }
        public ozSupportedHttpListenerResponse Response { get; private set; }

        public ozSupportedHttpListenerContext(HttpListenerContext context)
        {
            Request = new ozSupportedHttpListenerRequest(context.Request);
            Response = new ozSupportedHttpListenerResponse(context.Response);
        }
    }
}
