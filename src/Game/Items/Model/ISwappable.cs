/*
 * Contract deciding whether an item may swap with another ISwappable.
 */
namespace ValviNia.Game.Items.Model
{
    public interface ISwappable
    {
        bool CanSwap(ISwappable other);
    }
}
