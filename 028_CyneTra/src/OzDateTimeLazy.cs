/*
 * Shares the last formatted time and its millisecond between all threads, under one lock so the
 * count and its text are always updated together.
 */
using System;

namespace CyneTra
{
    /// <summary>
    /// The current time as log text ("yyyy-MM-dd HH:mm:ss.fff"), formatted once per millisecond at
    /// most.
    /// </summary>
    public static class OzDateTimeLazy
    {
        private static readonly object nowLock = new object();
        /// <summary>
        /// -1 matches no real millisecond count, so the first read always formats.
        /// </summary>
        private static long lastTicks = -1;
        private static string lastString = "";

        public static string NowString
        {
            get
            {
                DateTime now = DateTime.Now;
                // Whole milliseconds since DateTime.MinValue; reads within the same millisecond
                // get the cached text.
                long ticks = now.Ticks / TimeSpan.TicksPerMillisecond;
                lock (nowLock)
                {
                    if (ticks != lastTicks)
                    {
                        lastTicks = ticks;
                        lastString = now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    }
                    return lastString;
                }
            }
        }
    }
}
