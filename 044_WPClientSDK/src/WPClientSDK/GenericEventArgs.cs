/*
 * Event payload carrying one value of any type, set once at construction.
 */
using System;

namespace WPClientSDK
{
    public class GenericEventArgs<T> : EventArgs
    {
        public T Item { get; private set; }
        public GenericEventArgs(T item)
        {
            this.Item = item;
        }
    }
}
