/*
 * Thread-safe wrapper around a Dictionary where every operation takes one private lock, so each
 * call is atomic but a sequence of calls is not. Keys returns a snapshot list rather than a live
 * view.
 */
using System.Collections.Generic;

namespace WPClientSDK.Utils
{
    public class ConcurrentDictionary<TKey, TValue>
    {
        /// <summary>
        /// Lock object private to this instance, taken by every member.
        /// </summary>
        object sync;
        Dictionary<TKey, TValue> innerDictionary;

        public ConcurrentDictionary()
        {
            sync = new object();
            innerDictionary = new Dictionary<TKey, TValue>();
        }

        public bool TryAdd(TKey key, TValue value)
        {
            lock (sync)
            {
                // The check and the add happen under one lock, so two threads adding the same key
                // cannot both succeed; the loser gets false instead of the exception
                // Dictionary.Add would throw.
                if (innerDictionary.ContainsKey(key))
                {
                    return false;
                }
                else
                {
                    innerDictionary.Add(key, value);
                    return true;
                }
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (sync)
            {
                return innerDictionary.TryGetValue(key, out value);
            }
        }
        public bool TryRemove(TKey key)
        {
            lock (sync)
            {
                return innerDictionary.Remove(key);
            }
        }

        public void Clear()
        {
            lock (sync)
            {
                innerDictionary.Clear();
            }
        }
        /// <summary>
        /// The keys are copied under the lock, so reading or enumerating them later is not
        /// disturbed by a concurrent add or remove.
        /// </summary>
        public ICollection<TKey> Keys
        {
            get
            {
                lock (sync)
                {
                    return new List<TKey>(innerDictionary.Keys);
                }
            }
        }

    }
}
