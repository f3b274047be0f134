/*
 * Special item kinds; Simple is 0, so it is the default value.
 */
namespace ValviNia.Game.Items.Model
{
    public enum SuperType { Simple, HLong, VLong, SuperLong, Cross }
}
