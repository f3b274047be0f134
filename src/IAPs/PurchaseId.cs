/*
 * Purchasable item IDs with explicit values; 10 is skipped, so Coins10000 is 11.
 */
namespace ValviNia.IAPs
{
    public enum PurchaseId { None = 0, Life5 = 1, Life10 = 2, Life50 = 3, Pin = 4, Blender = 5, Turner = 6, Coins400 = 7, Coins1000 = 8, Coins5000 = 9, Coins10000 = 11, Moves15 = 12, Spin = 13, GameMultiplierReset = 14, Paws1 = 15, Paws2 = 16, Paws3 = 17 }
}
