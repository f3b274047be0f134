/*
 * Base component contract: every component exposes a parameterless Initialize.
 */
namespace ValviNia.Game.Components.Interfaces
{
    public interface IComponent
    {
        void Initialize();
    }
}
