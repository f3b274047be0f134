/*
 * Counts paw increases per day in the player's currency data, and resets the count on the first
 * run of a new day.
 */
using System;
using static ValviNia.Model.Root;
using Zenject;

namespace ValviNia.MetaCat
{
	public class PawsWatcher : IInitializable, IDisposable
	{
		private int _prev;

		public void Initialize()
		{
			_prev = (int) Player.Currency.Paws;
			
			if (Player.Currency.LastCheck.Date < DateTime.Today)
				Player.Currency.PawsClaimedToday = 0;
			
			Player.Currency.LastCheck = DateTime.Now;

			Player.Currency.OnDataChange += OnCurrencyChanged;
		}

		public void Dispose()
		{
			Player.Currency.OnDataChange -= OnCurrencyChanged;
		}

		private void OnCurrencyChanged()
		{
			// Adds one for each change event that raised paws, whatever the amount, so a rise from
			// 10 to 15 counts once; a drop only updates the stored value.
			if (_prev < (int) Player.Currency.Paws)
				Player.Currency.PawsClaimedToday = (int) Player.Currency.PawsClaimedToday + 1;

			_prev = (int) Player.Currency.Paws;
		}
	}
}
