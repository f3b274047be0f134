/*
 * Zenject signal without payload, so listeners receive no arguments.
 */
using Zenject;

namespace ValviNia.Game.Signals
{
    public class GameStart : Signal<GameStart> {}
}
