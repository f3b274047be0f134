/*
 * Plays a looping nudge between the first two cells of a suggested move after a delay. It moves
 * the inner content of their views toward each other and back. Start stops any previous hint
 * first. Stop rewinds the sequence before killing it, so both items return to their resting
 * positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;
using DG.Tweening;

namespace ValviNia.Game
{
	public class Hint : IDisposable
	{
		private readonly Field.Field.View _view;
		private readonly Field.Field _field;
		private Sequence _sequense;

		public Hint(Field.Field field, Field.Field.View view)
		{
			_field = field;
			_view = view;
		}
		
		public void Start(List<Coords> items, float delay)
		{
			Stop();
			if (items.Count <= 0)
				return;
			// Every listed cell must hold an item that has a view, or no hint plays.
			if (items.Any(x => _field[x].Item == null || _view[_field[x].Item] == null))
				return;
			var item1 = _field[items[0]].Item;
			var item2 = _field[items[1]].Item;
			if (item1 == null || item2 == null)
				return;
			var transform1 = _view[item1].InnerContent;
			var transform2 = _view[item2].InnerContent;
			// Each item moves a fifteenth of the gap toward the other: items 150 units apart each
			// move 10. With int.MaxValue yoyo loops, the nudge effectively repeats until Stop.
			var direction = (transform1.position - transform2.position) / 15f;
			_sequense = DOTween.Sequence()
				.AppendInterval(delay)
				.Append(transform1.DOMove(transform1.position - direction, .25f).SetLoops(int.MaxValue, LoopType.Yoyo).SetEase(Ease.InOutCubic))
				.Join(transform2.DOMove(transform2.position + direction, .25f).SetLoops(int.MaxValue, LoopType.Yoyo).SetEase(Ease.InOutCubic));
		}

		public void Stop()
		{
			if (_sequense == null)
				return;
			_sequense.Goto(0);
			_sequense.Kill();
			_sequense = null;
		}
		
		public void Dispose()
		{
			Stop();
		}
	}
}
