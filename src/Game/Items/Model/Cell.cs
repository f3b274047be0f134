/*
 * One board position with two layers: Bottom under it and the Item itself. Damage hits the bottom
 * and, unless bottomOnly, the item; DamageAsNear hits only the item. The copy constructor points
 * to the same item objects as the original.
 */
using ValviNia.Game.Signals;
using Redist.Core;

namespace ValviNia.Game.Items.Model
{
	public class Cell
	{
		public readonly Coords Position;
		public Item Bottom { get; set; }
		public Item Item { get; set; }   

		public Cell(int i, int j)
		{
			Position = new Coords(i, j);
		}
		
		public Cell(Cell original)
		{
			Position = original.Position;
			Item = original.Item;
			Bottom = original.Bottom;
		}

		public void Damage(bool bottomOnly = false)
		{
			if (Bottom != null)
				Bottom.Damage();
			if (Item != null && !bottomOnly)
				Item.Damage();
		}

		public override string ToString()
		{
			return Item.ToString();
		}

		public void DamageAsNear()
		{
			Item.IfNotNull(i => i.Damage());
		}
	}
}
