/*
 * Daily reward window holding several DailyItem cards. Picking a card grants its reward and locks
 * all cards. If a rewarded video is ready and not yet used, DailyForVideoWindow offers a second
 * pick; otherwise the window closes. Closing reports whether any reward was given.
 */
using System;
using ValviNia.Ads;
using ValviNia.Analytics;
using ValviNia.Languages;
using static ValviNia.Model.Root;
using UnityEngine;
using Zenject;

namespace ValviNia.UI.Windows.Daily {
    public class DailyWindow : Window {
        [Inject] private Popup _popup;
    
        private DailyItem[] _items;
        private bool _videoShown;
        private bool _result;

        public override void Init(Windows.Window.Parameters parameters = null) {
            Events.DailyWindow();
        }

        protected override void OnEnable() {
            base.OnEnable();
            foreach (var item in _items) {
                item.OnClick += OnItemClick;
            }
        }

        protected override void OnDisable() {
            base.OnDisable();
            foreach (var item in _items) {
                item.OnClick -= OnItemClick;
            }
        }

        /// <summary>
        /// Ignores the passed value and closes with _result, which becomes true once a reward has
        /// been given.
        /// </summary>
        protected override void Close(bool accept) {
            base.Close(_result);
        }

        private void Awake() {
            _items = GetComponentsInChildren<DailyItem>();
        }

        private void OnItemClick(DailyBonus.Reward reward) {

            // An Error reward is dropped without locking the cards or closing the window.
            if (reward == DailyBonus.Reward.Error) { Debug.Log("ACHTUNG! Error!"); return; }

            foreach (var item in _items) {
                // Locks every card before the reward. A video success re-enables them, but the
                // used card stays locked by its own flag.
                item.SetActive(false);
            }
        
            GiveReward(reward);
            _result = true;
        
            // A pick made after a watched video, or any pick when no video is ready, closes the
            // window here, so the second pick is always the last.
            if (_videoShown || !VideoAds.Ready) { Debug.Log("Video not ready"); Close(_result); return; }
        
            WindowsManager.Open<DailyForVideoWindow>().OnClose(success => {

                if (success) {
                    _videoShown = true;
                    foreach (var item in _items) {
                        item.SetActive(true);
                    }
                }
                else {
                    // A declined or failed video closes the window at once, still reporting the
                    // reward already given.
                    CloseImmediate(_result);
                }
            });
        }

        private void GiveReward(DailyBonus.Reward reward) {

            Events.DailyBonus(reward);

            switch (reward) {

                case DailyBonus.Reward.Points:

                    Player.Progress.Points += 200;
                    _popup.SetText(Localization.GetText(Languages.LocalizationItem.Message200Points)).Show();
                
                    break;
                case DailyBonus.Reward.Life:
                case DailyBonus.Reward.Blender:
                case DailyBonus.Reward.FreeSpin:
                    // These three share their numbering with Resource.Type. The view animation
                    // runs first, and the model is added in its callback.
                    var type = (Resource.Type) reward;
                    Resource.ShowView(type, 1, () => Resource.AddModel(type, 1));
                    break;
                case DailyBonus.Reward.Coins:
                    Resource.ShowView(Resource.Type.Coins, 150, () => Resource.AddModel(Resource.Type.Coins, 150));
                    break;
                default:
                    throw new ArgumentOutOfRangeException("reward", reward, null);
            }
        }
    }
}
