/*
 * Contract with a single LateInitialize call for a deferred setup step.
 */
namespace ValviNia.Extensions.Zenject
{
    public interface ILateInitializable
    {
        void LateInitialize();
    }
}
