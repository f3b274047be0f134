namespace ValviNia.IAPs.Products
{
    /// <summary>
    /// The products sold for real money through the store, and what each gives once paid. Every
    /// other PurchaseId is sold for coins.
    /// </summary>
    public static class ProductsConfig
    {
        public class Product
        {
            public readonly PurchaseId Id;
            public readonly Resource.Type Gives;
            public readonly int Amount;

            public Product(PurchaseId id, Resource.Type gives, int amount)
            {
                Id = id;
                Gives = gives;
                Amount = amount;
            }
        }

        public static readonly Product[] Products =
        {
            new Product(PurchaseId.Coins400, Resource.Type.Coins, 400),
            new Product(PurchaseId.Coins1000, Resource.Type.Coins, 1000),
            new Product(PurchaseId.Coins5000, Resource.Type.Coins, 5000),
            new Product(PurchaseId.Coins10000, Resource.Type.Coins, 10000),
            new Product(PurchaseId.Paws1, Resource.Type.Paw, 10),
            new Product(PurchaseId.Paws2, Resource.Type.Paw, 30),
            new Product(PurchaseId.Paws3, Resource.Type.Paw, 100),
            // Gives no resource: it resets the game multiplier.
            new Product(PurchaseId.GameMultiplierReset, Resource.Type.None, 0)
        };
    }
}
