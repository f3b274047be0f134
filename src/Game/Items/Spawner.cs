/*
 * Get asks CanSpawn about the cell and, if it is allowed, takes an item from the pool, otherwise
 * it returns null. Get does not place or position the item.
 */
using ValviNia.Game.Items.Model;

namespace ValviNia.Game.Items
{
	public abstract class Spawner
	{
		private readonly Item.Pool _pool;

		public abstract bool CanSpawn(Cell cell);

		protected Spawner(Item.Pool pool)
		{
			_pool = pool;
		}

		public virtual Item Get(Cell cell)
		{
			return CanSpawn(cell) ? _pool.Spawn() : null;
		}
	}
}
