namespace ValviNia.IAPs
{
    /// <summary>
    /// A purchase the store reports as paid: the item and the store's transaction id.
    /// </summary>
    public class PurchaseData
    {
        public PurchaseId Id;
        public string TransactionID;
    }
}
