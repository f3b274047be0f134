/*
 * Shows the remaining moves, or the remaining seconds as mm:ss when the counter is a time counter.
 * At or below _startValue, but above zero, the number pulses. Each text update replays a fading,
 * growing copy of the number, and either creates a looping font-size pulse or retunes the existing
 * one, so the pulse speeds up as less remains. The _beeped flag lets the pulse play at most one
 * blink sound per update.
 */
using System;
using System.Globalization;
using ValviNia.Counters.Views;
using ValviNia.Extensions;
using ValviNia.Game.Counters;
using ValviNia.Languages;
using ValviNia.SoundFX;
using DG.Tweening;
using Redist.Core;
using UnityEngine;
using TMPro;

namespace ValviNia.Game.GUI
{
	public class MovesTimeCounterView : CounterView<ILoseDetector>
	{
		[SerializeField] private LocalizedText _header;
		[SerializeField] private int _startValue;

		private float _originalSize;
		private bool _beeped = true;
		private TextMeshProUGUI _textClone;
		private Tweener _tweener;

		public override void Start()
		{
			// A copy of the amount text for the burst effect, kept hidden until CheckAndBlink uses
			// it.
			_textClone = Instantiate(AmountText, AmountText.transform.parent, true);
			_textClone.gameObject.SetActive(false);

			if (Counter is TimeCounter)
			{
				_header.Item = LocalizationItem.Time;
				_header.UpdateText();
			}
			
			base.Start();
		}

		protected override void UpdateText()
		{
			AmountText.text = (Counter is TimeCounter)
				? DateTime.Today.AddSeconds(Counter.Amount).ToString("mm\\:ss")
				: Counter.Amount.ToString(CultureInfo.InvariantCulture);

			CheckAndBlink();
		}

		private void Awake()
		{
			_originalSize = AmountText.fontSize;
		}

		private void CheckAndBlink()
		{
			float showTime = Counter.Amount;

			// Outside the warning range, or at zero, any pulse is completed with Kill(true) and
			// the resting font size is restored.
			if (showTime > _startValue || showTime <= 0)
			{
				if (_tweener != null) _tweener.Kill(true);
				AmountText.fontSize = _originalSize;
				_tweener = null;
			}
			else
			{
				// The pulse half-period is a quarter second per unit left, capped at 3 s: 4 left
				// gives 1 s, 20 left gives 3 s.
				float duration = .25f * showTime;
				duration = (duration > 3f) ? 3f : duration;
				if (_textClone == null) return;

				_textClone.gameObject.SetActive(true);
				_textClone.SetAlpha(1f);
				_textClone.fontSize = _originalSize;
				// The copy shows the raw number, not mm:ss, even for a time counter.
				_textClone.text = showTime.ToString(CultureInfo.InvariantCulture);
				// Cleared so the next completed pulse step may beep once.
				_beeped = false;

				if (_tweener == null)
				{
					_tweener = AmountText.DoFontSize(
							PrimitivesExtensions.ToInt(_originalSize * 1.5f),
							duration)
						.SetEase(Ease.OutCubic)
						.OnStepComplete(Beep)
						.SetLoops(-1, LoopType.Yoyo);
				}
				else
				{
					// An existing pulse keeps looping and only picks up the new duration.
					_tweener.ChangeValues(_originalSize,
						PrimitivesExtensions.ToInt(_originalSize * 1.5f), duration);
				}

				_textClone.DOFade(0f, 1f);
				_textClone.DoFontSize(_originalSize * 3f, .75f)
					.SetEase(Ease.Linear)
					.OnComplete(() =>
					{
						_textClone.gameObject.SetActive(false);
					});
			}
		}
		private void Beep()
		{
			if (!_beeped)
				Sounds.Play(Track.Name.CounterBlink);
			_beeped = true;
		}
	}
}
