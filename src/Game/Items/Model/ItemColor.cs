/*
 * Item colors; None is -1, so real colors start at 0 with Red.
 */
namespace ValviNia.Game.Items.Model
{
    public enum ItemColor { None = -1, Red, Blue, Green, Orange, Yellow, Purple }
}
