/*
 * Sends one HTTP request and blocks until the reply arrives, returning the outcome as a string
 * with any failure described in errorMessage. The request is built from the caller's settings and
 * logged with the Authorization value masked when the provider allows communication logging, then
 * sent. POST writes the body and returns the decoded response text, while any other method returns
 * "OK" only for status 200. Configure must run first, because building and logging read the
 * provider.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Linq.Expressions;
using System.Linq;
using System.Collections.Generic;
using ozSMSServer;

namespace garviNia
{
    internal class HttpSyncSender
    {
        private Main _provider;
        private int _defaultTimeout;

        public HttpSyncSender()
        {
            _defaultTimeout = 30000;
        }

        public void Configure(Main provider, int timeout)
        {
            _defaultTimeout = timeout;
            _provider = provider;
        }

        public string SendRequest(string uri,
                                  string httpMethod,
                                  string contentType,
                                  string type,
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
                                  string sessionId,
                                  out string errorMessage)
        {
            errorMessage = "";
            // Created outside the try, so a URI that WebRequest.Create rejects throws out of
            // SendRequest instead of setting errorMessage.
            var request = (HttpWebRequest)WebRequest.Create(uri);
            try
            {
                request.Method = httpMethod;
                request.ContentType = contentType;
                request.Expect = null;
                request.Timeout = _defaultTimeout;
                request.KeepAlive = false;
                request.Headers.Add("Server", _provider.SmsServer.ProductName + "/" + _provider.SmsServer.ProductVersion);

                if (!string.IsNullOrEmpty(sessionId)) request.Headers.Add("sessionid", sessionId);

                // type is a plain string here, matched exactly against "Basic"; any other value,
                // "basic" included, sends no credentials.
                if (type == AuthenticationType.Basic.Value)
                {
                    if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
                    {
                        request.Credentials = new NetworkCredential(username, password);
                        // Adding the header as well as Credentials sends the credentials on the
                        // first request instead of after a 401 challenge. For "a" and "b" the
                        // value is "Basic YTpi".
                        request.Headers.Add("Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password)));
                    }
                    else
                    {
                        errorMessage = "No username or password given for Basic authentication";
                        return null;
                    }
                }

                if (customHeaders != null)
                {
                    // Entries must be complete "Name: value" strings; a malformed or restricted
                    // one throws and is reported as a build error.
                    foreach (var ch in customHeaders) request.Headers.Add(ch);
                }

                if (!string.IsNullOrEmpty(proxy))
                {
                    // A proxy needs a user name, password and positive port together; otherwise
                    // the call fails instead of going direct.
                    if (!string.IsNullOrEmpty(proxyUsername) && !string.IsNullOrEmpty(proxyPassword) && proxyPort > 0)
                    {
                        var nc = new NetworkCredential(proxyUsername, proxyPassword);
                        var wp = new WebProxy(proxy, proxyPort) { BypassProxyOnLocal = true, Credentials = nc };
                        request.Proxy = wp;
                    }
                    else
                    {
                        errorMessage = "No username, password or port given for Proxy";
                        return null;
                    }
                }


                if (!string.IsNullOrEmpty(certFile))
                {
                    // An empty certPass loads the certificate without a password; null takes the
                    // password overload.
                    X509Certificate2 certificate = (certPass == "") ? new X509Certificate2(certFile) : new X509Certificate2(certFile, certPass);
                    request.ClientCertificates.Add(certificate);
                }
                if (uri.StartsWith("https:"))
                {
                    // This handler is set on this request only, so it applies to this call alone.
                    request.ServerCertificateValidationCallback = delegate(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
                    {
                        return errors == System.Net.Security.SslPolicyErrors.None;
                    };
                }
            }
            catch (Exception ex)
            {
                errorMessage = "Error occured while building the http request: " + ex.Message;
                return null;
            }
            // Logged after building, so the headers shown are the ones sent, with "<-" marking the
            // outgoing message.
            if (_provider.SmsServer.CanLogComm) 
            {
                var logmessage = request.Method + " " + request.RequestUri + " HTTP/" + request.ProtocolVersion + "\r\n";
                logmessage += HeadersForLog(request.Headers);
                logmessage += body;
                _provider.SmsServer.Logwriter.Log("<-", logmessage);
            }

            if (httpMethod == "POST")
            {
                try
                {
                    // A null body throws here and is reported by the general catch as its message.
                    var postData = Encoding.UTF8.GetBytes(body);
                    // The length must be set before GetRequestStream opens the stream.
                    request.ContentLength = postData.Length;

                    using (var stream = request.GetRequestStream()) 
                    {
                        stream.Write(postData, 0, postData.Length);
                    }

                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        string responseString;
                        using (var reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(1252)))   // 1252 = ANSI Latin
                        {
                            responseString = reader.ReadToEnd();
                        }

                        if (_provider.SmsServer.CanLogComm)
                        {
                            // The reply is logged with "->" and the URI the response came from,
                            // which can differ from the request URI after a redirect.
                            var logmessage = request.Method + " " + response.ResponseUri + " HTTP/" + request.ProtocolVersion + "\r\n";
                            logmessage += response.Headers.ToString();
                            logmessage += responseString;
                            _provider.SmsServer.Logwriter.Log("->", logmessage);
                        }

                        return responseString;
                    }
                }
                catch (WebException wex)
                {
                    // GetResponse throws WebException for failing status codes as well as network
                    // errors; only the Timeout status gets its own message.
                    if (wex.Status == WebExceptionStatus.Timeout)
                    {
                        errorMessage = "Request timeout is expired.";
                    }
                    else
                    {
                        errorMessage = "WebException: " + wex.Message;
                    }
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                }
                return null;
            }
            else
            {
                try
                {
                    // Replies to methods other than POST are not read; the body is dropped when
                    // the response is disposed.
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        // Only exactly 200 counts as success. Another 2xx such as 204 returns null
                        // with "Server returned statuscode NoContent".
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            return "OK";
                        }
                        errorMessage = "Server returned statuscode " + response.StatusCode;
                        return null;
                    }
                }
                catch (WebException wex)
                {
                    if (wex.Status == WebExceptionStatus.Timeout) errorMessage = "Request timeout is expired.";
                    else errorMessage = "WebException: " + wex.Message;
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                }
                return null;
            }
        }

        /// <summary>
        /// Writes each header as "Key: value\r\n" but masks the Authorization value, so it appears
        /// as "Authorization: *****". A final blank line closes the header block before the body is
        /// appended.
        /// </summary>
        private static string HeadersForLog(WebHeaderCollection headers)
        {
            var sb = new StringBuilder();
            foreach (var key in headers.AllKeys)
            {
                sb.Append(key).Append(": ").Append(key.Equals("Authorization", StringComparison.OrdinalIgnoreCase) ? "*****" : headers[key]).Append("\r\n");
            }
            sb.Append("\r\n");
            return sb.ToString();
        }
    }
}
