using System.Collections.Generic;

namespace Mitaro.ExtendedAppMetrica
{
    /// <summary>
    /// The user's recent actions, sent along with an error report.
    /// </summary>
    public static class History
    {
        private static readonly List<string> _actions = new List<string>();

        public static IEnumerable<string> Actions => _actions;

        public static void AddAction(ActionType type, string details)
        {
            _actions.Add(string.IsNullOrEmpty(details) ? type.ToString() : type + ": " + details);
        }
    }
}
