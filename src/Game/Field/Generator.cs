/*
 * Builds and refills the field model and spawns item views. GenerateModel fills every cell from
 * the injected spawners and rerolls colors until no line match remains, then signals completion.
 * After each DamageDealt signal the columns are compacted, new items fill the top gaps through a
 * SpawnOperation, every fall is queued as one DropDownOperation, and NewFieldState fires so
 * FieldController can examine the result.
 */
using System.Collections.Generic;
using System.Linq;
using ValviNia.Game.Combinations;
using ValviNia.Game.Items;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.Game.Operations;
using ValviNia.Game.Signals;
using Redist.Core;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Field
{
    public class Generator
    {
        private readonly Field _model;
        private readonly Field.View _view;
        private readonly NewFieldState _newFieldState;
        private readonly FieldGenerateComplete _generateComplete;
        private readonly Operator _operator;
        private readonly Move.Factory _move;
        private readonly DiContainer _container;
        private readonly List<Spawner> _spawners;
        private readonly Combinator _combinator;

        public Generator(Field model, FieldGenerateComplete generateComplete, DamageDealt damageDealt, Operator @operator, NewFieldState newFieldState, Move.Factory move, DiContainer container, Field.View view, [Inject] List<Spawner> spawners, Combinator combinator)
        {
            _move = move;
            _container = container;
            _view = view;
            _spawners = spawners;
            _combinator = combinator;
            _model = model;
            _generateComplete = generateComplete;
            _operator = @operator;
            _newFieldState = newFieldState;
            // Because of this subscription, every DamageDealt refills the field and then fires
            // NewFieldState.
            damageDealt.Listen(OnDestroyComplete);
        }


        /// <summary>
        /// Colors are rerolled only after every cell is filled, so matches are checked on the whole
        /// board; the complete signal fires last.
        /// </summary>
        public void GenerateModel()
        {
            CreateItems();
            RandomizeColors();

            _generateComplete.Fire();
        }

        public ItemView SpawnView(Item item)
        {
            // The pool is resolved with the item's type as its binding id, so each ItemType needs
            // its own ItemView.Pool binding.
            ItemView itemView = _container.ResolveId<ItemView.Pool>(item.Type).Spawn(item);
            _view.AddItem(itemView);

            return itemView;
        }

        public void GenerateView()
        {
            IEnumerable<Cell> cells = _model.GetAllCells();
            foreach (Cell cell in cells)
            {
                SpawnView(cell.Item);
                SpawnView(cell.Bottom);
            }
        }

        public Cell FillCell(Coords coords)
        {
            return FillCell(_model[coords]);
        }

        /// <summary>
        /// Every spawner is asked in turn. A non-null result is positioned at the cell and placed
        /// by type: Plate as the bottom, Tile and Paw as the item; any other type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Cell FillCell(Cell cell)
        {
            foreach (Spawner spawner in _spawners)
            {
                Item item = spawner.Get(cell);
                if (item == null)
                    continue;
                item.SetPosition(cell.Position);

                switch (item.Type)
                {
                    case ItemType.Plate:
                        _model.PlaceBottom(item);
                        break;
                    case ItemType.Tile:
                    case ItemType.Paw:
                        _model.PlaceItem(item);
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException(nameof(cell), item.Type, null);
                }
            }

            return cell;
        }

        private void OnDestroyComplete()
        {
            FillField();
            _newFieldState.Fire();
        }

        /// <summary>
        /// Row height-1 is scanned first and new items fill rows from 0, so higher row numbers sit
        /// lower. nextFree is the lowest empty row still open, and each item found above it moves
        /// down into it.
        /// </summary>
        private void FillField()
        {
            const int width = Field.Width;
            const int height = Field.Height;
            Dictionary<Coords, Vector3> gapIndexes = new Dictionary<Coords, Vector3>();
            List<Move> moveItems = new List<Move>();

            for (int column = 0; column < width; column++)
            {
                var gapsCount = 0;
                var nextFree = -1;

                // Example, height 4, rows 3 and 1 empty: row 3 sets nextFree to 3; the item at 2
                // moves to 3 (nextFree 2); row 1 adds a gap; the item at 0 moves to 2 (nextFree
                // 1). gapsCount is 2, so rows 0 and 1 get spawn entries.
                for (int row = height - 1; row >= 0; row--)
                {
                    Cell cell = _model[column, row];

                    if (cell.Item == null)
                    {
                        gapsCount++;
                        if (nextFree == -1)
                            nextFree = row;
                        continue;
                    }

                    if (nextFree == -1)
                        continue;

                    moveItems.Add(_move.Create(cell.Item, new Coords(column, nextFree)));
                    _model[column, nextFree].Item = cell.Item;
                    cell.Item = null;
                    nextFree--;
                }

                for (int i = 0; i < gapsCount; i++)
                {
                    Coords coords = new Coords(column, i);

                    gapIndexes[coords] = new Vector3(column * Constants.CELL_SIZE, gapsCount - i * Constants.CELL_SIZE);
                }
            }

            // With no gaps no item moved either, since a move needs an empty row below it.
            if (gapIndexes.Count == 0)
                return;

            // The spawn must update the model first, because the next line reads the new items
            // from the gap cells to build their drop moves.
            _operator.GetFactory<SpawnOperation.Factory>().Create(gapIndexes)
                .UpdateModel();

            moveItems.AddRange(gapIndexes.Select(coords => _move.Create(_model[coords.Key].Item, coords.Key)));
            _operator.GetFactory<DropDownOperation.Factory>().Create(moveItems)
                .UpdateModel();
        }

        private void RandomizeColors()
        {
            IEnumerable<Cell> matchedCells;
            // Union merges cells matched in both directions. Each colorable item in a match is
            // given a random color index from 0 to 5 (the integer Random.Range excludes its max),
            // and the loop repeats until no match remains.
            while ((matchedCells = _combinator.GetLineMatches(CombinationDirection.Horizontal).SelectMany(m => m).Union(_combinator.GetLineMatches(CombinationDirection.Vertical).SelectMany(m => m))).Any())
            {
                matchedCells.ForEach(cell => cell.Item.As<IColorable>().IfNotNull(colorable => colorable.SetColor((ItemColor) Random.Range(0, 6))));
            }
        }

        private void CreateItems()
        {
            const int width = Field.Width;
            const int height = Field.Height;
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    FillCell(_model[x, y]);
                }
            }
        }
    }
}
