using System;
using System.Net;
using System.Net.Sockets;
using WPClientSDK.Utils;

namespace WPClientSDK.SocketClient
{
    /// <summary>
    /// Hands out the SocketAsyncEventArgs for sends and receives and takes them back for reuse, so
    /// each operation does not need new args and a new receive buffer. At most maxSendArgs and
    /// maxReceiveArgs idle args are kept; the rest are disposed when they come back.
    /// </summary>
    internal class SocketEventArgsPool : IDisposable
    {
        private readonly EventHandler<SocketAsyncEventArgs> completed;
        private readonly int receiveBufferSize;
        private readonly int maxSendArgs;
        private readonly int maxReceiveArgs;
        private readonly ConcurrentQueue<SocketAsyncEventArgs> freeSendArgs;
        private readonly ConcurrentQueue<SocketAsyncEventArgs> freeReceiveArgs;
        private volatile bool disposed;

        public SocketEventArgsPool(EventHandler<SocketAsyncEventArgs> completed, int receiveBufferSize, int maxSendArgs, int maxReceiveArgs)
        {
            this.completed = completed;
            this.receiveBufferSize = receiveBufferSize;
            this.maxSendArgs = maxSendArgs;
            this.maxReceiveArgs = maxReceiveArgs;
            this.freeSendArgs = new ConcurrentQueue<SocketAsyncEventArgs>();
            this.freeReceiveArgs = new ConcurrentQueue<SocketAsyncEventArgs>();
        }

        /// <summary>
        /// Args that send the whole buffer to the remote end point.
        /// </summary>
        public SocketAsyncEventArgs CreateSendSocketEventArgs(byte[] buffer, IPEndPoint remoteEndPoint)
        {
            SocketAsyncEventArgs e = Take(freeSendArgs);
            e.SetBuffer(buffer, 0, buffer.Length);
            e.RemoteEndPoint = remoteEndPoint;
            return e;
        }

        /// <summary>
        /// Args with their own receive buffer of the pool's buffer size.
        /// </summary>
        public SocketAsyncEventArgs CreateReceiveSocketEventArgs(IPEndPoint remoteEndPoint)
        {
            SocketAsyncEventArgs e = Take(freeReceiveArgs);
            if (e.Buffer == null)
            {
                e.SetBuffer(new byte[receiveBufferSize], 0, receiveBufferSize);
            }
            e.RemoteEndPoint = remoteEndPoint;
            return e;
        }

        public void RemoveSendSocketEventArgs(SocketAsyncEventArgs e)
        {
            e.SetBuffer(null, 0, 0);
            Return(freeSendArgs, maxSendArgs, e);
        }

        public void RemoveReceiveSocketEventArgs(SocketAsyncEventArgs e)
        {
            Return(freeReceiveArgs, maxReceiveArgs, e);
        }

        /// <summary>
        /// Disposes the idle args; args still in use are disposed when they are removed.
        /// </summary>
        public void Dispose()
        {
            disposed = true;
            DisposeAll(freeSendArgs);
            DisposeAll(freeReceiveArgs);
        }

        private SocketAsyncEventArgs Take(ConcurrentQueue<SocketAsyncEventArgs> free)
        {
            SocketAsyncEventArgs e;
            if (!free.TryDequeue(out e))
            {
                e = new SocketAsyncEventArgs();
                e.Completed += completed;
            }
            e.UserToken = null;
            return e;
        }

        private void Return(ConcurrentQueue<SocketAsyncEventArgs> free, int max, SocketAsyncEventArgs e)
        {
            if (disposed || free.Count >= max)
            {
                e.Dispose();
                return;
            }
            free.Enqueue(e);
            if (disposed)
            {
                DisposeAll(free);
            }
        }

        private static void DisposeAll(ConcurrentQueue<SocketAsyncEventArgs> free)
        {
            SocketAsyncEventArgs e;
            while (free.TryDequeue(out e))
            {
                e.Dispose();
            }
        }
    }
}
