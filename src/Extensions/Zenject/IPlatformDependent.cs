/*
 * Contract for objects that set themselves up for a given Config.Platform value.
 */
using ValviNia.Configurations;

namespace ValviNia.Extensions.Zenject
{
    public interface IPlatformDependent
    {
        void InitializeOnPlatform(Config.Platform type);
    }
}
