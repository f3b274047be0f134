/*
 * Holds the current score and raises OnChange on every assignment to Amount, even when the new
 * value equals the old one.
 */
using System;
using ValviNia.Model;

namespace ValviNia.Game.Counters
{
	public class ScoresCounter : IChangable
	{
		public event Action OnChange;

		private int _amount;

		public int Amount
		{
			get { return _amount; }
			set
			{
				_amount = value;
				FireChangeEvent();
			}
		}

		private void FireChangeEvent()
		{
			if (OnChange != null) OnChange();
		}
	}
}
