/*
 * Exposes the coin count and raises OnChange whenever the player's currency data changes. Amount
 * is read from Resource on each access, and the subscription lasts from Initialize until Dispose.
 */
using System;
using Zenject;

namespace ValviNia.Counters {
	using Model;
	using Redist.Core;

	public class CoinsCounter : IChangable, IInitializable, IDisposable {
		public int Amount => Resource.Get(Resource.Type.Coins).ToInt();
		public event Action OnChange;

		public void Initialize () {
			Root.Player.Currency.OnDataChange += OnDataChange;
		}
		
		public void Dispose () {
			Root.Player.Currency.OnDataChange -= OnDataChange;
		}
		
		private void OnDataChange () {
			FireChangeEvent();
		}
		
		private void FireChangeEvent () {
			OnChange?.Invoke();
		}
	}
}
