/*
 * Drives the settings panel, a rigidbody tweened vertically between three anchors: top hides it,
 * middle is the closed resting place and bottom is fully open. A MoveTo with status checking sets
 * Hidden, Opened and the next toggle direction from the destination, both before the tween and
 * when it ends, and fires StateChanged and the mask to match. The info text shows a player ID and
 * the build version, with a placeholder replaced after social login.
 */
using System;
using System.Collections;
using ValviNia.Analytics;
using ValviNia.Configurations;
using ValviNia.Extensions.Zenject;
using ValviNia.Languages;
using ValviNia.Rooms;
using ValviNia.Social;
using ValviNia.SoundFX;
using ValviNia.Support;
using DG.Tweening;
using Redist.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Application = UnityEngine.Application;
using Object = UnityEngine.Object;

namespace ValviNia.UI.Windows.Settings
{
    public class SettingsWindow : MonoBehaviour, IPlatformDependent
    {
        [SerializeField] private TextMeshProUGUI _infoText;
        [SerializeField] private Rigidbody2D     _anchorTop;
        [SerializeField] private Rigidbody2D     _anchorMiddle;
        [SerializeField] private Rigidbody2D     _anchorBottom;
        [SerializeField] private Rigidbody2D     _rigidbody;
        [SerializeField] private Button          _closeButton;
        [SerializeField] private Button          _exitButton;
        [SerializeField] private Button          _faqButton;
        [SerializeField] private Button          _gameCenterButton;
        [SerializeField] private Button          _reportButton;
        [SerializeField] private Button          _copyButton;
        [SerializeField] private GameObject      _langButton;
        
        /// <summary>
        /// True when the last checked destination is within 0.1 of the top anchor.
        /// </summary>
        public bool Hidden;
        /// <summary>
        /// True only when the last checked destination is within 0.4 of the bottom anchor.
        /// </summary>
        public bool Opened;

        /// <summary>
        /// Tells Toggle which way to go next: true opens toward the bottom, and false returns to
        /// the middle.
        /// </summary>
        private          bool       _moveDown = true;
        private          WindowMask _mask;
        private          Config     _config;
        public event Action<bool> StateChanged;

        public void Toggle()
        {
            MoveTo(_moveDown ? _anchorBottom.position.y : _anchorMiddle.position.y);

            // The track is picked after MoveTo, whose CheckStatus has already flipped _moveDown,
            // so moving to the bottom plays the open track.
            Sounds.Play(_moveDown ? SoundFX.Track.Name.SettingsClose : SoundFX.Track.Name.SettingsOpen);
        }

        public void Pull(Vector2 direction)
        {
            var duration = 0.3f;
            // Turns the offset into an absolute target measured from the current position.
            direction += _rigidbody.position;

            // Clamps the target between the bottom and middle anchors: with the middle at y 3 and
            // a target of 10, the panel moves to 3.
            if (direction.y <= _anchorBottom.position.y)
            {
                direction.y = _anchorBottom.position.y;
            }

            if (direction.y >= _anchorMiddle.position.y)
                direction.y = _anchorMiddle.position.y;

            // Skips the status checks, so dragging alone changes no flags and does not touch the
            // mask.
            MoveTo(direction, duration, false);
        }

        public void Open()
        {
            // Acts only when the panel sits at the top or at or above the middle anchor; a panel
            // below the middle stays put.
            if (Math.Abs(_rigidbody.position.y - _anchorTop.position.y) < 0.05f ||
                _anchorMiddle.position.y <= _rigidbody.position.y)
                MoveTo(_anchorMiddle.position.y);
        }

        public void Hide(Action callback = null)
        {
            MoveTo(_anchorTop.position.y, callback: callback);
        }

        /// <summary>
        /// Receives the mask and config from Zenject; the mask handlers and the info text rely on
        /// both.
        /// </summary>
        [Inject]
        private void Construct(WindowMask mask, Config config)
        {
            _mask   = mask;
            _config = config;
        }


        // ReSharper disable once InconsistentNaming
        protected void OnEnable()
        {
            _mask.OnClick += OnMaskClick;
            _copyButton.onClick.AddListener(OnCopyButtonClick);
            _gameCenterButton.onClick.AddListener(OnGameCenterClick);
            _reportButton.onClick.AddListener(OnReportClick);
            _closeButton.onClick.AddListener(OnCloseClick);
            _exitButton.onClick.AddListener(OnExitClick);
            _faqButton.onClick.AddListener(OnFaqClick);

            Localization.Changed += OnLanguageChanged;
        }

        // ReSharper disable once InconsistentNaming
        protected void OnDisable()
        {
            _mask.OnClick -= OnMaskClick;
            _copyButton.onClick.RemoveAllListeners();
            _gameCenterButton.onClick.RemoveAllListeners();
            _reportButton.onClick.RemoveAllListeners();
            _closeButton.onClick.RemoveAllListeners();
            _exitButton.onClick.RemoveAllListeners();
            _faqButton.onClick.RemoveAllListeners();

            Localization.Changed -= OnLanguageChanged;
        }

        public void InitializeOnPlatform(Config.Platform type)
        {
            // Only the GameRoom platforms change the layout.
            if (type.IsOneOf(Config.Platform.GameRoomFree, Config.Platform.GameRoomPaid) == false)
                return;
            
            _copyButton.gameObject.SetActive(true);
            _infoText.alignment = TextAlignmentOptions.MidlineLeft;            
            _langButton.SetActive(false);
            _gameCenterButton.gameObject.SetActive(false);
            // The report button becomes a plain label showing the mail address at 1.2 times its
            // font size.
            _reportButton.interactable = false;
            
            var reportButtonText = _reportButton.GetComponentInChildren<TextMeshProUGUI>();
            reportButtonText.text = Mail.Address;
            reportButtonText.fontSize = reportButtonText.fontSize*1.2f;
        }

        private void OnLanguageChanged(Language language)
        {
            UpdateInfo();
        }

        private void OnCopyButtonClick()
        {
            // Before login there is no ID to copy, only the placeholder.
            var id = GetId();
            if (id != "PLACEHERE") GUIUtility.systemCopyBuffer = id;
        }

        private void OnReportClick()
        {
            Mail.CreateReport();
        }

        private void OnGameCenterClick()
        {
            WindowsManager.Open<GameCenterWindow>();
        }

        private void OnCloseClick()
        {
            Close();
        }

        private void Close()
        {
            MoveTo(_anchorMiddle.position.y);
        }

        private IEnumerator Start()
        {
            // Waits half a second before sliding the panel to the middle and filling in the info
            // text.
            yield return new WaitForSeconds(0.5f);
            Open();
            UpdateInfo();
        }

        private void UpdateInfo()
        {
            // {0} gets the player ID and {1} gets the bundle version and code joined by a dash;
            // literal backslash-n sequences in the localized text become line breaks.
            _infoText.text = string.Format(Localization.GetText(LocalizationItem.TechInfo), GetId(),
                                           $"{_config.BundleVersion}-{_config.BundleVersionCode}").Replace("\\n", "\n");
        }

        private string GetId()
        {
            switch (_config.SelectedPlatform)
            {
                case Config.Platform.Android:
                    // Uses the Android ID on Android devices and in the editor, and Unity's device
                    // identifier elsewhere.
                    return Application.platform == RuntimePlatform.Android || Application.isEditor
                               ? DeviceInfo.AndroidId
                               : SystemInfo.deviceUniqueIdentifier;

                case Config.Platform.GameRoomFree:
                case Config.Platform.GameRoomPaid:
                case Config.Platform.IOS:
                    if (SocialPlatform.Logined)
                        return SocialPlatform.Profile.Id;

                    // Until login the text holds a placeholder that the login handler replaces;
                    // the handler is added once however often this is called before login.
                    SocialPlatform.OnLogin -= OnLogin;
                    SocialPlatform.OnLogin += OnLogin;
                    
                    return "PLACEHERE";

                default:
                    // Platforms not listed above throw here, from both UpdateInfo and the copy
                    // button.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void OnLogin(bool success)
        {
            // A failed login leaves no profile, and the placeholder stays.
            if (success)
                _infoText.text = _infoText.text.Replace("PLACEHERE", SocialPlatform.Profile.Id);
        }

        private void OnFaqClick()
        {
            WindowsManager.Open<FaqWindow>();
        }

        private void OnMaskClick()
        {
            // Only an opened panel, within 0.1 of the bottom, closes on a mask click.
            if (Math.Abs(_rigidbody.position.y - _anchorBottom.position.y) < 0.1f)
                Close();
        }

        private void OnExitClick()
        {
            RoomManager.Exit();
        }

        private void MoveTo(Vector2 destination, float duration = 0.5f, bool checkStatus = true, Action callback = null)
        {
            // Flags are set up front so Toggle and the mask react at once, and they are checked
            // again on completion.
            if (checkStatus)
                CheckStatus(destination);

            _rigidbody.DOMoveY(destination.y, duration).SetEase(Ease.Linear).OnComplete(() =>
                                                                                            {
                                                                                                if (checkStatus)
                                                                                                {
                                                                                                    CheckStatus(destination);
                                                                                                    // The Settings event is sent only when a tween ends
                                                                                                    // with the panel opened.
                                                                                                    if (Opened)
                                                                                                        Events.Settings();
                                                                                                }
                                                                                                // Runs after every tween, with or without status
                                                                                                // checking.
                                                                                                callback?.Invoke();
                                                                                            });
        }

        private void CheckStatus(Vector2 destination)
        {
            Hidden = Math.Abs(destination.y - _anchorTop.position.y) > 0.1f == false;
            Opened = false;

            // Above the middle, or within 0.4 of it, counts as closed; the mask hides only when no
            // other window is open.
            if (destination.y > _anchorMiddle.position.y || Math.Abs(destination.y - _anchorMiddle.position.y) < 0.4f)
            {
                _moveDown = true;
                FireStateEvent(false);

                if (!WindowsManager.AnyOpened)
                    _mask.Hide(0.2f);
            }

            // Within 0.4 of the bottom counts as opened, so the mask is shown and StateChanged
            // gets true.
            if (Math.Abs(destination.y - _anchorBottom.position.y) < 0.4f)
            {
                _moveDown = false;
                Opened = true;
                FireStateEvent(true);
                _mask.Show(0.5f, 0.2f);
            }
                
        }

        private void FireStateEvent(bool open)
        {
            StateChanged?.Invoke(open);
        }

        private void MoveTo(float y, bool  checkStatus = true, Action callback = null)
        {
            // Keeps the current x and moves only vertically.
            MoveTo(new Vector2(_rigidbody.position.x, y), callback: callback, checkStatus: checkStatus);
        }
    }
}
