/*
 * Counts boosters used. Between Initialize and Dispose it listens to BoosterUsed and adds one to
 * the player's TotalBoostersUsed for each firing. Counting stops after Dispose.
 */
using System;
using ValviNia.Game.Boosters;
using Zenject;

namespace ValviNia.Game.Signals
{
    public class BoosterUsedWatcher : IInitializable, IDisposable
    {
        private readonly BoosterUsed _boosterUsed;

        public BoosterUsedWatcher(BoosterUsed boosterUsed)
        {
            _boosterUsed = boosterUsed;
        }

        public void Initialize()
        {
            _boosterUsed.Listen(OnBooster);
        }

        public void Dispose()
        {
            _boosterUsed.Unlisten(OnBooster);
        }

        private void OnBooster(IBooster booster)
        {
            Model.Root.Player.Boosters.TotalBoostersUsed += 1;
        }
    }
}
