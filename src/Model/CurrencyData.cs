using System;
using ValviNia.Extensions;
using Mitaro.Obscuring;

namespace ValviNia.Model
{
	public class CurrencyData : Observable
	{
		private CryptedInt _coins;

		private CryptedInt _paws;

		public CryptedInt Coins
		{
			get { return _coins; }
			set
			{
				_coins = value;
				OnDataChange.InvokeNotNull();
			}
		}

		public CryptedInt Paws
		{
			get { return _paws; }
			set
			{
				_paws = value;
				OnDataChange.InvokeNotNull();
			}
		}

		/// <summary>
		/// Raises no OnDataChange: PawsWatcher sets it from its OnDataChange handler.
		/// </summary>
		public CryptedInt PawsClaimedToday { get; set; }

		public DateTime LastCheck { get; set; }

		/// <summary>
		/// Raised on every Coins or Paws assignment.
		/// </summary>
		public event Action OnDataChange;
	}
}
