/*
 * Coloured, matchable tile that can become a super tile. It swaps with any adjacent item and
 * matches items of the same colour. A simple tile costs 1 and a super tile costs 3.
 */
using ValviNia.Game.Rewards;
using ValviNia.Game.Signals;
using Redist.Core;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Items.Model
{
	public class Tile : Item, IColorable, ISuperable, IMatchable, IRewardTrigger, IMovable, IDroppable, ISwappable, IDirectDamageTarget
	{
		public Tile(ItemModelChanged itemModelChanged) : base(itemModelChanged)
		{
		}

		public ItemColor Color { get; private set; }
		public SuperType SuperType { get; private set; }
		public int Cost => SuperType == SuperType.Simple ? 1 : 3;
		public override ItemType Type => ItemType.Tile;
		
		public void SetColor(ItemColor color)
		{
			Color = color;
		}

		public void SetSuperType(SuperType type)
		{
			// Hit fires before SuperType changes, so listeners still see the old type.
			ChangeState(ItemState.Hit);
			
			// SuperLong loses its colour. Any other super type with no colour gets a random one of
			// the first six colour values, since Random.Range with ints excludes 6.
			if (type == SuperType.SuperLong)
			{
				SetColor(ItemColor.None);
			}
			else if (Color == ItemColor.None)
			{
				SetColor((ItemColor) UnityEngine.Random.Range(0, 6));
			}

			SuperType = type;
		}

		public override string ToString()
		{
			return $"{Color} tile {Position}";
		}

		public bool CanSwap(ISwappable other)
		{
			return Position.IsNearby(other.As<Item>().With(i => i.Position));
		}

		public bool CanMatch(IMatchable other)
		{
			return other.As<IColorable>().With(c => c.Color == Color);
		}

		protected override void Initialize()
		{
			base.Initialize();
			// Colour is not reset here; TileSpawner assigns it after each spawn.
			SuperType = SuperType.Simple;
		}
	}
}
