/*
 * Detects matches on the game field and packages them as typed combinations in a
 * CombinationsContainer, firing the CombinationsFound signal whenever one of the public finders
 * returns a non-empty container. Swap handling first tries special pairings of two super items in
 * both orders, and otherwise falls back to a full-field scan for line matches. That scan collects
 * runs of three or more matchable cells in each row and column, merges crossing runs into Cross
 * combinations and sorts the rest by length. The two items passed to FindCombinationsAfterSwap are
 * kept in fields and stay set afterwards, so they also decide which cell becomes the center in
 * later scans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Game.Items;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Field;
using ValviNia.Game.Signals;
using Redist.Core;

namespace ValviNia.Game.Combinations
{
    public class Combinator
    {
        #region Fields

        private readonly Field.Field _field;
        /// <summary>
        /// Fired by the public finders with each non-empty result; the private helpers never fire
        /// it themselves.
        /// </summary>
        private readonly CombinationsFound _combinationsFound;

        /// <summary>
        /// Set only by FindCombinationsAfterSwap and read by AddItemsToContainer to prefer the
        /// swapped cells as centers; nothing clears them.
        /// </summary>
        private Item _firstSwapItem;
        private Item _secondSwapItem;
        #endregion

        #region Public API
        
        public Combinator(Field.Field field, CombinationsFound combinationsFound)
        {
            _field = field;
            _combinationsFound = combinationsFound;
        }

        /// <summary>
        /// Puts every cell the field reports as a super item into one Simple combination with no
        /// Center; on an empty list the container stays empty and no signal fires.
        /// </summary>
        public CombinationsContainer FindAllSuperItems()
        {
            var container = new CombinationsContainer();
            var list = _field.AllSuperItems().ToList();
            if (list.Count > 0)
            {
                container.Add(
                    CombinationType.Simple,
                    new Combination
                    {
                        Cells = list
                    });
            }
            if (!container.IsEmpty())
                _combinationsFound.Fire(container);
            return container;
        }

        /// <summary>
        /// Row runs and column runs are computed independently, so a cell in both appears in both
        /// lists until FindFiguresInCombinations merges crossing runs.
        /// </summary>
        public CombinationsContainer FindSimpleCombinations()
        {
            var container = FindFiguresInCombinations(
                GetLineMatches(CombinationDirection.Horizontal),
                GetLineMatches(CombinationDirection.Vertical));
            
            if (!container.IsEmpty())
                _combinationsFound.Fire(container);
            return container;
        }

        /// <summary>
        /// The swapped items are stored before any search so that a fallback line match can be
        /// centered on one of them. The pair is tried in both orders because FindSuperCombinations
        /// branches only on the first cell's type; e.g. a Simple item swapped with a SuperLong
        /// gives null for (Simple, SuperLong) and succeeds for (SuperLong, Simple).
        /// </summary>
        public CombinationsContainer FindCombinationsAfterSwap(Item firstItem, Item secondItem)
        {
            _firstSwapItem = firstItem; 
            _secondSwapItem = secondItem;

            var result =
                FindSuperCombinations(
                    _field[firstItem.Position],
                    _field[secondItem.Position]) ??
                FindSuperCombinations(
                    _field[secondItem.Position],
                    _field[firstItem.Position]);

            // Null means no super pairing applied, so ordinary line matching decides the result,
            // and that path fires the signal itself.
            if (result == null || result.IsEmpty())
                return FindSimpleCombinations();

            _combinationsFound.Fire(result);
            return result;
        }
        #endregion

        #region Private methods
        #region SwapCombination

        /// <summary>
        /// Returns null rather than an empty container when the pair has no special effect, which
        /// lets the caller chain the reversed order with ??. Several branches change super types on
        /// the field as a side effect before returning.
        /// </summary>
        private CombinationsContainer FindSuperCombinations(Cell firstCell, Cell secondCell)
        {
            var firstItem = firstCell.Item as ISuperable;
            var secondItem = secondCell.Item as ISuperable;

            if (firstItem == null || secondItem == null)
                return null;

            #region SuperLongHLong

            if (firstItem.SuperType == SuperType.SuperLong && secondItem.SuperType == SuperType.SuperLong)
            {
                // The second SuperLong is demoted to Simple, and the whole field is returned as a
                // single combination.
                secondItem.SetSuperType(SuperType.Simple);
                return GetItemsForTwoSuperLong();
            }
            #endregion

            #region SuperLong

            // A SuperLong needs a colored partner; a colorless partner, or one whose type is not
            // listed below, reaches the final return null.
            if (firstItem.SuperType == SuperType.SuperLong)
            {
                var secondColorable = secondCell.Item as IColorable;

                if (secondColorable != null)
                {
                    if (secondItem.SuperType == SuperType.Simple)
                    {
                        // A plain colored partner makes every cell of that color part of the
                        // result.
                        return GetAllItemsSameColor(firstCell, secondColorable.Color);
                    }
                    else if (secondItem.SuperType == SuperType.HLong
                        || secondItem.SuperType == SuperType.VLong
                        || secondItem.SuperType == SuperType.Cross)
                    {
                        // With an HLong, VLong or Cross partner, every Simple item of that color
                        // first takes the partner's type, and the container is flagged.
                        return GetAllItemsSameColorAndChangeSuperType(firstCell, secondColorable.Color, secondItem.SuperType);
                    }
                } 
            }
            #endregion
            #region Cross

            else if (firstItem.SuperType == SuperType.Cross)
            {
                // Two Crosses combine the cells of both squares; a Cross with an HLong or VLong
                // turns the Simple items around the Cross into that line type.
                if (secondItem.SuperType == SuperType.Cross)
                {
                    return GetDoubleSquare(
                        firstCell,
                        secondCell);
                }
                else if (secondItem.SuperType == SuperType.HLong)
                {
                    return GetSquareAndChangeSuperType(
                        firstCell,
                        SuperType.HLong);
                }
                else if (secondItem.SuperType == SuperType.VLong)
                {
                    return GetSquareAndChangeSuperType(
                        firstCell,
                        SuperType.VLong);
                }
            } 
            #endregion

            #region HLong

            else if (firstItem.SuperType == SuperType.HLong)
            {
                if (secondItem.SuperType == SuperType.HLong
                    || secondItem.SuperType == SuperType.VLong)
                {
                    return GetHorizontalAndVertical(firstCell, secondCell, SuperType.HLong);
                }
            }
            #endregion

            #region VLong

            else if (firstItem.SuperType == SuperType.VLong)
            {
                if (secondItem.SuperType == SuperType.HLong
                    || secondItem.SuperType == SuperType.VLong)
                {
                    return GetHorizontalAndVertical(firstCell, secondCell, SuperType.VLong);
                }
            }
            #endregion

            return null;
        }

        /// <summary>
        /// Resets the first item to Simple and leaves the second with the orientation opposite to
        /// type. For type HLong, an HLong partner becomes VLong and a VLong partner stays VLong;
        /// VLong mirrors this. The result is the first cell as Center plus the second cell.
        /// </summary>
        private CombinationsContainer GetHorizontalAndVertical(Cell firstCell, Cell secondCell, SuperType type)
        {
            var combination = new Combination();
            (firstCell.As<ISuperable>()).IfNotNull(s => s.SetSuperType(SuperType.Simple));
            
            if (!(secondCell.Item is ISuperable second))
                return null;

            switch (type)
            {
                case SuperType.HLong:
                    {
                        if (second.SuperType == SuperType.HLong)
                        {
                            second.SetSuperType(SuperType.VLong);
                        }
                    }
                    break;
                case SuperType.VLong:
                    {
                        if (second.SuperType == SuperType.VLong)
                        {
                            second.SetSuperType(SuperType.HLong);
                        }
                    }
                    break;
            }

            combination.Center = firstCell;
            combination.Cells.Add(secondCell);

            var container = new CombinationsContainer();
            container.Add(CombinationType.SwapTwoLong, combination);
            return container;
        }

        /// <summary>
        /// The center is left out of Cells but stays the Center. Only Simple superables in the
        /// square take the new type; items that are already super, such as the swapped partner if
        /// it lies in the square, keep theirs.
        /// </summary>
        private CombinationsContainer GetSquareAndChangeSuperType(Cell center, SuperType type)
        {
            var square = _field.GetSquare(center, 1).Except(new[] { center }).ToList();
            square.Select(c => c.Item.As<ISuperable>())
                .Where(s => s != null && s.SuperType == SuperType.Simple)
                .ForEach(s => s.SetSuperType(type));
            var combination = new Combination()
            {
                Center = center,
                Cells = square.ToList()
            };
            var container = new CombinationsContainer();
            container.Add(CombinationType.Simple, combination);
            return container;
        }

        private CombinationsContainer GetDoubleSquare(Cell firstItem, Cell secondItem)
        {
            // Union drops cells shared by overlapping squares, and both swapped cells are removed,
            // so each remaining cell is listed once, with the first cell as Center.
            var combination = new Combination()
            {
                Center = firstItem,
                Cells = _field.GetSquare(firstItem,1).Union(
                _field.GetSquare(secondItem,1)).Except(new[]{firstItem,secondItem}).ToList()
            };
            var container = new CombinationsContainer();
            container.Add(CombinationType.Simple, combination);
            return container;
        }

        private CombinationsContainer GetAllItemsSameColorAndChangeSuperType(
            Cell center, ItemColor color, SuperType type)
        {
            // Depends on GetAllItemsSameColor adding its single combination under SwapSuperLong,
            // which is read back here at index 0.
            var container = GetAllItemsSameColor(center, color);
            container.Combinations[CombinationType.SwapSuperLong][0].Cells.Select(c => c.Item.As<ISuperable>()).
                Where(s => s != null && s.SuperType == SuperType.Simple).ForEach(s => s.SetSuperType(type));
            // Only this mixed case sets the flag; the plain same-color path leaves it as it is.
            container.Candypocalypse = true;
            return container;
        }

        private CombinationsContainer GetAllItemsSameColor(Cell center, ItemColor color)
        {
            var combination = new Combination()
            {
                Center = center
            };
            combination.Cells.AddRange(_field.GetSameColor(color));
            // Keeps the SuperLong's own cell out of Cells; Remove has no effect if GetSameColor
            // did not return it.
            combination.Cells.Remove(center);
            var container = new CombinationsContainer();
            container.Add(CombinationType.SwapSuperLong, combination);
            return container;
        }

        private CombinationsContainer GetItemsForTwoSuperLong()
        {
            var container = new CombinationsContainer();
            // No Center is set; every field cell belongs to the combination.
            container.Add(CombinationType.SwapDoubleSuperLong, new Combination() { Cells = _field.GetAllCells().ToList() });
            return container;
        }

        
        
        #endregion
        /// <summary>
        /// Each returned list is one run of three or more adjacent cells, scanning rows 0 to
        /// FIELD_HEIGHT-1 for Horizontal and columns 0 to FIELD_WIDTH-1 otherwise.
        /// </summary>
        public List<List<Cell>> GetLineMatches(CombinationDirection direction)
        {
            var matches = new List<List<Cell>>();
            if (direction == CombinationDirection.Horizontal)
            {
                for (int i = 0; i < Constants.FIELD_HEIGHT; i++)
                {
                    MatchesFromLine(_field.GetRow(i).ToArray(), matches);
                }
            }
            else
            {
                for (int i = 0; i < Constants.FIELD_WIDTH; i++)
                {
                    MatchesFromLine(_field.GetColumn(i).ToArray(), matches);
                }
            }
            return matches;
        }

        /// <summary>
        /// A null on either side gives false, and both directions must agree, so a one-sided
        /// CanMatch is not enough.
        /// </summary>
        private bool BothCanMatch(IMatchable first, IMatchable second)
        {
            if (first == null)
                return false;
            if (second == null)
                return false;
            return first.CanMatch(second) && second.CanMatch(first);
        }
        
        /// <summary>
        /// Each cell is compared only with the last cell of the current run. A failed comparison
        /// closes the run, keeping it only with three or more cells, and the current cell then
        /// starts the next run. Example: A A A B B stores A A A when the first B arrives, and the
        /// trailing B B is dropped by the check after the loop.
        /// </summary>
        private void MatchesFromLine(IEnumerable<Cell>line, ICollection<List<Cell>>addTo)
        {
            var tempList = new List<Cell>();
            foreach (var cell in line)
            {
                if (!BothCanMatch(cell.Item.As<IMatchable>(),
                    tempList.LastOrDefault().With(c => c.Item).As<IMatchable>()))
                {
                    if (tempList.Count > 2)
                    {
                        addTo.Add(tempList.ToList());
                    }
                    tempList.Clear();
                }
                tempList.Add(cell);
            }
            // Flushes the last run, which the loop itself never closes.
            if (tempList.Count <= 2)
                return;
            addTo.Add(tempList.ToList());
        }

        /// <summary>
        /// Joins each horizontal run with the vertical runs that cross it, and the other horizontal
        /// runs that cross those, into Cross combinations; any run left over is then sorted by
        /// length into Simple, long or SuperLong.
        /// </summary>
        private CombinationsContainer FindFiguresInCombinations(
            List<List<Cell>> horizontalLists, List<List<Cell>> verticalLists)
        {
            var container = new CombinationsContainer();
            // Horizontal runs already absorbed into a cross; the outer loop skips them.
            var addedToCrossCombinations = new List<List<Cell>>();

            foreach (var horizontalList in horizontalLists)
            {
                if (addedToCrossCombinations.Contains(horizontalList))
                    continue;

                // Runs merged into this cross: the crossing verticals plus the short horizontal
                // runs through them, which can include horizontalList itself.
                var toRemove = new List<List<Cell>>();
                var isCross = false;
                Cell center = null;
                foreach (var item in horizontalList)
                {
                    // Only the first crossing vertical of each cell is used, because of the break
                    // below, and center ends up as the last cell of the run that found one.
                    var crossCombinations = verticalLists.Where(combination => combination.Contains(item)).ToList();
                    foreach (var crossCombination in crossCombinations)
                    {
                        // A run of SUPER_LONG_COUNT or more on either axis blocks the cross, so
                        // both runs stay separate and their shared cell appears in the horizontal
                        // and the vertical combination.
                        if (horizontalList.Count >= Constants.SUPER_LONG_COUNT || crossCombinations.Any(list => list.Count >= Constants.SUPER_LONG_COUNT)) break;
                        // Every horizontal run under 5 that crosses this vertical one joins the
                        // cross, unless an earlier cross took it.
                        foreach (var cellInCrossCombination in crossCombination)
                        {
                            var crossingRuns = horizontalLists.Where(combination => combination.Contains(cellInCrossCombination) && combination.Count < Constants.SUPER_LONG_COUNT);
                            foreach (var crossingRun in crossingRuns)
                            {
                                if (!addedToCrossCombinations.Contains(crossingRun))
                                {
                                    addedToCrossCombinations.Add(crossingRun);
                                    toRemove.Add(crossingRun);
                                }
                            }
                        }

                        isCross = true;
                        center = item;
                        if (!toRemove.Contains(crossCombination))
                            toRemove.Add(crossCombination);
                        break;
                    }
                }

                // Removing merged verticals from the caller's list keeps them out of the loop at
                // the end, which emits the remaining verticals.
                verticalLists.RemoveAll(combination => toRemove.Contains(combination));
                if (isCross)
                {
                    // The center is kept out of Cells, and the merged runs are appended without
                    // duplicates, so shared cells appear once.
                    var cells = horizontalList.FindAll(cell => cell != center);
                    foreach (var removeList in toRemove)
                    {
                        cells.AddRange(removeList.FindAll(cell => cell != center && !cells.Contains(cell)));
                    }

                    var combination = new Combination
                    {
                        Center = center,
                        Cells = cells
                    };
                    // When the crossing cell is not a Simple superable, the Center moves to one
                    // that is. The loop does not stop at the first match: each Simple superable
                    // swaps places with the current Center, so the last one wins. Example: Cells
                    // [a, b, c] with a and c Simple, b super, and Center X super gives Cells [X,
                    // b, a] and Center c.
                    if (!(combination.Center.Item is ISuperable superable) ||
                        superable.SuperType != SuperType.Simple)
                    {
                        for (var i = 0; i < combination.Cells.Count; i++)
                        {
                            var cell = combination.Cells[i];
                            if (!(cell.Item is ISuperable itemSuperable) ||
                                itemSuperable.SuperType != SuperType.Simple)
                                continue;
                            combination.Cells[i] = combination.Center;
                            combination.Center = cell;
                        }
                    }

                    container.Add(CombinationType.Cross, combination);

                }
                else
                {
                    // Lengths below LONG_COUNT are Simple, lengths below SUPER_LONG_COUNT are
                    // HLong, and longer runs are SuperLong; the vertical loop below uses VLong and
                    // sets the Vertical flag.
                    if (horizontalList.Count < Constants.LONG_COUNT)
                        AddItemsToContainer(horizontalList, container, CombinationType.Simple);
                    else
                        AddItemsToContainer(horizontalList, container,
                            horizontalList.Count < Constants.SUPER_LONG_COUNT ? CombinationType.HLong : CombinationType.SuperLong);
                }
            }
            foreach (var verticalList in verticalLists)
            {
                if (verticalList.Count < Constants.LONG_COUNT)
                    AddItemsToContainer(verticalList, container, CombinationType.Simple, true);
                else
                    AddItemsToContainer(verticalList, container,
                        verticalList.Count < Constants.SUPER_LONG_COUNT ? CombinationType.VLong : CombinationType.SuperLong,
                        true);
            }
            return container;
        }

        private void AddItemsToContainer(List<Cell> cells, CombinationsContainer container, CombinationType type,
            bool vertical = false)
        {
            // Center preference is the cell of the first swapped item, then the second, then the
            // middle cell at index Count/2, which is index 1 of 3 and index 2 of 4.
            var center = 
                cells.FirstOrDefault(cell => cell.Item == _firstSwapItem) ??
                cells.FirstOrDefault(cell => cell.Item == _secondSwapItem) ??
                cells[cells.Count/2];
            var superable = center.Item as ISuperable;
            // Any center that is not a Simple superable is replaced by the first Simple superable
            // in the run; if the run has none, the earlier pick stays.
            if (superable != null && superable.SuperType != SuperType.Simple 
                || superable == null)
            {
                foreach (var cell in cells)
                {
                    superable = cell.Item as ISuperable;
                    if (superable == null || superable.SuperType != SuperType.Simple)
                        continue;
                    center = cell;
                    break;
                }
            }

            var combination = new Combination
            {
                Center = center,
                Cells = cells.FindAll(item => item != center),
                Vertical = vertical
            };

            superable = combination.Center.Item as ISuperable;
            // A run whose center is still super is filed as Simple, whatever type was passed in.
            var isSuper = superable != null && superable.SuperType != SuperType.Simple;
            container.Add(isSuper ? CombinationType.Simple : type, combination);
        }
        #endregion
    }
}
