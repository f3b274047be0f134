/*
 * Kinds of combination, from a plain match to the Swap-prefixed variants.
 */
namespace ValviNia.Game.Combinations
{
    public enum CombinationType { Simple, HLong, VLong, SuperLong, Cross, SwapSuperLong, SwapDoubleSuperLong, SwapTwoLong }
}
