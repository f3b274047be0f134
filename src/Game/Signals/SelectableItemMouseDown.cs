/*
 * Zenject signal that carries the pressed Item to its listeners.
 */
using ValviNia.Game.Items.Model;
using Zenject;

namespace ValviNia.Game.Signals
{
	public class SelectableItemMouseDown : Signal<Item, SelectableItemMouseDown> {}
}
