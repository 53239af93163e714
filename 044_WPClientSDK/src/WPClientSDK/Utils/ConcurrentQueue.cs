/*
 * Thread-safe FIFO queue wrapping Queue<T> behind one private lock; each call is atomic, and
 * enumeration walks a snapshot.
 */
using System.Collections.Generic;

namespace WPClientSDK.Utils
{
    public class ConcurrentQueue<T>:IEnumerable<T>
    {
        Queue<T> innerQueue;
        private object sync;

        public ConcurrentQueue()
        {
            this.sync = new object();
            this.innerQueue = new Queue<T>();
        }

        public void Clear()
        {
            lock (sync)
            {
                this.innerQueue.Clear();
            }
        }

        public void Enqueue(T item)
        {
            lock (sync)
            this.innerQueue.Enqueue(item);
        }

        public bool TryDequeue(out T item)
        {
            lock (sync)
            {
                // Setting the default first means the empty path hands back default(T), for
                // example 0 for int.
                item = default(T);
                // Testing Count and dequeuing under the same lock means another thread cannot
                // empty the queue between the two steps.
                if (this.innerQueue.Count > 0)
                {
                    item = this.innerQueue.Dequeue();
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public T Dequeue()
        {
            lock (this.sync)
            {
                // Unlike TryDequeue, this throws InvalidOperationException on an empty queue, as
                // Queue<T>.Dequeue does.
                return this.innerQueue.Dequeue();
            }
        }


        public int Count
        {
            get
            {
                lock (this.sync)
                {
                    // The value can be stale once the lock is released, so a nonzero Count does
                    // not guarantee that a following Dequeue succeeds.
                    return this.innerQueue.Count;
                }
            }
        }

        /// <summary>
        /// The enumerator walks a copy taken under the lock, so a later Enqueue or dequeue
        /// does not invalidate it.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            lock (this.sync)
            {
                return new List<T>(this.innerQueue).GetEnumerator();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
