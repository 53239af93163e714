/*
 * Wraps an HTTP response. Status and headers are copied at construction, while GetData reads the
 * body asynchronously through StreamDataReader and blocks until the read finishes.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Specialized;
using System.Threading;

namespace garviNia
{
    public class Response
    {
        private Stream _responseStream;
        private ManualResetEvent _resetEvent;
        private string _data;
        private object _lockObj;
        private HttpWebResponse _response;

        public Response(HttpWebResponse response)
        {
            _lockObj = new object();
            _response = response;
            StatusCode = response.StatusCode;
            StatusDescription = response.StatusDescription;
            _responseStream = response.GetResponseStream();
            HttpHeaders = response.Headers;
        }

        public HttpStatusCode StatusCode { get; private set; }
        public string StatusDescription { get; private set; }
        public NameValueCollection HttpHeaders { get; private set; }

        public string GetData()
        {
            // The lock keeps concurrent calls from sharing _data and _resetEvent.
            lock (_lockObj)
            {
                try
                {
                    _data = string.Empty;
                    _resetEvent = new ManualResetEvent(false);
                    var reader = new StreamDataReader(_responseStream);
                    reader.ReadFinished += ReaderReadFinished;
                    reader.BeginRead();
                    // Blocks the calling thread until ReaderReadFinished signals. StreamDataReader
                    // raises its event both on success and on a read failure, so the wait ends in
                    // either case.
                    _resetEvent.WaitOne();
                    _responseStream.Close();
                    // The stream and response are closed after one read, so a second call fails in
                    // BeginRead and returns null.
                    _response.Close();

                    return _data;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        private void ReaderReadFinished(object sender, StreamDataReaderEventArgs e)
        {
            _data = e.Data;
            _resetEvent.Set();
        }
    }
}
