/*
 * Registers the social services in the Zenject container. SocialPlatform and Leaderboards are
 * bound in every build. The social service and leaderboard provider depend on the platform
 * selected in the Config resource: the game-room builds get FacebookService and the server-backed
 * provider, and all others get Google Play Games.
 */
using ValviNia.Configurations;
using ValviNia.Social.GPGS;
using Redist.Core;
using UnityEngine;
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

            // The game-room builds sign in with Facebook and keep their boards on the game's server.
            if (Resources.Load<Config>("Config").SelectedPlatform.IsOneOf(Config.Platform.GameRoomFree, Config.Platform.GameRoomPaid))
            {
                Container.BindInterfacesAndSelfTo<FacebookService>().AsSingle();
                Container.BindInterfacesAndSelfTo<StandaloneLeaderboardsProvider>().AsSingle();
                return;
            }

            Container.BindInterfacesAndSelfTo<GoogleService>()
                     .AsSingle()
                     .NonLazy();

            // A negative order runs GoogleService.Initialize before initializables with the
            // default order, so Play Games is active before they use it.
            Container.BindInitializableExecutionOrder<GoogleService>(-1);

            Container.BindInterfacesAndSelfTo<GoogleLeaderboardsProvider>()
                     .AsSingle();
        }
    }
}
