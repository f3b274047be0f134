/*
 * Wraps a list of moves in a Mover. The model positions change at once, and the views tween down,
 * each playing OutBack after landing. The caller's callback runs before the final callback, once
 * all moves finish.
 */
using System;
using System.Collections.Generic;
using ValviNia.Extensions;
using Zenject;

namespace ValviNia.Game.Operations
{
    public class DropDownOperation : Operation
    {
        private readonly Mover _mover;
        private readonly Operator _operator;

        public DropDownOperation(List<Move> moves, Operator @operator)
        {
            // The Mover keeps this same list, not a copy made here.
            _mover = new Mover(moves);
            _operator = @operator;
        }

        public override void UpdateModel()
        {
            _operator.AddToVisualization(this);
            _mover.UpdateModel();
        }

        public override void UpdateView(Action callback = null)
        {
            _mover.UpdateView(() =>
            {
                callback.InvokeNotNull();
                FireFinalCallback();
            }, true);
        }

        public class Factory : Factory<List<Move>, DropDownOperation>
        {

        }
    }
}
