using ValviNia.Configurations;
using ValviNia.Social.GPGS;
using Zenject;

namespace ValviNia.Social
{
    public class Installer : Zenject.Installer<Installer>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SocialPlatform>()
                     .AsSingle()
                     .NonLazy();

            Container.BindInterfacesAndSelfTo<Leaderboards>()
                     .AsSingle();

            Container.BindInterfacesAndSelfTo<GoogleService>()
                     .AsSingle()
                     .NonLazy();

            // Order -1 makes the client initialize before the other initializables, including
            // SocialPlatform.
            Container.BindInitializableExecutionOrder<GoogleService>(-1);

            Container.BindInterfacesAndSelfTo<GoogleLeaderboardsProvider>()
                     .AsSingle();
        }
    }
}
