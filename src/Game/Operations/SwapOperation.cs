/*
 * Swaps two items in the field model and animates them trading places. A non-final swap fires
 * SwapComplete with the combinations it produced. If there are none, it builds a final swap of the
 * same two items and updates its model, which enqueues it after this one, so the view shows the
 * swap and then the swap back. A final swap fires nothing and never creates another.
 */
using System;
using System.Collections.Generic;
using Redist.Core;
using ValviNia.Game.Combinations;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Signals;

namespace ValviNia.Game.Operations
{
	public class SwapOperation : Operation
	{
		private readonly Combinator _combinator;
		private readonly Field.Field _model;
		private Coords _firstPosition;
		private Coords _secondPosition;
		private readonly Operator _operator;
		private readonly SwapComplete _swapComplete;
		private readonly Item _firstItem;
		private readonly Item _secondItem;
		private readonly bool _final;
		private readonly Mover _mover;

		private SwapOperation(ISwappable firstItem, ISwappable secondItem, bool final, Field.Field model,
			Combinator combinator, Operator @operator, SwapComplete swapComplete, Move.Factory move)
		{
			_firstItem = firstItem.As<Item>();
			_secondItem = secondItem.As<Item>();
			_model = model;
			_combinator = combinator;
			_operator = @operator;
			_swapComplete = swapComplete;
			// Positions are captured when the swap is built. The reverse swap is created after
			// this one's model update, so it reads the exchanged positions and sends each item
			// back.
			_firstPosition = _firstItem.Position;
			_secondPosition = _secondItem.Position;
			_final = final;
			_mover = new Mover(new List<Move>{ move.Create(_firstItem, _secondPosition), move.Create(_secondItem, _firstPosition) });
		}

		public override void UpdateModel()
		{
			_operator.AddToVisualization(this);
			_model.Switch(_firstPosition, _secondPosition);
			_mover.UpdateModel();
			var combinations = _combinator.FindCombinationsAfterSwap(_firstItem, _secondItem);
			if (!_final)
				_swapComplete.Fire(combinations);
			if(!_final && combinations.IsEmpty())
				_operator.GetFactory<Factory>().Create(_firstItem, _secondItem, true).UpdateModel();
		}

		public override void UpdateView(Action callback = null)
		{
			_mover.UpdateView(() =>
			{
				callback?.Invoke();
				FireFinalCallback();
			});
		}

		public class Factory : Zenject.Factory<Item, Item, bool, SwapOperation> {}
	}
}
