/*
 * Static front for signing in to the bound ISocialService. Login answers false at once when cloud
 * sync is off or the internet is down, and true when the player is already signed in. Otherwise it
 * logs an analytics start event and calls the service. Once the service answers, it logs the
 * outcome, records a first success on the player and raises OnLogin. Each time the internet
 * connects, the service is initialised once and an automatic login follows.
 */
using System;
using ValviNia.Analytics;
using ValviNia.Configurations;
using ValviNia.Extensions;
using ValviNia.Model;
using ValviNia.Tools;
using Random = UnityEngine.Random;
using Zenject;

namespace ValviNia.Social
{
    public class SocialPlatform : IInitializable, IDisposable
    {
        /// <summary>
        /// Set once the service's Initialize callback has run, after which InitializeService goes
        /// straight to its callback.
        /// </summary>
        public static bool Initialized;
        private static ISocialService _service;
        private static bool _syncEnabled;

        public SocialPlatform(ISocialService service, Config config)
        {
            _service = service;
            _syncEnabled = config.CloudSync;
        }

        public static event Action<bool> OnLogin;

        public static bool Logined
        {
            get { return _service.Logined; }
        }

        public static bool LoginedBefore
        {
            get { return Root.Player.LoginedBefore; }
        }

        public static SocialProfile Profile
        {
            get { return _service.Profile; }
        }

        /// <summary>
        /// autoLogin only chooses which analytics event is logged, and on every path the callback
        /// runs before OnLogin.
        /// </summary>
        public static void Login(Action<bool> callback, bool autoLogin = true)
        {
            global::UnityEngine.Debug.Log("LOGIN LOGIN LOGIN");
            if (!_syncEnabled)
            {
                callback.InvokeNotNull(false);
                OnLogin.InvokeNotNull(false);
                return;
            }

			if (!Internet.Connected)
			{
				callback.InvokeNotNull(false);
				OnLogin.InvokeNotNull(false);
				return;
            }

            if (Logined)
            {
                callback.InvokeNotNull(true);
                OnLogin.InvokeNotNull(true);
                return;
            }

            if (autoLogin)
                Events.AutoLogin("start");
            else
                Events.ClickLogin("start");

            _service.Login(success =>
            {
                if (autoLogin)
                    Events.AutoLogin(success ? "success" : "fail");
                else
                    Events.ClickLogin(success ? "success" : "fail");

                callback.InvokeNotNull(success);

                // LoginedBefore is only ever set to true here, and only on success.
                if (success)
                    Root.Player.LoginedBefore = true;

                OnLogin.InvokeNotNull(success);
            });
        }

        public void Initialize()
        {
            Internet.GotConnected += InternetOnGotConnected;
        }

        public void Dispose()
        {
            Internet.GotConnected -= InternetOnGotConnected;
        }

        private static void InitializeService(Action callback)
        {
            // With sync off the service is never initialised, and Login refuses as well.
            if (!_syncEnabled)
            {
                callback.InvokeNotNull();
                return;
            }

            if (Initialized)
            {
                callback.InvokeNotNull();
                return;
            }

            _service.Initialize(() =>
            {
                Initialized = true;
                callback.InvokeNotNull();
            });
        }

        private void InternetOnGotConnected()
        {
            InitializeService(() =>
            {
                // Counts as an automatic login in analytics, and only OnLogin subscribers hear the
                // result because no callback is passed.
                Login(null);
            });
        }
    }
}
