/*
 * Window with no setup that listens for purchase results while it is enabled and closes itself, as
 * accepted, after a successful purchase; failed purchases leave it open.
 */
using ValviNia.IAPs;
using ValviNia.Signals;
using Zenject;

namespace ValviNia.UI.Windows.Shop
{
    public class ZeroReplaysWindow : Window
    {
        [Inject] PurchaseEnd _purchaseEnd;
        
        public override void Init(Parameters parameters = null)
        {
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();
            _purchaseEnd.Listen(OnPurchaseEnd);
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();
            _purchaseEnd.Unlisten(OnPurchaseEnd);
        }
        
        private void OnPurchaseEnd(bool success, PurchaseId purchaseId, string id)
        {
            if (!success) return;
            
            // This runs the base close animation and then passes accept true to any OnClose
            // callbacks.
            Close(true);
        }
    }
}
