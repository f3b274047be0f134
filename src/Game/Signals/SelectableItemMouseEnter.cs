/*
 * Zenject signal that carries the entered Item to its listeners.
 */
using ValviNia.Game.Items.Model;
using Zenject;

namespace ValviNia.Game.Signals
{
	public class SelectableItemMouseEnter : Signal<Item, SelectableItemMouseEnter> {}
}
