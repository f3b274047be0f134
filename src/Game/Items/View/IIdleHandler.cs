/*
 * Contract for views that play an idle animation on request.
 */
namespace ValviNia.Game.Items.View
{
    public interface IIdleHandler
    {
        void AnimateIdle();
    }
}
