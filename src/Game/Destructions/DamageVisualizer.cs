/*
 * Plays the visual side of a destruction tree built from DestroyNode objects.
 * SelectPatternAndDamage picks a damage pattern type from the node's Type and runs it with the
 * node and callback. VisualizeNodeDamage shows a single node by exploding its item view and bottom
 * layer, or by refreshing an item being upgraded. It reads CachedCell, which DestroyNode fills in
 * Damage, so a node must be damaged before it is visualized; otherwise the call just completes.
 * Each early exit invokes the callback at once.
 */
using System;
using System.Linq;
using ValviNia.Extensions;
using ValviNia.Game.Destructions.Patterns;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using Redist.Core;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Destructions
{
	public class DamageVisualizer
	{
		private readonly IInstantiator _instantiator;
		private readonly Field.Field.View _view;

		public DamageVisualizer(IInstantiator instantiator, Field.Field.View view)
		{
			_instantiator = instantiator;
			_view = view;
		}

		public void VisualizeNodeDamage(DestroyNode node, Action callback = null)
		{
			if (node.IsEmpty())
			{
				callback.InvokeNotNull();
				return;
			}
			if (node.CachedCell == null)
			{
				callback.InvokeNotNull();
				return;
			}

			// Items that do not take near damage also explode whatever view sits in the cell's
			// Bottom layer, with breakAnimationOn set to 1.
			if (!(node.CachedCell.Item is INearDamageTarget))
			{
				ExplodeBottom(node);
			}

			// _view maps a model item to its view. With no view there is nothing to animate, so
			// the callback runs immediately.
			ItemView view = _view[node.CachedCell.Item];
			if (view == null)
			{
				callback.InvokeNotNull();
				return;
			}

			// Simple targets are exploded and hand the callback to the explosion's completion
			// action. Items being upgraded keep their view and complete at once.
			if (node.TargetSuperType == SuperType.Simple)
				ExplodeItem(view, callback);
			else
			{
				ChangeSuperType(view);
				callback.InvokeNotNull();
			}
		}

		public void SelectPatternAndDamage(DestroyNode node, Action callback = null)
		{
			// An empty node has nothing to show, so it completes here.
			if (node.IsEmpty())
			{
				callback.InvokeNotNull();
				return;
			}
			GetPattern(node).Run(node, callback);
		}

		private void ChangeSuperType(ItemView item)
		{
			// Passes the view's own current super type back into SetSuperType.
			item.As<ISuperable>().IfNotNull(s =>
			{
				s.SetSuperType(s.SuperType);
			});
		}

		private void ExplodeItem(ItemView item, Action callback)
		{
			item.Explode(view => callback.InvokeNotNull(), breakAnimationOn: 0.3f);
		}

		private void ExplodeBottom(DestroyNode node)
		{
			node.CachedCell.Bottom.With(b => _view[b])
				.IfNotNull(v => v.Explode(breakAnimationOn:1f));
		}

		private IDamagePattern GetPattern(DestroyNode node)
		{
			switch (node.Type)
			{
				case NodeType.Simple:
					return _instantiator.Instantiate<SimplePattern>();
				case NodeType.Sequential:
					return _instantiator.Instantiate<SequentialPattern>();
				case NodeType.MoveToCenter:
					// If any child node's cached item resolves to a super type other than Simple,
					// the simple pattern is used instead of pulling items to the centre.
					if (node.Nodes.Any(n => n.CachedCell
							.With(c => c.Item.As<ISuperable>())
							.With(s => s.SuperType) != SuperType.Simple))
						return _instantiator.Instantiate<SimplePattern>();
					return _instantiator.Instantiate<MoveToCenterPattern>();
				case NodeType.HorizontalFromCenter:
					return _instantiator.Instantiate<HorizontalFromCenterPattern>();
				case NodeType.VerticalFromCenter:
					return _instantiator.Instantiate<VerticalFromCenterPattern>();
				case NodeType.SquareFromCenter:
					return _instantiator.Instantiate<SquareFromCenterPattern>();
				case NodeType.VerticalRoll:
					return _instantiator.Instantiate<VerticalRollPattern>();
				case NodeType.SuperLong:
					return _instantiator.Instantiate<SuperLongPattern>();
				// Any NodeType without a pattern here throws.
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
