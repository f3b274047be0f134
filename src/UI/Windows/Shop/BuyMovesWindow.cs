/*
 * Reports a move-store visit with the current move total when the window opens. It listens to
 * purchase results only while enabled and closes itself when the 15-move purchase ends.
 */
using ValviNia.Analytics;
using ValviNia.Game.Counters;
using ValviNia.IAPs;
using ValviNia.Rooms;
using ValviNia.Signals;
using UnityEngine;
using Zenject;

namespace ValviNia.UI.Windows.Shop
{
    public class BuyMovesWindow : Window
    {
        [Inject] private MovesCounter _counter;
        [Inject] private PurchaseEnd  _purchaseEnd;

        public override void Init(Parameters parameters = null)
        {
            Events.MoveStore(_counter.MovesTotal);
        }

        // ReSharper disable once InconsistentNaming
        protected override void OnEnable()
        {
            _purchaseEnd.Listen(OnPurchaseEnd);
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            _purchaseEnd.Unlisten(OnPurchaseEnd);
            base.OnDisable();
        }

        private void OnPurchaseEnd(bool success, PurchaseId id, string storeId)
        {
            // Results for other purchases are ignored.
            if (id != PurchaseId.Moves15)
                return;

            if (success)
                Events.GetExtraMoves(15, 200, _counter.MovesTotal);

            // The window closes on a failed purchase too; only a success is reported.
            Close(true);
        }
    }
}
