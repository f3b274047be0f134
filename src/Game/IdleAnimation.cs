/*
 * Every three seconds of frame time, picks one random field cell and asks its item's view to play
 * an idle animation if the view is an idle handler. While the operator is visualizing or still
 * holds operations, the tick only resets the timer.
 */
using Redist.Core;
using ValviNia.Game.Field;
using ValviNia.Game.Items.View;
using ValviNia.Game.Operations;
using UnityEngine;
using Zenject;

namespace ValviNia.Game
{
	public class IdleAnimation : ITickable
	{
		private const float TIME_FOR_BLINK = 3f;

		private readonly Field.Field.View _view;
		private readonly Field.Field _field;
		private readonly Operator _operator;
		private float _elapsedTime;

		public IdleAnimation(Field.Field.View view, Field.Field field, Operator @operator)
		{
			_view = view;
			_field = field;
			_operator = @operator;
		}
		
		public void Tick()
		{
			_elapsedTime += Time.deltaTime;
			if (_elapsedTime < TIME_FOR_BLINK)
				return;
			// The timer resets before the busy check, so a skipped attempt waits another full
			// three seconds.
			_elapsedTime = 0f;
			if (_operator.Visualizing || !_operator.Empty)
				return;
			var cell = _field[UnityEngine.Random.Range(0, Constants.FIELD_WIDTH), UnityEngine.Random.Range(0, Constants.FIELD_HEIGHT)];
			cell
				.Item
				.With(i => _view[i])
				.As<IIdleHandler>()
				.IfNotNull(i => i.AnimateIdle());
		}
	}
}
