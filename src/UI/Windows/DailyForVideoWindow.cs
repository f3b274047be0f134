/*
 * Offers a rewarded video for a second daily pick. The button logs the ad events, plays the video
 * and closes the window with the video's success as the accept value.
 */
using ValviNia.Analytics;
using ValviNia.Ads;
using UnityEngine.UI;
using UnityEngine;

namespace ValviNia.UI.Windows {
    public class DailyForVideoWindow : Window {
        [SerializeField] private Button _button;

        public override void Init(Parameters parameters = null) {
        }

        protected override void OnEnable() {
            base.OnEnable();
            _button.onClick.AddListener(OnButtonClick);
        }

        protected override void OnDisable() {
            base.OnDisable();
            _button.onClick.RemoveAllListeners();
        }

        private void OnButtonClick() {
            Events.PaidAdDaily(VideoAds.PluginName);
            Events.PaidAdStart(VideoAds.PluginName, this);
            VideoAds.Show(success => {
                Events.PaidAdFinish(VideoAds.PluginName, this, success ? "fully viewed" : "failed");
                if (success) Events.PaidAdDailyReward(VideoAds.PluginName);
                // DailyWindow reads this value to choose between another pick and closing.
                Close(success);
            });
        }
    }
}
