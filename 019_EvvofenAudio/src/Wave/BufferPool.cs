using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Audio.Wave
{
    class BufferPool : System.IDisposable
    {
        /// <summary>
        /// PoolSize gets the number of buffers in the pool.
        /// </summary>
        public int PoolSize { get; private set; }

        /// <summary>
        /// BufferSize gets or sets the value, in bytes, of the size of each buffer.
        /// </summary>
        public int BufferSize { get; private set; }

        /// <summary>
        /// The collection of buffers.
        /// </summary>
        List < TrackableBuffer > Pool;

        /// <summary>
        /// Synchronization lock for the Pool.
        /// </summary>
        object SynchronizationLock;

        /// <summary>
        /// Event wait handle for when a buffer is returned to the pool.
        /// </summary>
        System.Threading.AutoResetEvent ReturnedSignal;

        /// <summary>
        /// List of corrupted buffers.
        /// </summary>
        List < WaveBuffer > CorruptedBuffers;

        /// <summary>
        /// Synchronization lock for the list of corrupted buffers.
        /// </summary>
        object CorruptedBuffersLock;

        /// <summary>
        /// Whether or not the buffers have been released.
        /// </summary>
        bool Released = false;

        /// <summary>
        /// Whether or not the BufferPool has been disposed.
        /// </summary>
        bool Disposed = false;

        /// <summary>
        /// Constructor for BufferPool takes the size of the pool and the size of the buffers to build and immediately constructs the buffers.
        /// </summary>
        /// <param name="poolSize"></param>
        /// <param name="bufferSize"></param>
        public BufferPool(int poolSize, int bufferSize)
        {
            PoolSize = poolSize;
            BufferSize = bufferSize;

            ReturnedSignal = new System.Threading.AutoResetEvent(false);
            CorruptedBuffers = new List<WaveBuffer>();
            CorruptedBuffersLock = new object();

            SynchronizationLock = new object();
            Pool = new List<TrackableBuffer>();

            for (int i = 0; i < poolSize; i++)
            {
                Pool.Add(new TrackableBuffer(new WaveBuffer(bufferSize, i)));
            }
        }

        /// <summary>
        /// Returns an available buffer from the pool, or null if one is not available.
        /// </summary>
        /// <returns></returns>
        public WaveBuffer GetBuffer()
        {
            int id;
            return GetBuffer(out id);
        }

        /// <summary>
        /// Returns an available buffer, and assigns the id of the buffer to the buffer passed in the id variable.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public WaveBuffer GetBuffer(out int id)
        {
            return GetBuffer(out id, 0);
        }

        /// <summary>
        /// Returns an available buffer, or waits waitTimeout milliseconds (using an event wait handle) before seeing if one is available.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="waitTimeout"></param>
        /// <returns></returns>
        public WaveBuffer GetBuffer(out int id, int waitTimeout)
        {
            id = -1;

            if (Released)
                return null;

            int count = 0;
            do
            {
                lock (SynchronizationLock)
                {
                    // The index in Pool is the id handed to callers, and it matches the id each
                    // WaveBuffer was built with, so ReturnBuffer can find the slot directly.
                    id = Pool.FindIndex(SB => SB.Taken == false);
                    if (id > -1)
                    {
                        Pool[id].Taken = true;
                        return Pool[id].Buffer;
                    }
                    // No buffer is free, so any earlier signal is stale; clear it before waiting.
                    ReturnedSignal.Reset();
                }
                // Allows one scan, then at most one wait and one rescan. A waitTimeout of 0 gives
                // only the single scan, and a timed-out wait returns null without rescanning.
                if (count++ >= 1 || !ReturnedSignal.WaitOne(waitTimeout) || waitTimeout == 0)
                    return null;
            }
            while (count <= 1);

            return null;
        }

        /// <summary>
        /// Returns a corrupted buffer, and recreates the buffer with a new byte array of the same size.
        /// </summary>
        /// <param name="id"></param>
        public void ReturnCorruptedBuffer(int id)
        {
            ReturnBuffer(id, true);
        }

        /// <summary>
        /// Returns a buffer.
        /// </summary>
        /// <param name="id"></param>
        public void ReturnBuffer(int id)
        {
            ReturnBuffer(id, false);
        }

        /// <summary>
        /// Returns a buffer, and recreates the buffer, if the buffer is corrupted.
        /// </summary>
        /// <param name="id"></param>
        void ReturnBuffer(int id, bool bufferIsBad)
        {
            if (Released)
                return;

            lock (SynchronizationLock)
            {
                // Checked again under the lock because ReleaseBuffers may have run between the
                // unlocked check and taking the lock.
                if (Released)
                    return;

                if (Pool == null || id < 0 || id >= Pool.Count)
                    return;

                // Returning an id that is not taken is ignored, so a double return neither frees
                // the slot twice nor raises the signal twice.
                if (Pool[id].Taken)
                {
                    Pool[id].Taken = false;
                    if (bufferIsBad)
                    {
                        lock (CorruptedBuffersLock)
                        {
                            // The bad buffer is kept rather than disposed here, and ReleaseBuffers
                            // disposes it later. CorruptedBuffersLock is only ever taken inside
                            // SynchronizationLock or alone.
                            CorruptedBuffers.Add(Pool[id].Buffer);
                        }
                        // The replacement keeps the same id and size, so slot positions never
                        // change.
                        Pool[id].Buffer = new WaveBuffer(BufferSize, id);
                    }
                    // The auto-reset event wakes at most one waiting GetBuffer per return.
                    ReturnedSignal.Set();
                }
            }
        }

        /// <summary>
        /// Releases the unmanaged memory used by the buffers and clears the buffer list.
        /// </summary>
        public void ReleaseBuffers()
        {
            if (Released)
                return;

            lock (SynchronizationLock)
            {
                // Set inside the lock so that a return waiting on the lock sees it and does not
                // touch the cleared list.
                Released = true;
                Pool.ForEach(SB => SB.Buffer.Dispose());
                Pool.Clear();
            }

            lock (CorruptedBuffersLock)
            {
                CorruptedBuffers.ForEach(B => B.Dispose());
                CorruptedBuffers.Clear();
            }
        }

        /// <summary>
        /// Waits waitTime milliseconds for all of the buffers to be returned.  Returns true if all buffers have been returned, returns false if some of the buffers are still not returned after waitTime milliseconds.
        /// </summary>
        /// <param name="waitTime"></param>
        /// <returns></returns>
        public bool WaitForAllBuffers(int waitTime)
        {
            // Once released, the pool is empty, so there is nothing outstanding to wait for.
            if (Released)
                return true;

            // Polls every 10 ms. For example, a waitTime of 25 gives 3 polls (about 30 ms), and a
            // waitTime of 0 or less gives none, leaving only the final check.
            int iter = (int)System.Math.Ceiling(waitTime / (double)(10));
            for (int i = 0; i < iter; i++)
            {
                lock (SynchronizationLock)
                {
                    if (Pool.All(SB => SB.Taken == false))
                    {
                        return true;
                    }
                }
                System.Threading.Thread.Sleep(10);
            }

            lock (SynchronizationLock)
            {
                return Pool.All(SB => SB.Taken == false);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool explicitlyDisposing)
        {
            if (Disposed)
                return;

            if (explicitlyDisposing)
            {
                // Must run before the locks and lists are nulled, since ReleaseBuffers locks on
                // them.
                ReleaseBuffers();
                ReturnedSignal.Close();
                ReturnedSignal.Dispose();
                ReturnedSignal = null;

                SynchronizationLock = null;
                Pool.Clear();
                Pool = null;

                CorruptedBuffersLock = null;
                CorruptedBuffers.Clear();
                CorruptedBuffers = null;
            }

            Disposed = true;
        }
    }
}
