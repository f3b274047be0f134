/*
 * Contract for views that switch their selection state on or off.
 */
namespace ValviNia.Game.Items.View
{
    public interface ISelectable
    {
        void Select(bool active);
    }
}
