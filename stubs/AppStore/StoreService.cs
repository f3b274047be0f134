// Stand-in for the app store's billing (Google Play / App Store through the store plugin), as the game's
// IIAPService. Nothing is charged here: every purchase answers unpaid (OnItemPurchaseFailed). Only a test's
// own call to Pay answers a purchase as paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using ValviNia.IAPs;

namespace AppStore
{
	public class StoreService : IIAPService
	{
		// Placeholder store prices in USD.
		static readonly Dictionary<PurchaseId, float> _prices = new Dictionary<PurchaseId, float>
		{
			{ PurchaseId.Coins400, 0.99f }, { PurchaseId.Coins1000, 1.99f }, { PurchaseId.Coins5000, 7.99f },
			{ PurchaseId.Coins10000, 14.99f }, { PurchaseId.Paws1, 0.99f }, { PurchaseId.Paws2, 2.99f },
			{ PurchaseId.Paws3, 7.99f }, { PurchaseId.GameMultiplierReset, 0.99f },
		};

		int _transactions;

		public event Action<PurchaseData> OnItemPurchaseSucceded;
		public event Action<PurchaseId> OnItemPurchaseFailed;

		public void Purchase(PurchaseId id)
		{
			if (OnItemPurchaseFailed != null)
				OnItemPurchaseFailed(id);
		}

		// For tests: the store reports id as paid.
		public void Pay(PurchaseId id)
		{
			if (OnItemPurchaseSucceded != null)
				OnItemPurchaseSucceded(new PurchaseData { Id = id, TransactionID = "transaction" + ++_transactions });
		}

		public float GetPrice(PurchaseId id)
		{
			float price;
			return _prices.TryGetValue(id, out price) ? price : 0;
		}

		public string GetCurrency(PurchaseId id)
		{
			return "USD";
		}

		public string GetPriceString(PurchaseId id)
		{
			return "$" + GetPrice(id).ToString("0.00", CultureInfo.InvariantCulture);
		}
	}
}
