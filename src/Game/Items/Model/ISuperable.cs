/*
 * Contract for items carrying a SuperType that can be changed.
 */
using ValviNia.Model;

namespace ValviNia.Game.Items.Model
{
    public interface ISuperable
    {
        SuperType SuperType { get; }
        void SetSuperType(SuperType type);
    }
}
