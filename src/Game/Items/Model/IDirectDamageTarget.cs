/*
 * Contract for targets damaged through a parameterless Damage call.
 */
namespace ValviNia.Game.Items.Model
{
    public interface IDirectDamageTarget
    {
        void Damage();
    }
}
