/*
 * Static wrappers send errors and warnings to the Unity console through LogInternal, which splits
 * any text longer than 1024 characters into numbered pieces with Split. Exceptions go straight to
 * Unity, and LogIfNull reports a null value while still handing it back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using Object = UnityEngine.Object;


namespace ValviNia
{
    public static class Debug
    {
        static Action<string> logCallback;
        static Action<string> errorCallback;

        /// <summary>
        /// Extension method that returns the instance unchanged either way, so it can sit inside an
        /// expression while an error naming T is logged on null.
        /// </summary>
        public static T LogIfNull<T>(this T instance, string additional = "") {
            if (instance == null)
            {
                LogError(typeof(T) + " is null\n" + additional);
            }
            return instance;
        }

        public static void Log(string message) {
        }

        public static void Log(string format, params object[] @params) {
            Log(string.Format(format, @params));
        }

        public static void LogError(string message) {
            LogInternal(message, UnityEngine.Debug.LogError);
        }

        public static void LogWarning(string message) {
            LogInternal(message, UnityEngine.Debug.LogWarning);
        }

        public static void LogException(Exception exception) {
            UnityEngine.Debug.LogException(exception);
        }

        /// <summary>
        /// Not give a message memory issue https://issuetracker.unity3d.com/issues/editor-only-memory-leak-when-calling-debug-dot-log
        /// </summary>
        static void LogInternal(string message, Action<string> logFunc) {
            // A message of exactly 1024 characters still goes out whole; only longer ones are
            // split.
            if (message.Length <= 1024) {
                logFunc(message);
            }
            else {
                foreach(var msg in Split(message)) {
                    logFunc(msg);
                }
            }
        }

        static List<string> Split(string message) {
            var messages = new List<string>();
            var index = 0;
            // A 2500-character message gives pieces starting at 0, 1019 and 2038, and the last
            // piece takes the remaining 462 characters.
            for (var i = 0; i < message.Length; i += 1019) {
                var msg = i + 1019 >= message.Length ? message.Substring(i) : message.Substring(i, 1019);
                // The index counts from zero so the pieces can be read back in order.
                messages.Add("[" + index++ + "] " + msg);
            }
            return messages;
        }
    }
}
