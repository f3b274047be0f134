/*
 * Contract for items with an ItemColor that can be read and set.
 */
using ValviNia.Model;

namespace ValviNia.Game.Items.Model
{
    public interface IColorable
    {
        ItemColor Color { get; }
        void SetColor(ItemColor color);
    }
}
