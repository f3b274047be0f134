/*
 * Zenject signal that carries the used IBooster to its listeners.
 */
using ValviNia.Game.Boosters;
using Zenject;

namespace ValviNia.Game.Signals
{
    public class BoosterUsed : Signal<IBooster, BoosterUsed> {}
}
