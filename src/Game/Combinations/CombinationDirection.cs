/*
 * The two axes along which a combination can run.
 */
namespace ValviNia.Game.Combinations
{
    public enum CombinationDirection { Horizontal, Vertical }
}
