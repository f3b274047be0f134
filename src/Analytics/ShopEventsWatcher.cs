/*
 * Turns shop purchase signals into analytics events. Initialize subscribes to the start and end
 * signals, and Dispose unsubscribes. When a purchase starts, the purchase id and the shop window's
 * current reason are stored as a pair in Root.Player.Purchases.ReasonsForAnalytics, and coin packs
 * are reported as a click. When it ends, failure or per-product success is reported, using that
 * stored reason for the label and price needed. The pair is then removed. The move and time
 * counters are optional, and a report falls back to 0 moves when both are absent.
 */
using System.Linq;
using ValviNia.Counters;
using ValviNia.Game.Counters;
using ValviNia.IAPs;
using ValviNia.Model;
using ValviNia.Signals;
using ValviNia.UI.Windows.Shop;
using Redist.Core;
using Zenject;

namespace ValviNia.Analytics
{
    /// <summary>
    /// Слежка за покупками с докрутками
    /// </summary>
    public class ShopEventsWatcher: IInitializable, System.IDisposable
    {
        readonly PurchaseStart _purchaseStart;
        readonly PurchaseEnd _purchaseEnd;
        readonly LivesCooldownCounter _cooldown;
        readonly IShop _shop;
        MovesCounter _movesCounter;
        TimeCounter _timeCounter;

        public ShopEventsWatcher(PurchaseStart purchaseStart, PurchaseEnd purchaseEnd, IShop shop, LivesCooldownCounter cooldown)
        {
            _purchaseStart = purchaseStart;
            _purchaseEnd = purchaseEnd;
            _shop = shop;
            _cooldown = cooldown;
        }

        public void Initialize()
        {
            _purchaseStart.Listen(OnPurchaseStart);
            _purchaseEnd.Listen(OnPurchaseEnd);
        }

        public void Dispose()
        {
            _purchaseStart.Unlisten(OnPurchaseStart);
            _purchaseEnd.Unlisten(OnPurchaseEnd);
        }

        /// <summary>
        /// The optional counters are injected here rather than in the constructor, so the watcher
        /// still resolves when neither counter is bound.
        /// </summary>
        [Inject]
        void Construct([InjectOptional] MovesCounter movesCounter, [InjectOptional] TimeCounter timeCounter)
        {
            _timeCounter = timeCounter;
            _movesCounter = movesCounter;
        }

        void ReportTransactionFail(PurchaseId id)
        {
            var moves = 0;
            if (_movesCounter != null)
            {
                moves = _movesCounter.MovesTotal;
            }

            // When a time counter exists, its total time replaces the move count in the moves
            // field; the other reports follow the same order.
            if (_timeCounter != null)
            {
                moves = _timeCounter.TotalTime;
            }

            string reason;
            int priceNeeded;
            AdjustLabelAndPrice(id, out priceNeeded, out reason);
            // The price is multiplied by 100 before conversion, so a shop price of 2 is sent as
            // 200.
            Events.CanceledTransaction(reason,
                (_shop.GetPrice(id)*100).ToInt(),
                moves,
                priceNeeded,
                id.ToString());
        }

        void ReportTransactionSuccess(PurchaseId id, string storeId)
        {
            var moves = 0;
            if (_movesCounter != null)
            {
                moves = _movesCounter.MovesTotal;
            }

            if (_timeCounter != null)
            {
                moves = _timeCounter.TotalTime;
            }

            // Coins granted per pack; any other id leaves 0.
            int amount = 0;
            switch (id)
            {
                case PurchaseId.Coins400:
                    amount = 400;
                    break;
                case PurchaseId.Coins1000:
                    amount = 1000;
                    break;
                case PurchaseId.Coins5000:
                    amount = 5000;
                    break;
                case PurchaseId.Coins10000:
                    amount = 10000;
                    break;
            }
            string reason;
            int priceNeeded;
            // Clears the stored pair for this id, so the later RemoveAll in OnPurchaseEnd finds
            // nothing left.
            AdjustLabelAndPrice(id, out priceNeeded, out reason);

            Events.SuccessfulTransaction(reason,
                (_shop.GetPrice(id) * 100).ToInt(),
                amount,
                moves,
                priceNeeded,
                id.ToString(),
                storeId
                );
        }

        void ReportLives(PurchaseId id)
        {
            int amount = 0;
            switch (id)
            {
                case PurchaseId.Life5:
                    amount = 5;
                    break;
                case PurchaseId.Life10:
                    amount = 10;
                    break;
                case PurchaseId.Life50:
                    amount = 50;
                    break;
            }

            // Unlike the coin-pack reports, this price is not multiplied by 100.
            Events.RestoreAttempts(amount, _shop.GetPrice(id).ToInt(), _cooldown.Amount.ToInt());
        }

        void ReportBooster(PurchaseId purchaseId)
        {
            var moves = 0;
            if (_movesCounter != null)
            {
                moves = _movesCounter.MovesTotal;
            }

            if (_timeCounter != null)
            {
                moves = _timeCounter.TotalTime;
            }

            // Parses the purchase id's name as a BoosterType, which needs a booster value with the
            // same name. Enum.Parse throws on a name it cannot find.
            Events.GetItem((Game.Boosters.BoosterType)System.Enum.Parse(typeof(Game.Boosters.BoosterType), purchaseId.ToString()), 
                moves,
                _shop.GetPrice(purchaseId).ToInt());
        }

        void ReportTransaction(PurchaseId id)
        {
            var moves = 0;
            if (_movesCounter != null)
            {
                moves = _movesCounter.MovesTotal;
            }

            if (_timeCounter != null)
            {
                moves = _timeCounter.TotalTime;
            }
            string reason;
            int priceNeeded;
            // Passes false so the stored pair survives the click and is still there for the report
            // at purchase end.
            AdjustLabelAndPrice(id, out priceNeeded, out reason, false);
            Events.ClickBuy(reason, (_shop.GetPrice(id)*100).ToInt(), moves, priceNeeded, id.ToString());
        }

        /// <summary>
        /// Derives the label and the price of the item that sent the player to the shop. With no
        /// stored pair for the id, the result is "get coins" and 0. For example, buying Coins1000
        /// after running short for Life5 stores (Coins1000, Life5), which gives "get coins for
        /// attempts" and Life5's shop price. Only the first pair for an id is read, and a None
        /// reason gives a price of 0.
        /// </summary>
        void AdjustLabelAndPrice(PurchaseId id, out int priceNeeded, out string label, bool clearReasons = true)
        {
            priceNeeded = 0;
            label = "get coins";
            if (Root.Player.Purchases.ReasonsForAnalytics.All(x => x.Key != id))
            {
                return;
            }

            var pack = Root.Player.Purchases.ReasonsForAnalytics.FirstOrDefault(x => x.Key == id).Value;

            if (clearReasons)
            {
                Root.Player.Purchases.ReasonsForAnalytics.RemoveAll(x => x.Key == id);
            }

            switch (pack)
            {
                case PurchaseId.Life5:
                case PurchaseId.Life10:
                case PurchaseId.Life50:
                    label = "get coins for attempts";
                    break;
                case PurchaseId.Pin:
                case PurchaseId.Blender:
                case PurchaseId.Turner:
                    label = "get coins for item";
                    break;
                case PurchaseId.Moves15:
                    label = "get coins for moves";
                    break;
                case PurchaseId.Spin:
                    label = "get coins for wheel of fortune";
                    break;
            }
            priceNeeded = pack == PurchaseId.None ? 0 : _shop.GetPrice(pack).ToInt();
        }

        void OnPurchaseEnd(bool success, PurchaseId purchaseId, string id)
        {
            if (!success)
            {
                ReportTransactionFail(purchaseId);
                return;
            }

            switch (purchaseId)
            {
                case PurchaseId.Life5:
                case PurchaseId.Life10:
                case PurchaseId.Life50:
                    ReportLives(purchaseId);
                    break;
                case PurchaseId.Pin:
                case PurchaseId.Blender:
                case PurchaseId.Turner:
                    ReportBooster(purchaseId);
                    break;
                case PurchaseId.Coins400:
                case PurchaseId.Coins1000:
                case PurchaseId.Coins5000:
                case PurchaseId.Coins10000:
                    ReportTransactionSuccess(purchaseId, id);
                    break;
                case PurchaseId.Spin:
                    Events.WheelSpinPay(_shop.GetPrice(PurchaseId.Spin).ToInt());
                    break;
                case PurchaseId.GameMultiplierReset:
                    Events.ZeroReplaysTransaction(_shop.GetPrice(PurchaseId.GameMultiplierReset).ToInt(), purchaseId.ToString(), id);
                    break;
            }

            // Drops any pair still stored for this id, including those for products whose report
            // does not read it and for ids with no case above.
            Root.Player.Purchases.ReasonsForAnalytics.RemoveAll(x => x.Key == purchaseId);
        }

        void OnPurchaseStart(PurchaseId id)
        {
            // Records the shop window's reason against this purchase and resets it to None, so a
            // later purchase does not inherit it. The entry is removed when the purchase ends.
            Root.Player.Purchases.ReasonsForAnalytics.Add(new System.Collections.Generic.KeyValuePair<PurchaseId, PurchaseId>(id, UI.Windows.Shop.ShopWindow.Reason));
            UI.Windows.Shop.ShopWindow.Reason = PurchaseId.None;
            // Only coin packs produce an event at purchase start; other products are reported when
            // they end.
            switch (id)
            {
                case PurchaseId.Coins400:
                case PurchaseId.Coins1000:
                case PurchaseId.Coins5000:
                case PurchaseId.Coins10000:
                    ReportTransaction(id);
                    break;
            }
        }
    }
}
