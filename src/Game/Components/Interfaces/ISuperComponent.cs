/*
 * Component that holds a SuperType, can change it, and can redraw its graphics.
 */
using ValviNia.Game.Items.Model;

namespace ValviNia.Game.Components.Interfaces
{
    public interface ISuperComponent : IComponent
    {
        SuperType SuperType { get; }
        void RefreshGraphics();
        void SetSuperType(SuperType type);
    }
}
