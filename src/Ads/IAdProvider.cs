/*
 * Ad source contract with a readiness event and flags, and Show reporting a bool to its callback.
 */
using System;

namespace ValviNia.Ads
{
    public interface IAdProvider
    {
        event Action OnReady;
        bool Ready { get; }
        string Name { get; }
        bool Available { get; }
        void Show(Action<bool> callback);
    }
}
