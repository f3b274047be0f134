/*
 * Runs a shop window whose active ShopPage children sit side by side in one horizontally scrolling
 * content strip. Init collects the pages, checks whether they all fit on screen and turns the
 * requested ShopPageName into a page index before moving there. If every page fits, scrolling is
 * switched off and the arrow buttons are hidden. Otherwise drags move the strip inside clamped
 * bounds, and at the end of a drag Snap picks a page and MoveTo tweens to it while the control
 * blocker is up. Purchase signals raise and lower the same blocker and swap the start pack for the
 * common pack once it is bought.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Configurations;
using ValviNia.Extensions;
using ValviNia.IAPs;
using static ValviNia.Model.Root;
using ValviNia.Rooms;
using ValviNia.Signals;
using DG.Tweening;
using Redist.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.UI.Windows.Shop
{
    public class ShopWindow : Window, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Distance from the current page's Coords within which a drag snaps back to that page; the
        /// drag bounds also reach one unit less than this past the outermost pages, so Coords from
        /// -800 to 0 give limits of -819 and 19.
        /// </summary>
        private const float SNAP_TRESHOLD = 20.0f;

        [SerializeField] private Button[] _additionalCloseButtons;
        [SerializeField] private GameObject _coinsPanel;
        [SerializeField] private GameObject _commonPack;
        [SerializeField] private RectTransform _content;
        [SerializeField] private Button _nextButton;
        [SerializeField] private Button _prevButton;
        [SerializeField] private GameObject _startPack;
        /// <summary>
        /// Injected under the same id as Window's Blocker; it blocks input during page moves and
        /// purchases.
        /// </summary>
        [Inject(Id = "Blocker")] private GameObject _controlBlocker;
        [Inject] PurchaseStart _purchaseStart;
        [Inject] PurchaseEnd _purchaseEnd;
        [Inject] private Config _config;

        /// <summary>
        /// Static and shared by every instance; it is set by Init from the parameters or by For,
        /// and it is reset to None on Close.
        /// </summary>
        public static PurchaseId Reason;
        
        protected override SoundFX.Track.Name OpenSound => SoundFX.Track.Name.ShopOpen;

        /// <summary>
        /// Page index into _pages, not a ShopPageName; Init sets it to the index of the parameters'
        /// Page, or of the first page when that page is left out.
        /// </summary>
        private int _currentPage = 1;
        /// <summary>
        /// Only CheckScreen sets this, and it only ever sets it to true; after that, dragging,
        /// snapping and MoveTo all do nothing.
        /// </summary>
        private bool _allInScreen;

        private ShopPage[] _pages;

        private float _maxX;
        private float _minX;

        public class Parameters : Window.Parameters
        {
            public ShopPageName Page;
            public PurchaseId ReasonInternal;

            public Parameters(ShopPageName page, PurchaseId reason = PurchaseId.None)
            {
                Page = page;
                ReasonInternal = reason;
            }
        }

        /// <summary>
        /// FindIndex returns -1 for a page that is not present, and MoveTo ignores that; the method
        /// returns this so calls can be chained.
        /// </summary>
        public ShopWindow OnPage(ShopPageName page)
        {
            MoveTo(Array.FindIndex(_pages, p => p.Name == page));
            return this;
        }

        public ShopWindow For(PurchaseId reason)
        {
            Reason = reason;
            return this;
        }

        public override void Init(Window.Parameters parameters = null)
        {
            _coinsPanel.SetActive(RoomManager.Current.Id == RoomId.Game);

            var shopParams = parameters as Parameters;
            if (shopParams != null)
            {
                // Holds the enum's integer value here, not an index; the line after InitPages
                // converts it. Without shop parameters, the earlier value (initially 1) is matched
                // as a page value instead.
                _currentPage = (int) shopParams.Page;
                Reason = shopParams.ReasonInternal;
            }

            InitPages();
            CheckScreen();
            // If Page has value 2 and _pages holds pages with values 1 and 2, the index becomes 1;
            // when no page matches, -1 is clamped to 0.
            _currentPage = Math.Max(Array.FindIndex(_pages, p => (int) p.Name == _currentPage), 0);
            MoveTo(_currentPage);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!eventData.dragging) return;

            if (_allInScreen) return;

            // Only the horizontal drag delta is applied, and the result is clamped to
            // _minX.._maxX.
            var endValue = _content.anchoredPosition + new Vector2(eventData.delta.x, 0f);
            if (endValue.x <= _minX) endValue.x = _minX;
            if (endValue.x >= _maxX) endValue.x = _maxX;

            _content.anchoredPosition = endValue;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (_allInScreen) return;

            Snap();
        }

        public override void Show(Action callback = null)
        {
            // Packs are refreshed before the open animation, so the correct pack is visible as the
            // window appears.
            UpdatePacks();

            base.Show(() =>
            {
                if (callback != null) callback();
            });
        }

        #region UI Management

        protected override void OnEnable()
        {
            base.OnEnable();

            if (_nextButton != null)
                _nextButton.onClick.AddListener(OnNextClick);

            if (_prevButton != null)
                _prevButton.onClick.AddListener(OnPrevClick);

            _purchaseStart.Listen(OnPurchaseStart);
            _purchaseEnd.Listen(OnPurchaseEnd);
            
            // The extra close buttons route to the base OnCloseClick, which closes with accept
            // false; OnDisable clears every listener on these buttons, not only the ones added
            // here.
            foreach (var button in _additionalCloseButtons)
                button.onClick.AddListener(OnCloseClick);
        }

        protected override void Close(bool accept)
        {
            base.Close(accept);
            Reason = PurchaseId.None;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (_nextButton != null)
                _nextButton.onClick.RemoveAllListeners();

            if (_prevButton != null)
                _prevButton.onClick.RemoveAllListeners();

            _purchaseStart.Unlisten(OnPurchaseStart);
            _purchaseEnd.Unlisten(OnPurchaseEnd);
            
            foreach (var button in _additionalCloseButtons)
                button.onClick.RemoveAllListeners();
        }

        #endregion

        private void CheckScreen()
        {
            var allWidth = _pages
                .Select(p => p.transform.As<RectTransform>().With(t => t.sizeDelta.x))
                .Aggregate(0.0f, (x, s) => x + s);

            var width = GetComponentInParent<Canvas>().transform.As<RectTransform>()
                .With(t => t.sizeDelta).x;

            if (_pages.Length >= 4) return;
            // Scrolling stays on with four or more pages, or when the total page width exceeds the
            // canvas width by more than 10: three pages of 400 on a 1190-wide canvas overshoot by
            // exactly 10 and count as fitting.
            if (allWidth - width > 10) return;

            _allInScreen = true;

            if (_allInScreen)
            {
                _nextButton.gameObject.SetActive(false);
                _prevButton.gameObject.SetActive(false);
            }

            // With fewer than three pages, the content is placed at a fixed local offset instead
            // of being scrolled.
            if (_pages.Length < 3)
                _content.localPosition = new Vector3(247.3334f, 0);

            _additionalCloseButtons.ForEach(b => b.gameObject.SetActive(false));
        }

        private void UpdatePacks()
        {
            // The start pack shows until it is bought; after that, the common pack takes its
            // place.
            var startPackBought = Player.Purchases.StartPackBought;
            _startPack.SetActive(!startPackBought);
            _commonPack.SetActive(startPackBought);
        }

        private void OnPurchaseEnd(bool success, PurchaseId purchaseId, string id)
        {
            // Runs whether or not the purchase succeeded, so the blocker is always released.
            UpdatePacks();
            _controlBlocker.SetActive(false);
        }

        private void OnPurchaseStart(PurchaseId id)
        {
            _controlBlocker.SetActive(true);
        }

        private void OnPrevClick()
        {
            // At either end the index falls out of range and MoveTo ignores it, so the arrow does
            // nothing.
            MoveTo(_currentPage - 1);
        }

        private void OnNextClick()
        {
            MoveTo(_currentPage + 1);
        }

        private void Snap()
        {
            var x = _content.anchoredPosition.x;

            // With the current page at -400, ending a drag at -385 gives a distance of 15, which
            // is within 20, so the strip returns to the current page.
            if (Math.Abs(x - _pages[_currentPage].Coords) <= SNAP_TRESHOLD)
            {
                MoveTo(_currentPage);
                return;
            }

            // Past the threshold, the current page is skipped even if it is nearest. With Coords
            // 0, -400 and -800, current index 1 and x = -430, the distances are 430 and 370, so
            // index 2 wins. On a tie the earlier index is kept.
            var minDelta = float.PositiveInfinity;
            var minIndex = 0;
            for (var i = 0; i < _pages.Length; i++)
            {
                if (i == _currentPage) continue;

                var page = _pages[i];
                var delta = Math.Abs(page.Coords - x);
                if (delta >= minDelta) continue;

                minDelta = delta;
                minIndex = i;
            }

            MoveTo(minIndex);
        }

        private void InitPages()
        {
            // Only pages active at Init count; activeInHierarchy already implies activeSelf.
            var pages = GetComponentsInChildren<ShopPage>()
                .Where(p => p.gameObject.activeInHierarchy && p.gameObject.activeSelf)
                .ToList();
           
            // On the paid GameRoom platform the Lives page is also deactivated, so later Init
            // calls do not find it either.
            if (_config.SelectedPlatform == Config.Platform.GameRoomPaid)
                pages.FirstOrDefault(p => p.Name == ShopPageName.Lives)
                    .IfNotNull(p => {
                        p.gameObject.SetActive(false);
                        pages.Remove(p);
                    });

            _pages = pages.ToArray();
            // At least one page is needed, because Min and Max throw on an empty sequence.
            _minX = _pages.Select(page => page.Coords).Min() - SNAP_TRESHOLD + 1;
            _maxX = _pages.Select(page => page.Coords).Max() + SNAP_TRESHOLD - 1;
        }

        private void MoveTo(int page)
        {
            if (_allInScreen) return;
            if (page < 0 || page >= _pages.Length) return;

            // The blocker stays up for the 0.2 s move plus a 0.2 s pause, and _currentPage changes
            // only once the move has finished.
            _controlBlocker.SetActive(true);
            SoundFX.Sounds.Play(SoundFX.Track.Name.ShopScroll);

            DOTween.Sequence()
                .Append(_content.DOLocalMoveX(_pages[page].Coords, 0.2f).SetEase(Ease.OutCirc))
                .AppendCallback(() => { _currentPage = page; }).AppendInterval(0.2f)
                .AppendCallback(() => { _controlBlocker.SetActive(false); });
        }
    }
}
