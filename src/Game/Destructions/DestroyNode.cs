/*
 * Forms a tree of cells to destroy or upgrade, applying damage from this node down through Nodes
 * depth-first. Before damaging a cell it stores a new Cell built from it in CachedCell, which
 * later visual steps read. The getter methods fall back to the first child when this node has no
 * cell of its own.
 */
using System.Collections.Generic;
using ValviNia.Game.Items.Model;
using Redist.Core;
using UnityEngine;

namespace ValviNia.Game.Destructions
{
	public class DestroyNode
	{
		public List<DestroyNode> Nodes = new List<DestroyNode>();
		public SuperType TargetSuperType;
		public NodeType Type;

		public Cell CachedCell;
		public Cell Cell;

		public void Damage()
		{
			// A non-Simple target turns the item into that super type and damages the cell with
			// true. Otherwise the cell is damaged normally, or as near damage for
			// INearDamageTarget items.
			if (TargetSuperType != SuperType.Simple)
			{
				ChangeSuperType();
			}
			else
			{
				Cell.IfNotNull(c => 
				{
					CachedCell = new Cell(c);
					if (c.Item is INearDamageTarget)
						c.DamageAsNear();
					else c.Damage();
				});
			}
			// Children are damaged after their parent, so the parent's CachedCell is set first.
			Nodes.ForEach(n => n.Damage());
		}

		public Cell GetCachedCell()
		{
			return CachedCell ?? (Nodes.Count > 0 ? Nodes[0].GetCachedCell() : null);
		}

		public Cell GetCell()
		{
			// A node with no Cell and no children throws here because Nodes[0] is out of range,
			// whereas GetCachedCell returns null in that case.
			return Cell ?? Nodes[0].GetCell();
		}

		public bool IsEmpty()
		{
			return Cell == null && Nodes.Count == 0;
		}

		public override string ToString()
		{
			// Example output: the cell's text, then " into " and the target type when it is not
			// Simple, then " with 2 nodes".
			string message = (CachedCell ?? Cell) == null ? string.Empty : (CachedCell ?? Cell).ToString();
			if (TargetSuperType != SuperType.Simple)
				message += " into " + TargetSuperType;
			message += " with " + Nodes.Count + " nodes";
			return message;
		}

		private void ChangeSuperType()
		{
			if (Cell == null) return;
			CachedCell = new Cell(Cell);
			Cell.Item.As<ISuperable>().IfNotNull(s =>
				{
					s.SetSuperType(TargetSuperType);
				});
			Cell.Damage(true);

		}
	}
}
