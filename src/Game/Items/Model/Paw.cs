/*
 * Paw board item that is movable, droppable and swappable and is damaged by its neighbours. It may
 * swap only with an adjacent item that is not a paw.
 */
using ValviNia.Game.Rewards;
using ValviNia.Game.Signals;
using Redist.Core;

namespace ValviNia.Game.Items.Model
{
	public class Paw : Item, IRewardTrigger, IMovable, IDroppable, ISwappable, INearDamageTarget
	{
		public Paw(ItemModelChanged itemModelChanged) : base(itemModelChanged)
		{
		}
		
		public override ItemType Type => ItemType.Paw;

		public bool CanSwap(ISwappable other)
		{
			return !(other is Paw) && other.As<Item>().Position.IsNearby(Position);
		}
	}
}
