/*
 * Wraps an HttpListenerResponse without buffering or holding any state of its own. Every member
 * forwards straight to the wrapped response, so the usual HttpListenerResponse order applies: set
 * status, headers, content type and ContentLength64 before the first write to OutputStream. Then
 * call Close to finish the response.
 */
using System;
using System.IO;
using System.Net;

namespace ozSupportedHttp
{
    /// <summary>
    /// The response, written straight through to the HttpListenerResponse (MSBase).
    /// </summary>
    public class ozSupportedHttpListenerResponse
    {
        private readonly HttpListenerResponse response;

        public ozSupportedHttpListenerResponse(HttpListenerResponse response)
        {
            this.response = response;
        }

        public HttpListenerResponse MSBase
        {
            get { return response; }
        }

        /// <summary>
        /// Goes straight onto the wrapped response, so it must happen before the body is written.
        /// </summary>
        public void AddHeader(string name, string value)
        {
            response.AddHeader(name, value);
        }

        /// <summary>
        /// Ends the wrapped response, which sends what was written; the wrapper is not usable for
        /// output after this.
        /// </summary>
        public void Close()
        {
            response.Close();
        }

        /// <summary>
        /// When set, it must match the number of bytes later written to OutputStream.
        /// </summary>
        public long ContentLength64
        {
            get { return response.ContentLength64; }
            set { response.ContentLength64 = value; }
        }

        public string ContentType
        {
            get { return response.ContentType; }
            set { response.ContentType = value; }
        }

        public WebHeaderCollection Headers
        {
            get { return response.Headers; }
        }

        /// <summary>
        /// The wrapped response's stream itself, not a copy; bytes written here go straight to the
        /// wrapped response.
        /// </summary>
        public Stream OutputStream
        {
            get { return response.OutputStream; }
        }

        public Version ProtocolVersion
        {
            get { return response.ProtocolVersion; }
            set { response.ProtocolVersion = value; }
        }

        public int StatusCode
        {
            get { return response.StatusCode; }
            set { response.StatusCode = value; }
        }

        public string StatusDescription
        {
            get { return response.StatusDescription; }
            set { response.StatusDescription = value; }
        }
    }
}
