/*
 * Randomly redistributes the current items among their own positions, updating each item and the
 * cell it lands in. It returns the items in their original order.
 */
using System.Collections.Generic;
using System.Linq;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;

namespace ValviNia.Game
{
	public class Shuffler
	{
		private readonly Field.Field _field;


		public Shuffler(Field.Field field)
		{
			_field = field;
		}


		public List<Item> Shuffle()
		{
			var items = _field.GetAllItems().ToList();
			var coords = items.Select(item => item.Position).ToList();
			var length = coords.Count;

			// Fisher–Yates: integer Random.Range excludes its maximum, so slot i swaps with a slot
			// from i to the end.
			for (int i = 0; i < length; i++)
			{
				var randIndex = UnityEngine.Random.Range(i, length);
				var temp = coords[randIndex];
				coords[randIndex] = coords[i];
				coords[i] = temp;
			}

			for (int i = 0; i < items.Count; i++)
			{
				var item = items[i];
				item.SetPosition(coords[i]);
				_field[item.Position].Item = item;
			}

			return items;
		}
	}
}
