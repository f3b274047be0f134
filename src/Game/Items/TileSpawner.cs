/*
 * Spawns a tile only into an empty cell and gives it a random colour from the first six colour
 * values.
 */
using ValviNia.Game.Items.Model;
using Redist.Core;

namespace ValviNia.Game.Items
{
	public class TileSpawner : Spawner
	{
		public TileSpawner(Item.Pool pool) : base(pool)
		{
		}

		public override Item Get(Cell cell)
		{
			var item = base.Get(cell);
			if (item == null)
				return null;
			// The colour is set after every spawn, because pool reinitialization leaves the
			// previous colour in place.
			item.As<IColorable>().SetColor((ItemColor) Random.Range(0, 6));
			return item;
		}

		public override bool CanSpawn(Cell cell)
		{
			return cell.Item == null;
		}
	}
}
