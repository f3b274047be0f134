/*
 * Offers coins for watching a video ad. The button hides itself if ads are unavailable, stays
 * dimmed and unclickable until an ad is ready, and refreshes when the ready event fires while it
 * is enabled. A fully watched ad adds 30 coins to the model and the view.
 */
using ValviNia.Ads;
using ValviNia.Analytics;
using ValviNia.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.UI.Windows.Shop
{
    public class FreeButton : MonoBehaviour
    {
        [Inject] private Button _button;

        private void Start()
        {
            UpdateAvailableState();
            UpdateReadyState();
        }

        private void UpdateAvailableState()
        {
            if (VideoAds.Available)
                return;

            // Deactivating also runs OnDisable, which drops the listeners.
            gameObject.SetActive(false);
        }

        private void UpdateReadyState()
        {
            _button.interactable = VideoAds.Ready;

            // Includes the button's own graphics; when no ad is ready, their alpha is halved.
            foreach (var image in GetComponentsInChildren<Graphic>()) image.SetAlpha(VideoAds.Ready ? 1f : 0.5f);
        }

        private void OnEnable()
        {
            _button.onClick.AddListener(OnClick);
            VideoAds.OnReady += OnVideoReady;
        }

        private void OnVideoReady()
        {
            UpdateReadyState();
        }

        private void OnDisable()
        {
            _button.onClick.RemoveAllListeners();
            VideoAds.OnReady -= OnVideoReady;
        }

        private void OnClick()
        {
            Events.PaidAdShop(VideoAds.PluginName);
            Events.PaidAdStart(VideoAds.PluginName, this);
            VideoAds.Show(OnShow);
        }

        private void OnShow(bool success)
        {
            Events.PaidAdFinish(VideoAds.PluginName, this, success ? "fully viewed" : "failed");

            // A failed show grants nothing.
            if (!success) return;

            Resource.AddModel(Resource.Type.Coins, 30);
            Resource.ShowView(Resource.Type.Coins, 30);

            Events.PaidAdCoinReward(VideoAds.PluginName, 30);

            // Refreshes, since readiness may have changed after the show.
            UpdateReadyState();
        }
    }
}
