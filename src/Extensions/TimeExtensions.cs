/*
 * Exposes the real time in milliseconds since the previous read, and each read resets the mark.
 */
using UnityEngine;

namespace ValviNia.Extensions
{
    public static class TimeExtensions
    {
        /// <summary>
        /// The mark starts at zero, so the first read returns the milliseconds since startup.
        /// </summary>
        private static double _lastChecked;

        public static double PlayedSinceLastCheck
        {
            get
            {
                var current = Time.realtimeSinceStartup * 1000;
                var delta = current - _lastChecked;
                _lastChecked = current;

                return delta;
            }
        }
    }
}
