/*
 * Plate item that triggers rewards and takes direct damage, with no behaviour beyond its type.
 */
using ValviNia.Game.Rewards;
using ValviNia.Game.Signals;


namespace ValviNia.Game.Items.Model
{
	public class Plate : Item, IRewardTrigger, IDirectDamageTarget
	{
		public Plate(ItemModelChanged itemModelChanged) : base(itemModelChanged)
		{
		}

		public override ItemType Type => ItemType.Plate;
		
	}
}
