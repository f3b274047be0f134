/*
 * Names the three booster kinds reported through IBooster.Type.
 */
namespace ValviNia.Game.Boosters
{
    public enum BoosterType { Turner, Pin, Blender }
}
