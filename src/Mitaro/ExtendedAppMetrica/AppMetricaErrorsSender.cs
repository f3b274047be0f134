using System;

namespace Mitaro.ExtendedAppMetrica
{
    /// <summary>
    /// Reports errors to the error log, optionally with the user's action history.
    /// </summary>
    public static class AppMetricaErrorsSender
    {
        public static void SendError(string message, string stackTrace, bool withHistory)
        {
            var report = message + "\n" + stackTrace;
            if (withHistory)
            {
                report += "\nHistory: " + string.Join(", ", History.Actions);
            }
            UnityEngine.Debug.LogError(report);
        }

        public static void SendError(Exception error)
        {
            SendError(error.Message, error.StackTrace, true);
        }
    }
}
