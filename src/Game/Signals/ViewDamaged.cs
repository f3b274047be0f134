/*
 * Zenject signal that carries one int value to its listeners.
 */
using Zenject;

namespace ValviNia.Game.Signals
{
    public class ViewDamaged : Signal<int, ViewDamaged> {}
}
