/*
 * Registers Grouper and DamageVisualizer with Zenject as single shared instances, bound under
 * their own types and their interfaces.
 */
using ValviNia.Game.Field;
using Zenject;

namespace ValviNia.Game.Destructions
{
    public class Installer : Installer<Installer>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<Grouper>().AsSingle();
            Container.BindInterfacesAndSelfTo<DamageVisualizer>().AsSingle();
        }
    }
}
