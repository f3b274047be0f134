/*
 * Contract deciding whether an item can match another IMatchable.
 */
namespace ValviNia.Game.Items.Model
{
    public interface IMatchable
    {
        bool CanMatch(IMatchable other);
    }
}
