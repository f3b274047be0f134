/*
 * Shop contract for buying by PurchaseId and reading price information.
 */
namespace ValviNia.IAPs
{
    public interface IShop
    {
        void Buy(PurchaseId id);
        float GetPrice(PurchaseId id);
        string GetCurrency(PurchaseId id);
        string GetPriceString(PurchaseId id);
    }
}
