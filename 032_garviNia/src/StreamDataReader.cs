/*
 * Reads a stream to its end by chaining asynchronous reads and decoding each chunk as ASCII into
 * one string. It reports the text through ReadFinished when the stream is exhausted or a read
 * fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace garviNia
{
    public class StreamDataReader
    {
        public event EventHandler<StreamDataReaderEventArgs> ReadFinished;
        private const int BUFFER_SIZE = 1024;
        private Stream _stream;
        private StringBuilder _dataBuilder;
        private byte[] _buffer;

        public StreamDataReader(Stream stream)
        {
            _stream = stream;
            _dataBuilder = new StringBuilder();
            _buffer = new byte[BUFFER_SIZE];
        }

        public void BeginRead()
        {
            // Subscribe to ReadFinished before calling this, since the event can fire on a
            // callback thread as soon as the reads complete.
            _stream.BeginRead(_buffer, 0, BUFFER_SIZE, StreamReadCallBack, null);
        }

        private void StreamReadCallBack(IAsyncResult asyncResult)
        {
            try
            {
                int bytesRead = _stream.EndRead(asyncResult);
                if (bytesRead > 0)
                {
                    // ASCII is single-byte, so decoding chunk by chunk cannot split a character;
                    // bytes above 127 become '?'.
                    _dataBuilder.Append(Encoding.ASCII.GetString(_buffer, 0, bytesRead));
                    _stream.BeginRead(_buffer, 0, BUFFER_SIZE, StreamReadCallBack, null);
                    return;
                }
                else
                {
                    _stream.Close();
                }
            }
            catch (Exception)
            {
            }
            // Reached after end of stream or after any exception, so subscribers get whatever was
            // read up to that point.
            OnReadFinished();
        }

        private void OnReadFinished()
        {
            var handler = ReadFinished;
            if (handler != null)
                handler(this, new StreamDataReaderEventArgs(_dataBuilder.ToString()));
        }
    }

    public class StreamDataReaderEventArgs : EventArgs
    {
        public string Data { get; private set; }

        public StreamDataReaderEventArgs(string data)
        {
            Data = data;
        }
    }
}
