/*
 * Declares an empty interface with no members, so implementing it adds nothing to a class.
 */
namespace ValviNia.Game.Items.Model
{
    public interface IMovable
    {
    }
}
