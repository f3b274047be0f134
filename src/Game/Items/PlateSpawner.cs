/*
 * Allows a plate in any cell that has no bottom layer, whatever item it holds.
 */
using ValviNia.Game.Items.Model;

namespace ValviNia.Game.Items
{
	public class PlateSpawner : Spawner
	{
		public PlateSpawner(Item.Pool pool) : base(pool)
		{
		}

		public override bool CanSpawn(Cell cell)
		{
			return cell.Bottom == null;
		}
	}
}
