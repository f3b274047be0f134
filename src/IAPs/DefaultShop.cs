/*
 * Routes purchases either to the store service for real money or to the in-game coin balance.
 * Products listed in ProductsConfig are paid with real currency; any other id is paid in coins at
 * the fixed price from GetSoftPrice. A coin purchase finishes at once with a PurchaseEnd signal,
 * or with a NeedCoins signal when coins fall short. A real purchase fires PurchaseStart and
 * finishes later when the service raises its success or failure event, which Initialize subscribes
 * to and Dispose unsubscribes from.
 */
using System;
using System.Globalization;
using System.Linq;
using ValviNia.IAPs.Products;
using ValviNia.Model;
using ValviNia.Signals;
using Redist.Core;
using Zenject;

namespace ValviNia.IAPs
{
    public class DefaultShop : IShop, IInitializable, IDisposable
    {
        private readonly PurchaseStart _purchaseStart;
        private readonly PurchaseEnd _purchaseEnd;
        private readonly IIAPService _service;
        private readonly NeedCoins _needCoins;

        /// <summary>
        /// Built once from ProductsConfig when the shop is created; membership in this list alone
        /// decides between real and coin payment.
        /// </summary>
        private System.Collections.Generic.List<PurchaseId> _realCurrencyPurchases = ProductsConfig.Products.Select(p => p.Id).ToList();

        public DefaultShop(IIAPService service, PurchaseStart purchaseStart, PurchaseEnd purchaseEnd, NeedCoins needCoins)
        {
            _service = service;
            _purchaseStart = purchaseStart;
            _purchaseEnd = purchaseEnd;
            _needCoins = needCoins;
        }

        public void Buy(PurchaseId id)
        {
            if (IsBoughtForReal(id))
            {
                PayReal(id);
            }
            else
            {
                PaySoft(id);
            }
        }

        public void Initialize()
        {
            _service.OnItemPurchaseFailed += OnItemPurchaseFailed;
            _service.OnItemPurchaseSucceded += OnItemPurchaseSucceded;
        }

        public void Dispose()
        {
            _service.OnItemPurchaseFailed -= OnItemPurchaseFailed;
            _service.OnItemPurchaseSucceded -= OnItemPurchaseSucceded;
        }

        public float GetPrice(PurchaseId purchaseId)
        {
            return IsBoughtForReal(purchaseId) ? GetRealPrice(purchaseId) : GetSoftPrice(purchaseId);
        }

        public string GetCurrency(PurchaseId id)
        {
            return _service.GetCurrency(id);
        }

        public string GetPriceString(PurchaseId id)
        {
            // Coin prices are formatted with the invariant culture, e.g. Pin gives "500", while
            // real prices use the service's own string.
            return IsBoughtForReal(id) ? _service.GetPriceString(id) : GetSoftPrice(id).ToString(CultureInfo.InvariantCulture);
        }

        private static float GetSoftPrice(PurchaseId id)
        {
            switch (id)
            {
                case PurchaseId.Moves15: return 200;
                case PurchaseId.Life5: return 500;
                case PurchaseId.Life10: return 1000;
                case PurchaseId.Life50: return 5000;
                case PurchaseId.Pin: return 500;
                case PurchaseId.Blender: return 500;
                case PurchaseId.Turner: return 500;
                case PurchaseId.Spin: return 100;
                // Ids not listed, including real-currency ones, fall through to a price of 0.
                default: return 0;
            }
        }

        private bool IsBoughtForReal(PurchaseId id)
        {
            return _realCurrencyPurchases.Contains(id);
        }

        private void PaySoft(PurchaseId id)
        {
            // A booster can be bought with coins only once it is unlocked; a locked one ends the
            // purchase as failed without touching coins.
            switch (id)
            {
                case PurchaseId.Pin:
                    if (Root.Player.Boosters.Pin.Locked)
                    {
                        _purchaseEnd.Fire(false, id, string.Empty);
                        return;
                    }

                    break;
                case PurchaseId.Blender:
                    if (Root.Player.Boosters.Blender.Locked)
                    {
                        _purchaseEnd.Fire(false, id, string.Empty);
                        return;
                    }

                    break;
                case PurchaseId.Turner:
                    if (Root.Player.Boosters.Turner.Locked)
                    {
                        _purchaseEnd.Fire(false, id, string.Empty);
                        return;
                    }

                    break;
            }

            // Too few coins fires NeedCoins, and no PurchaseEnd fires on this path.
            if (Resource.Get(Resource.Type.Coins) < GetPrice(id))
            {
                _needCoins.Fire(id);
                return;
            }

            Root.Player.Purchases.SoftBuyCount ++;
            // GetPrice yields the coin price here because only coin ids reach PaySoft; e.g. Life5
            // takes 500 coins and raises SoftBuyCount by one.
            Resource.AddModel(Resource.Type.Coins, -GetPrice(id).ToInt());
            _purchaseEnd.Fire(true, id, string.Empty);
        }

        private float GetRealPrice(PurchaseId id)
        {
            return _service.GetPrice(id);
        }

        private void PayReal(PurchaseId id)
        {
            // The result arrives later through OnItemPurchaseSucceded or OnItemPurchaseFailed, and
            // each of these fires PurchaseEnd.
            _purchaseStart.Fire(id);

            _service.Purchase(id);
        }

        private void OnItemPurchaseSucceded(PurchaseData purchaseData)
        {
            Root.Player.Purchases.TransactionsCount++;

            // Buying Coins400 also marks the start pack as bought on the player.
            if (purchaseData.Id == PurchaseId.Coins400)
            {
                Root.Player.Purchases.StartPackBought = true;
            }
            
            _purchaseEnd.Fire(true, purchaseData.Id, purchaseData.TransactionID);
        }

        private void OnItemPurchaseFailed(PurchaseId purchaseId)
        {
            UnityEngine.Debug.Log("Failed " + purchaseId);
            
            _purchaseEnd.Fire(false, purchaseId, string.Empty);
        }
    }
}
