/*
 * Shows one booster counter as a clickable button, with the amount capped at 99 and separate art
 * for the normal and locked states. An unlock animation plays when the booster is open but not yet
 * marked as seen unlocked. Clicks are ignored while the operator is visualizing. A locked booster
 * shows a popup with its open level, and an empty one opens the shop on the boosters page.
 * Otherwise an operation is built from the counter through the operator's factory, applied to the
 * model and then visualized.
 */
using System;
using System.Globalization;
using ValviNia.Counters.Views;
using ValviNia.Game.Boosters;
using ValviNia.Game.Operations;
using static ValviNia.Game.Operations.BoosterOperation;
using ValviNia.Languages;
using ValviNia.SoundFX;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Shop;
using ValviNia.Extensions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.Game.GUI
{
	public class BoosterView : CounterView<IBooster>
	{
		[SerializeField] private Sprite _openLockSprite;
		[SerializeField] private Image _image;
		[SerializeField] private Sprite _lockedSprite;
		[SerializeField] private GameObject _lock;
		[SerializeField] private GameObject _plus;
		[SerializeField] private Track.Name _track = Track.Name.None;

		[Inject] private Operator _operator;
		[Inject] private Button _button;
		[Inject] private Popup _popup;

		public Spine.Unity.SkeletonAnimation Animation;
		public BoosterType Type;
		public float ExecuteOnDelay = .5f;

		private Sprite _originalSprite;

		public override void Start()
		{
			base.Start();
			var wasUnlocked = Counter.WasUnlocked;
			var currentlyLocked = Counter.Locked;
			// The art looks active only when the booster is open and its unlock was already seen,
			// so a fresh unlock starts out locked-looking and the animation reveals it.
			UpdateState(!currentlyLocked && wasUnlocked);
			if (currentlyLocked)
				return;
			if (wasUnlocked)
				return;

			// A copy of the icon for the unlock burst: it is set to scale 1 and hidden until the
			// lock has popped, then grows to 1.5 while fading over one second and is destroyed.
			var clone = Instantiate(_image, _image.transform.parent).GetComponent<Image>();
			clone.transform.SetScale(1f);
			clone.gameObject.SetActive(false);
			// The timeline waits 1.5 s, then brings the lock to the front with its open sprite
			// while it stretches up and back (two yoyo loops of 0.2 s). Next it shows the real
			// state and the burst copy. WasUnlocked is set only at the very end, so the animation
			// does not replay on later starts.
			DG.Tweening.DOTween.Sequence()
				.AppendInterval(1.5f)
				.AppendCallback(() =>
				{
					_lock.transform.SetAsLastSibling();
					_lock.GetComponent<Image>().sprite = _openLockSprite;
				})
				.Join(_lock.transform.DOScaleY(1.2f, .2f).SetLoops(2, DG.Tweening.LoopType.Yoyo).SetEase(DG.Tweening.Ease.InOutBack))
				.AppendCallback(() =>
				{
					clone.gameObject.SetActive(true);
					UpdateState(true);
				})
				.Join(clone.transform.DOScale(1.5f, 1f))
				.Join(clone.DOFade(0f, 1f))
				.AppendCallback(() =>
				{
					Destroy(clone.gameObject);
					Counter.WasUnlocked = true;
				});
		}

		protected override void UpdateText()
		{
			// Amounts above 99 show as 99 with the plus sign on, so 150 displays "99" and the
			// plus.
			var more99 = Counter.Amount > 99;
			AmountText.text = (more99 ? 99 : Counter.Amount).ToString(CultureInfo.InvariantCulture);
			_plus.SetActive(more99);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			_button.onClick.AddListener(OnButtonClick);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			// Clears every listener on the injected button, which also undoes the AddListener from
			// OnEnable.
			_button.onClick.RemoveAllListeners();
		}

		private void Awake()
		{
			// Keeps the sprite set in the scene, which UpdateState restores whenever the booster
			// looks active.
			_originalSprite = _image.sprite;
		}

		private void UpdateState(bool active)
		{
			_image.sprite = active ? _originalSprite : _lockedSprite;
			// Hides the parent of the amount text, so the whole amount badge disappears while the
			// booster is locked.
			AmountText.transform.parent.gameObject.SetActive(active);
			_lock.SetActive(!active);
		}

		private void OnButtonClick()
		{
			// No new operation starts while a visualization is running.
			if (_operator.Visualizing)
				return;

			if (Counter.Locked)
			{
				_popup.SetText(string.Format(Localization.GetText(LocalizationItem.MessageBoosterUnavailible), Counter.OpenLevel))
					.Show();
				return;
			}

			if (Counter.Amount <= 0)
			{
				WindowsManager.Open<ShopWindow>(new ShopWindow.Parameters(ShopPageName.Boosters, IAPs.PurchaseId.None));
				return;
			}

			// The model is updated first, then the sound plays, then VisualizeAll animates the
			// change.
			_operator
				.GetFactory<Factory>()
				.Create(Counter)
				.UpdateModel();

			Sounds.Play(_track);
			_operator.VisualizeAll();
		}
	}
}
