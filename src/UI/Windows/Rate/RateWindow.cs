/*
 * Asks the player to rate the game with a row of stars. Stars are gathered from the children in
 * Awake, cleared in Init and wired while the window is enabled. A click fills every star up to the
 * clicked one and unlocks accept, and accept either opens the platform store or starts a rating
 * mail, depending on the chosen index. The nested Helper decides when the window may appear: when
 * views settle in the menu room, once per player, from level 5, and not on the listed platforms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Configurations;
using ValviNia.Extensions;
using ValviNia.Extensions.Zenject;
using ValviNia.Languages;
using ValviNia.Model;
using ValviNia.Rooms;
using ValviNia.Signals;
using ValviNia.Support;
using DG.Tweening;
using Redist.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.UI.Windows.Rate
{
    public class RateWindow : Window
    {
        private const string ANDROID_URL = "market://details?id=com.example.candyhouse";
        private const string IOS_URL     = "itms-apps://itunes.apple.com/app/TODO ios store link";

        [SerializeField] private Button    _cancel;
        [SerializeField] private Button    _accept;
        [SerializeField] private Transform _finger;

        [Inject] private Popup _popup;

        /// <summary>
        /// Filled in Awake from child order, and that order fixes each star's index.
        /// </summary>
        private List<RateStar> _stars;
        /// <summary>
        /// Zero-based index of the last clicked star.
        /// </summary>
        private int            _selected;

        public override void Init(Parameters parameters = null)
        {
            foreach (var star in _stars)
                star.Select(false);

            _accept.interactable = false;
            // Loops forever as a back-and-forth pulse; the finger is hidden on the first star
            // click.
            _finger.DOScale(1.3f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _cancel.onClick.AddListener(OnCloseClick);
            _accept.onClick.AddListener(OnAcceptClick);

            foreach (var star in _stars)
                star.OnClick += OnStarClick;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _cancel.onClick.RemoveAllListeners();
            _accept.onClick.RemoveAllListeners();

            foreach (var star in _stars)
                star.OnClick -= OnStarClick;
        }

        private static void OpenMarket()
        {
            var url = string.Empty;

            switch (Application.platform)
            {
                // The Windows editor uses the Android address as well.
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.Android:
                    url = ANDROID_URL;
                    break;

                case RuntimePlatform.IPhonePlayer:
                    url = IOS_URL;
                    break;
            }

            Application.OpenURL(url);
        }

        private void OnAcceptClick()
        {
            // When offline, the player gets a no-connection popup and the window closes with false
            // without opening anything.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _popup.SetText(Localization.GetText(LocalizationItem.MessageNoConnection)).Show();
                Close(false);
                return;
            }

            // Indices are zero-based, so the fourth star gives 3 and starts a mail, while the
            // fifth or a later star opens the store.
            if (_selected > 3)
                OpenMarket();
            else
                Mail.CreateRate();

            Close(true);
        }

        private void Awake()
        {
            _stars = GetComponentsInChildren<RateStar>().ToList();
        }

        private void OnStarClick(RateStar star)
        {
            _selected = _stars.IndexOf(star);

            // Clicking star index 2 fills indices 0, 1 and 2 and clears the rest.
            for (var i = 0; i < _stars.Count; i++)
                _stars[i].Select(i <= _selected);

            _accept.interactable = true;
            _accept.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
            _finger.gameObject.SetActive(false);
        }

        public class Helper : IInitializable, IDisposable, IPlatformDependent
        {
            /// <summary>
            /// Static so that the static ShowWindow can read it; it is set through
            /// InitializeOnPlatform.
            /// </summary>
            private static   Config.Platform _platform;
            private readonly ViewsStable     _viewsStable;

            public Helper(ViewsStable viewsStable)
            {
                _viewsStable = viewsStable;
            }

            public static bool LevelHighEnough => (int)Root.Player.Progress.Level >= 5;

            public static void ShowWindow(Action callback = null)
            {
                // On these platforms the window is skipped, but the callback still runs, as in
                // every other early return.
                if (_platform.IsOneOf(Config.Platform.GameRoomPaid, Config.Platform.GameRoomFree, Config.Platform.IOS))
                {
                    callback.InvokeNotNull();
                    return;
                }

                if (Root.Player.RateShown)
                {
                    callback?.Invoke();
                    return;
                }

                if ((int)Root.Player.Progress.Level < 5)
                {
                    callback?.Invoke();
                    return;
                }

                // The flag is set right after opening, so the window appears at most once per
                // player; the callback waits until the window closes.
                WindowsManager.Open<RateWindow>().OnClose(success => callback?.Invoke());
                Root.Player.RateShown = true;
            }

            public void Initialize()
            {
                _viewsStable.Listen(OnViewsStable);
            }

            public void Dispose()
            {
                _viewsStable.Unlisten(OnViewsStable);
            }

            public void InitializeOnPlatform(Config.Platform type)
            {
                _platform = type;
            }

            private void OnViewsStable()
            {
                // Offers the window only when views settle in the menu and the player has left the
                // menu at least once.
                if (RoomManager.Current.Id != RoomId.Menu)
                    return;

                if (!RoomManager.LeftMenuAfterStartAtLeastOnce)
                    return;

                ShowWindow();
            }
        }
    }
}
