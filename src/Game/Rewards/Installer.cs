/*
 * Uses reflection to find every concrete IRewardHandler type in this assembly and binds each as a
 * singleton under its interfaces and itself. ItemDamageRewardsWatcher is then bound eagerly.
 */
using System.Linq;
using System.Reflection;
using ValviNia.Game.Watchers;
using ModestTree;
using Zenject;

namespace ValviNia.Game.Rewards
{
    public class Installer : Installer<Installer>
    {
        public override void InstallBindings()
        {
            GetType().Assembly.GetTypes().Where(t => t.DerivesFrom(typeof(IRewardHandler)) && !t.IsAbstract).ForEach(t => Container.BindInterfacesAndSelfTo(t).AsSingle());
            Container.BindInterfacesAndSelfTo<ItemDamageRewardsWatcher>().AsSingle().NonLazy();
        }
    }
}
