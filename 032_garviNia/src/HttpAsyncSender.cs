/*
 * Sends one HTTP request asynchronously and reports the outcome through two events. BuildRequest
 * must succeed first, because it creates the request that Send then starts. Send takes a POST path
 * that writes the body, or a path that only fetches the response. A thread-pool wait on the async
 * handle enforces the timeout, and the response callback wraps the reply in Response before
 * raising ResponseReceived. Encoding, sending and reading errors are reported through
 * RequestTimedOut, the same as real timeouts.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Collections.Generic;

namespace garviNia
{
    public class HttpAsyncSender
    {
        public event EventHandler ResponseReceived;
        public event EventHandler RequestTimedOut;
        /// <summary>
        /// Set by the response callback just before ResponseReceived fires; handlers read the body
        /// through Response.GetData.
        /// </summary>
        public Response Response;
        private HttpWebRequest _request;
        private HttpWebResponse _response;
        private Stream _responseStream;
        private string _parameters;
        private string _uri;
        private int _defaultTimeout;
        /// <summary>
        /// Shared by SendPost and GetResponseCallback, so a callback on another thread waits while
        /// the POST is still writing and registering its timeout.
        /// </summary>
        private readonly object _lockObj;

        public HttpAsyncSender()
        {
            // Thirty seconds in milliseconds. It serves both as the request's own Timeout and as
            // the wait limit for the thread-pool timeout.
            _defaultTimeout = 30000;
            _responseStream = null;
            _lockObj = new object();
        }

        public void Configure(int timeout)
        {
            _defaultTimeout = timeout;
        }

        public bool BuildRequest(string uri, 
                                 string httpMethod, 
                                 string contentType,
                                 AuthenticationType type,
                                 string username,
                                 string password,
                                 string proxy,
                                 string proxyUsername,
                                 string proxyPassword,
                                 int proxyPort,
                                 string certFile,
                                 string certPass,
                                 List<string> customHeaders,                         
                                 string body,
                                 out string errorMessage)
        {
            // Clearing these first means a failed build leaves _request null, so a later Send
            // throws instead of resending an older request.
            _request = null;
            _parameters = null;
            errorMessage = "";
            
            try
            {
                _request = (HttpWebRequest)WebRequest.Create(uri);
                _request.Method = httpMethod;
                _request.ContentType = contentType;
                _request.Expect = null;
                _request.Timeout = _defaultTimeout;
                _request.KeepAlive = false;
                _parameters = body;
                _uri = uri;
                
                if (type == AuthenticationType.Basic)
                {
                    if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
                    {
                        _request.Credentials = new NetworkCredential(username, password);
                        // Credentials alone would only be sent after a 401 challenge; the explicit
                        // header sends them with the first request. For "a" and "b" the header
                        // value is "Basic YTpi", the Base64 of the UTF-8 bytes of "a:b".
                        _request.Headers.Add("Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password)));
                    }
                    else
                    {
                        errorMessage = "No username or password given for Basic authentication";
                        return false;
                    }
                }

                if (customHeaders != null)
                {
                    foreach (var ch in customHeaders)
                    {
                        // Each entry must be a whole "Name: value" line. A malformed or restricted
                        // header makes Add throw, and the catch below turns that into false with
                        // the message.
                        _request.Headers.Add(ch);
                    }
                }

                if (!string.IsNullOrEmpty(proxy))
                {
                    // A proxy is used only when a user name, password and positive port are all
                    // given. If any piece is missing the build fails rather than connecting
                    // directly.
                    if (!string.IsNullOrEmpty(proxyUsername) && !string.IsNullOrEmpty(proxyPassword) && proxyPort > 0)
                    {
                        var nc = new NetworkCredential(proxyUsername, proxyPassword);
                        var wp = new WebProxy(proxy, proxyPort) {BypassProxyOnLocal = true, Credentials = nc};
                        _request.Proxy = wp;
                    }
                    else
                    {
                        errorMessage = "No username, password or port given for Proxy";
                        return false;
                    }
                }


                if (!string.IsNullOrEmpty(certFile))
                {
                    var certificate = (certPass == "") ? new System.Security.Cryptography.X509Certificates.X509Certificate2(certFile) : new System.Security.Cryptography.X509Certificates.X509Certificate2(certFile, certPass);
                    _request.ClientCertificates.Add(certificate);
                }
                if (uri.StartsWith("https:"))
                {
                    // This handler is set on this request only, so it applies to this call alone.
                    _request.ServerCertificateValidationCallback = delegate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
                    {
                        return errors == System.Net.Security.SslPolicyErrors.None;
                    };
                }
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = "Error occured while building the http request: " + ex.Message;
                return false;
            }
        }

        public void Send()
        {
            if (!string.IsNullOrEmpty(_request.Method))
            {
                // The comparison is exact and case-sensitive, so only "POST" writes a body; every
                // other method, "post" included, goes through SendGet.
                if (_request.Method.Equals("POST")) SendPost();
                else SendGet();
            }
        }

        private void SendGet()
        {
            try
            {
                var result = _request.BeginGetResponse(GetResponseCallback, this);
                // If the handle is not signalled within _defaultTimeout, TimeoutCallback runs once
                // with timedOut true; executeOnlyOnce stops any further calls.
                ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, TimeoutCallback, _request, _defaultTimeout, true);
            }
            catch
            {
                _request.Abort();
                OnRequestTimedOut();
            }
        }

        private void SendPost()
        {
            byte[] postData;
            try
            {
                // ASCII turns any non-ASCII character into '?'. A null body throws here and is
                // reported as RequestTimedOut without touching the request.
                postData = Encoding.ASCII.GetBytes(_parameters);
            }
            catch (Exception)
            {
                OnRequestTimedOut();
                return;
            }

            lock (_lockObj)
            {
                // Add post data to request
                try
                {
                    _request.ContentLength = postData.Length;
                    // ContentLength must be set before the stream is opened, and the body fully
                    // written and the stream closed before BeginGetResponse starts.
                    using (var stream = _request.GetRequestStream()) stream.Write(postData, 0, postData.Length);

                    // Start the asynchronous operation.
                    // Get the response
                    var result = _request.BeginGetResponse(GetResponseCallback, this);

                    // Register the timeout callback
                    ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, TimeoutCallback, _request, _defaultTimeout, true);
                }
                catch
                {
                    _request.Abort();
                    OnRequestTimedOut();
                }
            }
        }

        private void GetResponseCallback(IAsyncResult asyncResult)
        {
            lock (_lockObj)
            {
                try
                {
                    _response = (HttpWebResponse)_request.EndGetResponse(asyncResult);
                    _responseStream = _response.GetResponseStream();
                    // A null stream returns without raising either event.
                    if (_responseStream == null) return;
                    Response = new Response(_response);
                    OnResponseReceived();
                }
                catch
                {
                    // Closing here releases the connection when reading fails. A failure in
                    // EndGetResponse, including one caused by the Abort in TimeoutCallback, also
                    // lands here.
                    if(_responseStream != null) _responseStream.Close();
                    if(_response != null) _response.Close();
                    OnRequestTimedOut();
                }
            }
        }

        private void TimeoutCallback(object state, bool timedOut)
        {
            if (timedOut)
            {
                // state is the request passed at registration, so Abort reaches the request being
                // timed out even if BuildRequest has since replaced _request.
                var request = state as HttpWebRequest;
                if (request != null)
                {
                    request.Abort();
                }
                OnRequestTimedOut();
            }
        }

        private void OnResponseReceived()
        {
            var handler = ResponseReceived;
            if (handler != null)
                handler(this, new EventArgs());
        }

        private void OnRequestTimedOut()
        {
            var handler = RequestTimedOut;
            if (handler != null)
                handler(this, new EventArgs());
        }
    }
}
