using System;
using System.Linq;
using ValviNia.Game;
using ValviNia.IAPs.Products;
using ValviNia.Signals;
using Zenject;

namespace ValviNia.IAPs
{
    /// <summary>
    /// Gives the player what a successful purchase bought: real-money products as ProductsConfig
    /// lists them, coin-priced items as listed here.
    /// </summary>
    public class PurchaseDelivery : IInitializable, IDisposable
    {
        private static readonly ProductsConfig.Product[] SoftGoods =
        {
            new ProductsConfig.Product(PurchaseId.Moves15, Resource.Type.Moves, 15),
            new ProductsConfig.Product(PurchaseId.Life5, Resource.Type.Lives, 5),
            new ProductsConfig.Product(PurchaseId.Life10, Resource.Type.Lives, 10),
            new ProductsConfig.Product(PurchaseId.Life50, Resource.Type.Lives, 50),
            new ProductsConfig.Product(PurchaseId.Pin, Resource.Type.Pin, 1),
            new ProductsConfig.Product(PurchaseId.Blender, Resource.Type.Blender, 1),
            new ProductsConfig.Product(PurchaseId.Turner, Resource.Type.Turner, 1),
            new ProductsConfig.Product(PurchaseId.Spin, Resource.Type.Spin, 1)
        };

        private readonly PurchaseEnd _purchaseEnd;

        public PurchaseDelivery(PurchaseEnd purchaseEnd)
        {
            _purchaseEnd = purchaseEnd;
        }

        /// <summary>
        /// Listens from the project's start, so the goods are given before any scene's listener
        /// (the wheel spends a bought spin at once).
        /// </summary>
        public void Initialize()
        {
            _purchaseEnd.Listen(OnPurchaseEnd);
        }

        public void Dispose()
        {
            _purchaseEnd.Unlisten(OnPurchaseEnd);
        }

        private void OnPurchaseEnd(bool success, PurchaseId id, string transactionId)
        {
            if (!success) return;

            if (id == PurchaseId.GameMultiplierReset) GameParameters.Multiplier = 0;

            var goods = ProductsConfig.Products.Concat(SoftGoods).FirstOrDefault(p => p.Id == id);
            if (goods != null && goods.Gives != Resource.Type.None) Resource.AddModel(goods.Gives, goods.Amount);
        }
    }
}
