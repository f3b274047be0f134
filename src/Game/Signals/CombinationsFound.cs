/*
 * Zenject signal that carries a CombinationsContainer to its listeners.
 */
using ValviNia.Game.Combinations;
using Zenject;

namespace ValviNia.Game.Signals
{
    public class CombinationsFound : Signal<CombinationsContainer, CombinationsFound> {}
}
