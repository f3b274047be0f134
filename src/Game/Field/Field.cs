/*
 * Holds the 7 by 8 game grid as a flat array of cells, with items and bottom items placed into
 * those cells. After Initialize, it listens for item model changes and empties the cell of any
 * item that has died. It answers spatial queries over the grid: rows, columns, squares,
 * neighbours, colour groups and whether any three-in-a-line match exists. Clear asks every item to
 * release, then swaps in fresh cells. The nested View maps each model item to its on-screen view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.Game.Signals;
using Redist.Core;
using Zenject;

namespace ValviNia.Game.Field
{
    public class Field : IInitializable, IDisposable
    {
        private readonly ItemModelChanged _itemModelChanged;

        /// <summary>
        /// Cells are stored row by row, so cell (i, j) is at index j × 7 + i; for example, (3, 2)
        /// is at index 17.
        /// </summary>
        private const int WIDTH = 7;
        private const int HEIGHT = 8;
        private const int FIELD_SIZE = Field.WIDTH * Field.HEIGHT;
        public const int Width = WIDTH;
        public const int Height = HEIGHT;

        /// <summary>
        /// Replaced as a whole by GenerateNewCells, so Cell objects obtained before a Clear belong
        /// to the old array.
        /// </summary>
        private Cell[] _cells;
        
        public Field(ItemModelChanged itemModelChanged)
        {
            _itemModelChanged = itemModelChanged;

            GenerateNewCells();
        }

        public Cell this[Coords coords] => _cells[coords.J*WIDTH+coords.I];

        public Cell this[int i, int j] => _cells[j*WIDTH+i];

        /// <summary>
        /// Works on a copy of the cells, requests release of each item and bottom item, then builds
        /// fresh cells; the copy is returned so the caller still has the old cells.
        /// </summary>
        public Cell[] Clear()
        {
            var cellsCopy = _cells.ToArray();

            foreach (var cell in cellsCopy)
            {
                cell.Item.IfNotNull(i => i.RequestRelease());
                cell.Bottom.IfNotNull(i => i.RequestRelease());
            }

            GenerateNewCells();

            return cellsCopy;
        }
        
        /// <summary>
        /// Must run before dead items are removed from their cells; Dispose stops the listening.
        /// </summary>
        public void Initialize()
        {
            _itemModelChanged.Listen(OnItemChanged);
        }
        
        public void Dispose()
        {
            _itemModelChanged.Unlisten(OnItemChanged);
        }
        
        public static bool AreCoordsCorrect(int i, int j)
        {
            return i >= 0 && i < WIDTH && j >= 0 && j < HEIGHT;
        }
        
        /// <summary>
        /// Checks every cell and stops at the first one that ends a line of three matching items.
        /// </summary>
        public bool HasCombinations()
        {
            for (var i = 0; i < WIDTH; i++)
            {
                for (var j = 0; j < HEIGHT; j++)
                {
                    if (CheckCellForCombinations(i, j))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public IEnumerable<Cell> GetAllCells()
        {
            foreach (var cell in _cells)
            {
                yield return cell;
            }
        }
        
        public IEnumerable<Item> GetAllItems() => _cells.Select(cell => cell.Item).Where(item => item != null);
        
        public IEnumerable<Cell> AllSuperItems() => _cells.Where(cell => cell.Item.As<ISuperable>().With(s => s.SuperType) != SuperType.Simple);
        
        public IEnumerable<Cell> GetRandomColor()
        {
            // Unity's integer Random.Range excludes its upper bound, so colours 0 to 5 are picked.
            return GetSameColor((ItemColor)UnityEngine.Random.Range(0, 6));
        }

        public IEnumerable<Cell> GetSameColor(Cell cell)
        {
            var colorable = cell.Item.As<IColorable>();

            // A cell whose item has no colour gives an empty result instead of a colour group.
            return colorable == null ? new List<Cell>() : GetSameColor(colorable.Color);
        }

        public IEnumerable<Cell> GetSameColor(ItemColor color) => _cells.Where(cell => cell.Item.As<IColorable>().With(c => (ItemColor?) c.Color) == color);

        public IEnumerable<Cell> GetColumn(Cell cell, int from = 0) => GetColumn(cell.Position.I, from);
        
        /// <summary>
        /// With from at 0, the column is walked from 0 upward. Otherwise cells are returned in
        /// pairs moving outward from from, the start cell first and once.
        /// </summary>
        public IEnumerable<Cell> GetColumn(int i, int from = 0)
        {
            // With from 3, the column is walked as 3; 4, 2; 5, 1; 6, 0; 7, because rows outside
            // 0..7 are skipped.
            for (var j = 0; j < HEIGHT; j++)
            {
                if (AreCoordsCorrect(i, from + j))
                {
                    yield return this[i, from + j];
                }

                if (from != 0 && j != 0 && AreCoordsCorrect(i, from - j))
                {
                    yield return this[i, from - j];
                }
            }
        }
        
        public IEnumerable<Cell> GetRow(Cell cell, int from = 0) => GetRow(cell.Position.J, from);
        
        public IEnumerable<Cell> GetRow(int j, int from = 0)
        {
            // With from 5, the row is walked as 5; 6, 4; 3; 2; 1; 0, because columns outside 0..6
            // are skipped.
            for (var i = 0; i < WIDTH; i++)
            {
                if (AreCoordsCorrect(from + i, j))
                {
                    yield return this[from + i, j];
                }
                
                if (from != 0 && i != 0 && AreCoordsCorrect(from - i, j))
                {
                    yield return this[from - i, j];
                }
            }
        }
        
        public IEnumerable<Cell> GetSquare(Cell from, int depth = 1) => GetSquare(from.Position, depth);
        
        /// <summary>
        /// Yields the block of side 2 × depth + 1 around coords, clipped to the field, column by
        /// column; at corner (0, 0) with depth 1 it yields 4 cells.
        /// </summary>
        public IEnumerable<Cell> GetSquare(Coords coords, int depth = 1)
        {
            for (var i = coords.I - depth; i <= coords.I + depth; i++)
            {
                // Testing with j 0 checks only whether column i is inside the field, so columns
                // that are wholly outside are skipped before the inner loop.
                if (AreCoordsCorrect(i, 0) == false)
                {
                    continue;
                }

                for (var j = coords.J - depth; j <= coords.J + depth; j++)
                {
                    if (AreCoordsCorrect(i, j) == false)
                    {
                        continue;
                    }
                    
                    yield return this[i, j];
                }
            }
        }
        
        /// <summary>
        /// Yields up to four orthogonal neighbours in the order i - 1, i + 1, j - 1, j + 1, so a
        /// corner cell gets two.
        /// </summary>
        public IEnumerable<Cell> GetNear(Cell from)
        {
            if (AreCoordsCorrect(from.Position.I - 1, from.Position.J))
            {
                yield return this[from.Position.I - 1, from.Position.J];
            }

            if (AreCoordsCorrect(from.Position.I + 1, from.Position.J))
            {
                yield return this[from.Position.I + 1, from.Position.J];
            }

            if (AreCoordsCorrect(from.Position.I, from.Position.J - 1))
            {
                yield return this[from.Position.I, from.Position.J - 1];
            }

            if (AreCoordsCorrect(from.Position.I, from.Position.J + 1))
            {
                yield return this[from.Position.I, from.Position.J + 1];
            }
        }
        
        public void PlaceItem(Item item)
        {
            var cell = this[item.Position];

            // Placing onto an occupied cell throws, while PlaceBottom overwrites without any
            // check.
            if (cell.Item != null)
            {
                throw new Exception("ACHTUNG");
            }
            
            cell.Item = item;
        }

        public void PlaceBottom(Item item)
        {
            this[item.Position].Bottom = item;
        }

        private void GenerateNewCells()
        {
            _cells = new Cell[FIELD_SIZE];

            for (var i = 0; i < FIELD_SIZE; i++)
            {
                // j is the row, and i - j × 7 is the column; index 17 gives row 2 and column 3.
                var j = i / WIDTH;
                _cells[i] = new Cell(i - j * WIDTH, j);
            }
        }
        
        /// <summary>
        /// Looks the items up by first and second, but writes through each item's own Position.
        /// When those positions equal first and second, the two items trade cells. Both cells must
        /// hold an item.
        /// </summary>
        public void Switch(Coords first, Coords second)
        {
            var firstItem = this[first].Item;
            var secondItem = this[second].Item;
            
            this[firstItem.Position].Item = secondItem;
            this[secondItem.Position].Item = firstItem;
        }
        
        private void RemoveItem(Item item)
        {
            var cell = this[item.Position];
            
            // Clears the cell only if it still holds this item, so a dead item does not wipe a
            // newer item placed in its cell.
            if (cell.Item == item)
            {
                cell.Item = null;
            }
        }
        
        private void OnItemChanged(Item item)
        {
            if (item.State != ItemState.Dead)
            {
                return;
            }
            
            RemoveItem(item);
        }
        
        /// <summary>
        /// Counts matches over the three cells ending at (i, j): the cell itself and the two with
        /// smaller j, and likewise the two with smaller i. All three must match to reach 3, so a
        /// line is found at its highest-index cell. For example, matching items at (2, 3), (2, 4)
        /// and (2, 5) are found when checking (2, 5).
        /// </summary>
        private bool CheckCellForCombinations(int i, int j)
        {
            var matchable = this[i, j].Item as IMatchable;

            if (matchable == null)
            {
                return false;
            }

            var sameUp = 0;
            var sameLeft = 0;

            for (var n = 0; n < 3; n++)
            {
                if (AreCoordsCorrect(i, j - n))
                {
                    // A non-matchable cell only goes uncounted, so the other direction is still
                    // scanned. Matching is checked both ways, because CanMatch may not be symmetric.
                    if (this[i, j - n].Item is IMatchable next && matchable.CanMatch(next) && next.CanMatch(matchable))
                    {
                        sameUp++;
                    }
                }

                if (AreCoordsCorrect(i - n, j))
                {
                    if (this[i - n, j].Item is IMatchable next && matchable.CanMatch(next) && next.CanMatch(matchable))
                    {
                        sameLeft++;
                    }
                }
                
                // Both counts start at 0 and gain at most 1 per step, so this can only succeed at
                // n = 2.
                if (sameLeft >= 3 || sameUp >= 3)
                {
                    return true;
                }
            }

            return false;
        }

        public class View
        {
            /// <summary>
            /// Keyed by model item; the indexer gives null for items that have no view.
            /// </summary>
            private Dictionary<Item, ItemView> _items = new Dictionary<Item, ItemView>();

            public ItemView this[Item item] => _items.ContainsKey(item) ? _items[item] : null;

            public void AddItem(ItemView view)
            {
                if (_items.ContainsKey(view.Item))
                {
                    // Adding a second view for the same item throws, so a view must be removed
                    // before another is added.
                    throw new ArgumentException(view.Item + " item already in view dictionary with view " + _items[view.Item]);
                }
                
                _items.Add(view.Item, view);
            }
            
            public void RemoveItem(ItemView view)
            {
                // Removing an item that is not in the map does nothing.
                _items.Remove(view.Item);
            }
        }
    }
}
