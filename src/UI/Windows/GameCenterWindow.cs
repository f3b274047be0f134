/*
 * Google Play Games hub window. It shows the sign-in state, offers login when signed out, and
 * opens the native achievements or weekly leaderboard screens when signed in. Leaving those
 * screens unauthorized logs an exit event and closes the window unaccepted.
 */
using ValviNia.Analytics;
using ValviNia.Extensions;
using ValviNia.Languages;
using ValviNia.Social;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;
using UnityEngine;

namespace ValviNia.UI.Windows {
    public class GameCenterWindow : Window {
        [SerializeField] private Button _loginButton;
        [SerializeField] private Button _achievementButton;
        [SerializeField] private Button _leaderboardsButton;
        [SerializeField] private LocalizedText _message;

        public override void Init(Parameters parameters = null) {
            UpdateView();
        }

        protected override void OnEnable() {
            base.OnEnable();
            _loginButton.onClick.AddListener(OnLoginClick);
            _achievementButton.onClick.AddListener(OnAchievementsClick);
            _leaderboardsButton.onClick.AddListener(OnLeaderboardsClick);
        }

        protected override void OnDisable() {
            base.OnDisable();
            _loginButton.onClick.RemoveAllListeners();
            _achievementButton.onClick.RemoveAllListeners();
            _leaderboardsButton.onClick.RemoveAllListeners();
        }

        private void OnLeaderboardsClick() {
            // Opens the weekly leaderboard; its close status goes to the same handler as the
            // achievements screen.
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID", LeaderboardTimeSpan.Weekly, AfterGoogleGUIClose);
        }

        private void UpdateView() {
            var auth = SocialPlatform.Logined;
            _message.Item = auth ? LocalizationItem.SocialAuth : LocalizationItem.SocialNotAuth;
            _message.UpdateText();
            // When signed in, login is hidden and the other two buttons are enabled. When signed
            // out, those two are non-interactive and dimmed to half alpha.
            _loginButton.gameObject.SetActive(!auth);
            EnableButton(_achievementButton, auth);
            EnableButton(_leaderboardsButton, auth);
        }

        private void EnableButton(Button button, bool auth) {
            button.interactable = auth;
            // Dims every Graphic under the button, including child labels, to half alpha when it
            // is disabled.
            var graphics = button.GetComponentsInChildren<Graphic>();
            foreach (var graphic in graphics) {
                graphic.SetAlpha(auth ? 1f : 0.5f);
            }
        }

        private void OnAchievementsClick() {
            Events.AchieveGameServices();
            PlayGamesPlatform.Instance.ShowAchievementsUI(AfterGoogleGUIClose);
        }

        private void AfterGoogleGUIClose(UIStatus status) {
            // Any status other than NotAuthorized leaves the window open.
            if (status != UIStatus.NotAuthorized) return;
            Events.ExitGameServices();
            Close(false);
        }

        private void OnLoginClick() {
            SocialPlatform.Login(success => {
                // The login result is ignored; the view is refreshed from SocialPlatform.Logined
                // either way.
                UpdateView();
            }, false);
        }
    }
}
