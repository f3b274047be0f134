/*
 * Shuffles every field item in the model, records a move from each item to its new position and
 * applies those moves to the model, then fires NewFieldState. It enqueues itself first, so Mover
 * plays the visual shuffle once the Operator reaches it. The caller's callback runs before
 * FireFinalCallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Game.Signals;

namespace ValviNia.Game.Operations
{
	public class ShuffleOperation : Operation
	{
		private readonly NewFieldState _newFieldState;
		private readonly Shuffler _shuffler;
		private readonly Operator _operator;
		private readonly Move.Factory _move;
		private List<Move> _moves;

		public ShuffleOperation(Shuffler shuffler, Operator @operator, NewFieldState newFieldState, Move.Factory move)
		{
			_shuffler = shuffler;
			_operator = @operator;
			_newFieldState = newFieldState;
			_move = move;
		}

		public override void UpdateModel()
		{
			_operator.AddToVisualization(this);

			_moves = _shuffler.Shuffle().Select(item => _move.Create(item, item.Position)).ToList();
			foreach (var move in _moves)
			{
				move.UpdateModel();
			}

			_newFieldState.Fire();
		}

		public override void UpdateView(Action callback = null)
		{
			new Mover(_moves).UpdateView(() =>
			{
				callback?.Invoke();
				FireFinalCallback();
			});
		}

		public class Factory : Zenject.Factory<ShuffleOperation> {}
	}
}
