/*
 * Purchase service: starts a purchase by PurchaseId, reports the outcome through success or
 * failure events, and gives price, currency and price text.
 */
using System;

namespace ValviNia.IAPs
{
    public interface IIAPService
    {
        event Action<PurchaseData> OnItemPurchaseSucceded;
        event Action<PurchaseId> OnItemPurchaseFailed;
        void Purchase(PurchaseId id);
        float GetPrice(PurchaseId id);
        string GetCurrency(PurchaseId id);
        string GetPriceString(PurchaseId id);
    }
}
