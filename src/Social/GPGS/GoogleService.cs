/*
 * Sets up Google Play Games and signs the player in for the social layer. Initialize configures
 * the platform with saved games enabled and activates it the first time; later calls only run the
 * callback. Login authenticates and then stores the id and display name as Profile. The
 * parameterless Initialize lets Zenject run the setup at startup.
 */
using System;
using ValviNia.Extensions;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Redist.Core;
using Zenject;

namespace ValviNia.Social.GPGS
{
    public class GoogleService : ISocialService, IInitializable
    {
        private bool _init;

        public bool Logined
        {
            get { return PlayGamesPlatform.Instance.IsAuthenticated(); }
        }

        public SocialProfile Profile { get; private set; }

        public void Initialize(Action callback = null)
        {
            // This guard makes repeat calls cheap, because the platform is configured and
            // activated only once.
            if (_init)
            {
                callback.InvokeNotNull();

                return;
            }

            PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().EnableSavedGames().
                                                                                           Build());

            PlayGamesPlatform.DebugLogEnabled = false;

            PlayGamesPlatform.Activate();

            _init = true;

            callback.InvokeNotNull();
        }

        public void Login(Action<bool> callback)
        {
            if (PlayGamesPlatform.Instance == null)
            {
                UnityEngine.Debug.Log("ACHTUNG GPGS NULL");
                return;
            }

            // Profile is rebuilt after every authentication attempt, a failed one included, before
            // the callback learns the result.
            PlayGamesPlatform.Instance.Authenticate(success =>
            {
                Profile = new SocialProfile
                {
                    Id = PlayGamesPlatform.Instance.GetUserId(),
                    Name = PlayGamesPlatform.Instance.GetUserDisplayName()
                };

                callback.InvokeNotNull(success);
            });
        }

        public void Initialize()
        {
            Initialize(null);
        }
    }
}
