/*
 * Registers the four game watchers as single instances created eagerly and bound to their
 * interfaces, so the container calls their Initialize and Dispose.
 */
using ValviNia.Social;
using Zenject;

namespace ValviNia.Game.Watchers
{
    public class Installer : Installer<Installer>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<LeaderboardsWatcher>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<AchievementsWatcher>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<EventsWatcher>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ZeroReplaysWatcher>().AsSingle().NonLazy();
        }
    }
}
