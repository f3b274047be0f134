/*
 * Component contract for reading and setting an ItemColor.
 */
using ValviNia.Game.Items.Model;

namespace ValviNia.Game.Components.Interfaces
{
    public interface IColorComponent : IComponent
    {
        ItemColor Color { get; }
        void SetColor(ItemColor color);
    }
}
