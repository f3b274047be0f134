/*
 * Reacts to each need-coins signal by queuing a "not enough coins" popup and opening the shop on
 * its coins page with the requested purchase id. Zenject calls Initialize to start listening and
 * Dispose to stop.
 */
using System;
using ValviNia.IAPs;
using ValviNia.Languages;
using ValviNia.Signals;
using ValviNia.UI.Windows.Shop;
using Zenject;

namespace ValviNia.UI.Windows
{
    public class NeedCoinsWatcherPopupOpener : IInitializable, IDisposable
    {
        readonly Popup _popup;
        readonly NeedCoins _needCoins;

        public NeedCoinsWatcherPopupOpener(NeedCoins needCoins, Popup popup)
        {
            _needCoins = needCoins;
            _popup = popup;
        }

        public void Initialize()
        {
            _needCoins.Listen(OnNeedCoins);
        }

        private void OnNeedCoins(PurchaseId id)
        {
            // Show only bakes the message and queues the popup, so the shop opens without waiting
            // for the popup to finish.
            _popup.SetText(Localization.GetText(LocalizationItem.MessageNotEnoughCoins))
                  .Show();

            WindowsManager.Open<ShopWindow>(new ShopWindow.Parameters(ShopPageName.Coins, id));
        }

        public void Dispose()
        {
            _needCoins.Unlisten(OnNeedCoins);
        }
    }
}
