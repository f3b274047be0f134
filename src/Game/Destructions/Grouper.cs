/*
 * Turns matched combinations, or a plain list of cells, into trees of DestroyNode that say what
 * gets damaged and how. Each public call first clears a shared list of claimed cells, and a cell
 * joins only the first node that reaches it, so no cell is damaged twice within one call. A cell
 * holding a super item expands recursively into its row, column, square or a random color, and
 * those cells become its children. DivideIntoGroups handles line and cross combinations before the
 * others, so those claim shared cells first.
 */
using System.Collections.Generic;
using System.Linq;
using ValviNia.Game.Combinations;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;
using Redist.Core;

namespace ValviNia.Game.Destructions
{
    public class Grouper
    {
        /// <summary>
        /// Cells already placed in a node during the current call. Every placement checks this
        /// list, and NewNode and DivideIntoGroups clear it at their start.
        /// </summary>
        private List<Cell> _alreadyDamagedCells = new List<Cell>();
        private readonly Field.Field _field;

        public Grouper(Field.Field field)
        {
            _field = field;
        }

        /// <summary>
        /// The root has no cell of its own; each given cell becomes one child subtree, and a cell
        /// already claimed by an earlier sibling's expansion adds nothing.
        /// </summary>
        public DestroyNode NewNode(IEnumerable<Cell> cells)
        {
            _alreadyDamagedCells.Clear();
            var root = new DestroyNode();
            AddCellsToNode(cells, root);
            return root;
        }

        public List<DestroyNode> DivideIntoGroups(CombinationsContainer container)
        {
            // Key 0 puts HLong, VLong, SuperLong and Cross before every other type; OrderBy is
            // stable, so types with equal keys keep their dictionary order.
            var keys = container.Combinations.Keys.ToList().OrderBy(key =>
            {
                switch (key)
                {
                    case CombinationType.HLong:
                    case CombinationType.VLong:
                    case CombinationType.SuperLong:
                    case CombinationType.Cross:
                        return 0;
                    default:
                        return 1;
                }
            });

            // The claim list is reset once per call and shared by all combinations, so a cell
            // taken by an earlier group is left out of later ones, and groups left empty are
            // dropped.
            _alreadyDamagedCells.Clear();
            return keys.SelectMany(key => container.Combinations[key]
                .Select(combination => CombinationToGroup(key, combination))
                .Where(node => !node.IsEmpty())).ToList();
        }

        private void AddCellsToNode(IEnumerable<Cell> cells, DestroyNode node)
        {
            // Each cell gets its own child node, and that node is attached only if it is not
            // empty, so a null or already claimed cell adds nothing.
            cells.ForEach(c =>
            {
                var n = new DestroyNode();
                AddCellToNode(c, n);
                if(!n.IsEmpty()) node.Nodes.Add(n);
            });
        }

        private void AddCellToNode(Cell cell, DestroyNode node, bool asSimple = false)
        {
            if (cell == null)
            {
                return;
            }

            // A claimed cell is skipped, which also stops the recursion when two super items lie
            // in each other's row or column.
            if (_alreadyDamagedCells.Contains(cell))
            {
                return;
            }

            // The cell is claimed before it expands, so its own row or column cannot lead back to
            // it. With asSimple the cell is claimed, but its super effect is not triggered.
            SetCell(cell, node);
            if (asSimple)
            {
                return;
            }

            // Only these four super types expand, and the cell itself is left out of its own
            // children. Any other value leaves the node as a single cell.
            switch (cell.Item.As<ISuperable>().With(s => s.SuperType))
            {
                case SuperType.HLong:
                    node.Type = NodeType.HorizontalFromCenter;
                    AddCellsToNode(_field.GetRow(cell, cell.Position.I).Except(new[] { cell }), node);
                    break;
                case SuperType.VLong:
                    node.Type = NodeType.VerticalFromCenter;
                    AddCellsToNode(_field.GetColumn(cell, cell.Position.J).Except(new[] { cell }), node);
                    break;
                case SuperType.Cross:
                    node.Type = NodeType.SquareFromCenter;
                    AddCellsToNode(_field.GetSquare(cell).Except(new[] { cell }), node);
                    break;
                case SuperType.SuperLong:
                    node.Type = NodeType.SuperLong;
                    // The random-color cells are not filtered here, so any of them that are
                    // already claimed are dropped by the claim check.
                    AddCellsToNode(_field.GetRandomColor(), node);
                    break;
            }
        }

        /// <summary>
        /// Chooses how the node for a combination is set up; a type not listed here throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private DestroyNode CombinationToGroup(CombinationType type, Combination combination)
        {
            switch (type)
            {
                case CombinationType.Simple:
                    // The center is expanded (false), so a super item sitting at the center fires
                    // its own effect.
                    return FillNode(new DestroyNode(), combination, false);
                case CombinationType.SwapTwoLong:
                    return FillNode(new DestroyNode(), combination, false);
                case CombinationType.HLong:
                case CombinationType.VLong:
                case CombinationType.SuperLong:
                case CombinationType.Cross:
                    // The cast maps by underlying value, so these four CombinationType members
                    // must share values with the matching SuperType members. The center is claimed
                    // but not expanded.
                    return FillNode(new DestroyNode
                    {
                        TargetSuperType = (SuperType) type,
                        Type = NodeType.MoveToCenter
                    }, combination);
                case CombinationType.SwapSuperLong:
                    return FillNode(new DestroyNode
                    {
                        Type = NodeType.SuperLong
                    }, combination);
                case CombinationType.SwapDoubleSuperLong:
                    return FillNode(new DestroyNode(), combination);
            }

            throw new System.ArgumentOutOfRangeException(nameof(type), type, null);
        }

        /// <summary>
        /// The fixed order decides which node owns a shared cell: first the center, then
        /// combination cells that take direct damage, then near-damage neighbours of the center,
        /// then those of each combination cell. A null center adds nothing, and its neighbours are
        /// not looked up.
        /// </summary>
        private DestroyNode FillNode(DestroyNode node, Combination combination, bool centerAsSimple = true)
        {
            AddCellToNode(combination.Center, node, centerAsSimple);

            AddCellsToNode(combination.Cells.Where(c => c.Item is IDirectDamageTarget), node);
            combination.Center.IfNotNull(center =>
            {
                AddCellsToNode(_field.GetNear(center).Where(c => c.Item is INearDamageTarget), node);
            });
            combination.Cells.ForEach(cell =>
            {
                AddCellsToNode(_field.GetNear(cell).Where(c => c.Item is INearDamageTarget), node);
            });


            return node;
        }
  
        private void SetCell(Cell cell, DestroyNode node)
        {
            node.Cell = cell;
            _alreadyDamagedCells.Add(cell);
        }
    }
}
