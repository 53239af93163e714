/*
 * Thread-safe set built on ConcurrentDictionary, storing each item as both key and value; changes
 * go through the dictionary's lock and enumeration works on a key snapshot.
 */
using System.Collections.Generic;

namespace WPClientSDK.Utils
{
    public class ConcurrentHashSet<T>:IEnumerable<T> 
    {
        private ConcurrentDictionary<T, T> dictionary;


        public ConcurrentHashSet()
        {
            this.dictionary = new ConcurrentDictionary<T, T>();
        }


        public bool TryAdd(T item)
        {
            // Adding an item already present returns false and leaves the set unchanged.
            return dictionary.TryAdd(item, item);
        }


        public bool TryRemove(T item)
        {
            return dictionary.TryRemove(item);
        }


        public void Clear()
        {
            dictionary.Clear();
        }


        public int Count
        {
            // Each read copies every key, so Count costs time proportional to the set's size.
            get { return dictionary.Keys.Count; }
        }


        /// <summary>
        /// Enumerates a copy of the keys, so a concurrent add or remove does not make enumeration
        /// throw.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return dictionary.Keys.GetEnumerator();
        }


        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

    }
}
