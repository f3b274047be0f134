/*
 * Zenject signal that carries the combinations found after a swap.
 */
using ValviNia.Game.Combinations;
using Zenject;

namespace ValviNia.Game.Signals
{
	public class SwapComplete : Signal<CombinationsContainer, SwapComplete> {}
}
