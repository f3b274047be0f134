 /*
  * Searches the field for one swap that would produce a match and returns the two positions, or
  * null. Each item is tried against its orthogonal neighbours, with super-item pairings checked
  * before a simple match test. The simple test swaps the pair on the field, counts matching cells
  * around the new position and swaps back before returning. Items are visited in GetAllItems
  * order, and the first hit ends the search.
  */
 using System.Collections.Generic;
using System.Linq;
using ValviNia.Game.Items;
using ValviNia.Game.Items.Model;
using UnityEngine;
using Item = ValviNia.Game.Items.Model.Item;

namespace ValviNia.Game.Combinations
{
    public class MovesFinder
    {
        #region Fields

        private Field.Field _field;

        #endregion

        #region Public API

        public MovesFinder(Field.Field field)
        {
            _field = field;
        }

        /// <summary>
        /// The item's position comes first and its partner's second; null means no move was found.
        /// </summary>
        public List<Coords> Find()
        {
            var items = _field.GetAllItems();
            foreach (var item in items)
            {
                var partner = CheckMovesForItem(item);
                if (partner == null)
                    continue;
                return new List<Coords>
                {
                    item.Position,
                    partner.Position
                };
            }
            return null;
        }
        #endregion
        
        #region Private methods

        private Item CheckMovesForItem(Items.Model.Item item)
        {
            // Super pairings take priority; ?? falls back to the simple match test only when none
            // applies.
            return
                CheckSuperMovesForItem(item) ??
                CheckSimpleMovesForItem(item);
        }

        private Items.Model.Item CheckSimpleMovesForItem(Items.Model.Item item)
        {
            // Checks at most four neighbours and returns the first whose swap with item forms a
            // run of three.
            return GetCross(item).FirstOrDefault(nearbyItem => CheckCrossForCombination(nearbyItem, item));
        }

        private bool CheckCrossForCombination(Items.Model.Item nearbyItem, Items.Model.Item item)
        {
            // A SuperLong item is never paired through this match test.
            if (item is ISuperable superable && superable.SuperType == SuperType.SuperLong)
                return false;

            if (item is ISuperable superableItem && superableItem.SuperType == SuperType.SuperLong)
                return false;

            var nearbyItemPosition = nearbyItem.Position;
            // Swaps the pair on the field and in their positions, so item now sits at
            // nearbyItemPosition and nearbyItem sits in item's old cell; every return path below
            // swaps again to restore the field.
            SwapItemsToCheckCombinations(nearbyItem, item);

            if (!(item is IMatchable itemMatchable))
            {
                SwapItemsToCheckCombinations(nearbyItem, item);
                return false;
            }

            var count = 0;
            
            // Scans five cells along I, from two before to two after the new position. The new
            // position counts without a check because it holds item, and three consecutive hits
            // mean a match. Example: matches at I-2 and I-1 give counts 1, 2, 3 at the new
            // position and return true.
            for (var i = nearbyItemPosition.I - 2; i <= nearbyItemPosition.I + 2; i++)
            {
                if (nearbyItemPosition.I == i || CanMatch(i, nearbyItemPosition.J, itemMatchable))
                {
                    count++;
                }
                else
                {
                    count = 0;
                }

                if (count != 3)
                    continue;
                
                SwapItemsToCheckCombinations(nearbyItem, item);
                return true;
            }

            // The same scan along J.
            for (var i = nearbyItemPosition.J - 2; i <= nearbyItemPosition.J + 2; i++)
            {
                if (nearbyItemPosition.J == i || CanMatch(nearbyItemPosition.I, i, itemMatchable))
                {
                    count++;
                }
                else
                {
                    count = 0;
                }

                if (count != 3)
                    continue;
                
                SwapItemsToCheckCombinations(nearbyItem, item);
                return true;
            }

            SwapItemsToCheckCombinations(nearbyItem, item);
            return false;
        }

        private bool CanMatch(int i, int j, IMatchable first)
        {
            // Out-of-range coordinates, SuperLong items and non-matchable items never count;
            // otherwise both items must accept each other.
            if (!Field.Field.AreCoordsCorrect(i, j))
                return false;
            
            if (_field[i, j].Item is ISuperable superable && superable.SuperType == SuperType.SuperLong)
                return false;
            
            if (!(_field[i,j].Item is IMatchable second))
                return false;
            
            return second.CanMatch(first) && first.CanMatch(second);
        }

        private void SwapItemsToCheckCombinations(Item firstItem, Item secondItem)
        {
            // Both field writes read the positions before they change, so they must come before
            // SetPosition. Calling this twice with the same pair restores the original state.
            _field[firstItem.Position].Item = secondItem;
            _field[secondItem.Position].Item = firstItem;
            var coord = firstItem.Position;
            firstItem.SetPosition(secondItem.Position);
            secondItem.SetPosition(coord);
        }

        /// <summary>
        /// Get items nearby in cross style
        /// </summary>
        private List<Item> GetCross(Items.Model.Item item)
        {
            var list = new List<Item>();
            for (var i = item.Position.I - 1; i <= item.Position.I + 1; i++)
            {
                if (!Field.Field.AreCoordsCorrect(i, 0))
                    continue;
                for (var j = item.Position.J - 1; j <= item.Position.J + 1; j++)
                {
                    if (!Field.Field.AreCoordsCorrect(i, j))
                        continue;
                    if (i != item.Position.I && j != item.Position.J)
                        continue;
                    var cross = _field[i, j].Item;
                    if (cross == null || cross == item)
                        continue;
                    list.Add(cross);
                }
            }
            return list;
        }

        private Item CheckSuperMovesForItem(Item item)
        {
            // Only non-Simple super items qualify. A SuperLong pairs with any neighbour, picked by
            // Unity's Random.Range, whose upper bound is exclusive; other super types need a
            // neighbour that is itself non-Simple.
            if (!(item is ISuperable superable) || superable.SuperType == SuperType.Simple)
                return null;
            if (superable.SuperType == SuperType.SuperLong)
            {
                var crossItems = GetCross(item);
                return crossItems.Count == 0 ? null : crossItems[Random.Range(0, crossItems.Count)];
            }
            var cross = GetCross(item);
            return cross.FirstOrDefault(baseItem => baseItem is ISuperable baseSuperable && baseSuperable.SuperType != SuperType.Simple);
        }
        #endregion
    }
}
