/*
 * Null-safe invokers for Action delegates taking zero to four arguments, so events with no
 * subscribers can be raised without a check at each call site.
 */
using System;

namespace ValviNia.Extensions
{
    public static class ActionExtensions
    {
        public static void InvokeNotNull(this Action action)
        {
            // The check and the call use the same parameter reference, so a subscriber leaving
            // between them cannot turn it null.
            if (action == null) return;
            action();
        }

        public static void InvokeNotNull<T>(this Action<T> action, T p1)
        {
            if (action == null) return;
            action(p1);
        }

        public static void InvokeNotNull<T, T2>(this Action<T, T2> action, T p1, T2 p2)
        {
            if (action == null) return;
            action(p1, p2);
        }

        public static void InvokeNotNull<T, T2, T3>(this Action<T, T2, T3> action, T p1, T2 p2, T3 p3)
        {
            if (action == null) return;
            action(p1, p2, p3);
        }

        public static void InvokeNotNull<T, T2, T3, T4>(this Action<T, T2, T3, T4> action, T p1, T2 p2, T3 p3, T4 p4)
        {
            if (action == null) return;
            action(p1, p2, p3, p4);
        }
    }
}
