/*
 * Booster contract exposing lock state, unlock level, amount and kind, plus Use with an optional
 * callback.
 */
using System;
using ValviNia.Model;

namespace ValviNia.Game.Boosters
{
    public interface IBooster : IChangable
    {
        bool Locked { get; }
        bool WasUnlocked { get; set; }
        int OpenLevel { get; }
        int Amount { get; }
        BoosterType Type { get; }
        void Use(Action callback = null);
    }
}
