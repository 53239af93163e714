/*
 * Wraps an HttpListenerRequest so its body can be read more than once. The constructor copies the
 * whole entity body into a private MemoryStream and rewinds it. InputStream hands out that copy.
 * Every other member passes straight through to the wrapped request.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;

namespace ozSupportedHttp
{
    /// <summary>
    /// The request with its body copied into a seekable, writable stream, so the body can be read
    /// by the logger and again by the connection.
    /// </summary>
    public class ozSupportedHttpListenerRequest
    {
        private readonly HttpListenerRequest request;
        /// <summary>
        /// Stays empty (length 0) when the request has no entity body, so readers get an empty
        /// stream rather than null.
        /// </summary>
        private readonly MemoryStream inputStream = new MemoryStream();

        public ozSupportedHttpListenerRequest(HttpListenerRequest request)
        {
            this.request = request;
            if (request.HasEntityBody)
            {
                // The listener's own stream is read to its end and disposed here, so from then on
                // InputStream is the only place to read the body.
                using (Stream body = request.InputStream)
                {
                    body.CopyTo(inputStream);
                }
                // CopyTo leaves Position at the end; without rewinding, the first reader would see
                // no bytes.
                inputStream.Position = 0;
            }
        }

        public HttpListenerRequest MSBase
        {
            get { return request; }
        }

        public Stream InputStream
        {
            // All readers share this one stream and its Position, so a reader that needs the body
            // again must set Position back to 0 itself.
            get { return inputStream; }
        }

        public NameValueCollection QueryString
        {
            get { return request.QueryString; }
        }

        public WebHeaderCollection Headers
        {
            // HttpListenerRequest declares Headers as a NameValueCollection; the cast exposes it
            // as a WebHeaderCollection.
            get { return (WebHeaderCollection)request.Headers; }
        }

        public string ContentType
        {
            get { return request.ContentType; }
        }

        public string HttpMethod
        {
            get { return request.HttpMethod; }
        }

        public Version ProtocolVersion
        {
            get { return request.ProtocolVersion; }
        }

        public string RawUrl
        {
            get { return request.RawUrl; }
        }

        public IPEndPoint RemoteEndPoint
        {
            get { return request.RemoteEndPoint; }
        }

        public Uri Url
        {
            get { return request.Url; }
        }

        public string UserAgent
        {
            get { return request.UserAgent; }
        }
    }
}
