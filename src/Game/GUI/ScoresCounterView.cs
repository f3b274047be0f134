/*
 * Animates score gains. On each damage signal a pooled copy of the score text shows the gain since
 * the previous signal. The copy pops in below the counter, flies into it while fading and goes
 * back to the pool. On arrival the counter grows to 1.2 times its size, switches to the new total
 * and shrinks back. During the bump it uses an outline material unless the language is Japanese.
 * _prevValue carries the last total from one signal to the next.
 */
using ValviNia.Counters.Views;
using ValviNia.Extensions;
using ValviNia.Game.Counters;
using ValviNia.Game.Signals;
using ValviNia.Languages;
using ValviNia.UI;
using DG.Tweening;
using Redist.Core;
using UnityEngine;
using Zenject;
using TMPro;
using System.Globalization;

namespace ValviNia.Game.GUI
{
	public class ScoresCounterView : CounterView<ScoresCounter>
	{
		[SerializeField] private Material _outlinedMaterial;

		[Inject] private TextPool _pool;
		[Inject] private ViewDamaged _viewDamaged;

		/// <summary>
		/// Starts at 0, so the first signal shows the whole total as the gain.
		/// </summary>
		private float _prevValue;
		private float _originalSize;

		protected override void UpdateText() 
		{
			AmountText.text = Counter.Amount.ToString();
			// The font size is captured on every text refresh and serves as the resting size for
			// the bump.
			_originalSize = AmountText.fontSize;
		}

		protected override void OnEnable()
		{
			_viewDamaged.Listen(OnViewDamaged);
		}

		protected override void OnDisable()
		{
			_viewDamaged.Unlisten(OnViewDamaged);
		}

		private void OnCloneScaleComplete(TextMeshProUGUI clone, float score)
		{
			clone.DOFade(0f, .45f);
			clone.transform.DOLocalMoveY(AmountText.transform.localPosition.y, .3f, false)
				.SetEase(Ease.InBack)
				.OnComplete(() => OnCloneReach(clone, score));
		}

		private void OnCloneReach(TextMeshProUGUI clone, float score)
		{
			_pool.Despawn(clone);

			// Kept so the original material can be restored once the shrink finishes.
			var originalMaterial = AmountText.fontMaterial;
			if (Localization.CurrentLanguage != Language.Jp)
			{
				AmountText.fontMaterial = _outlinedMaterial;
			}

			AmountText.DoFontSize(PrimitivesExtensions.ToInt(_originalSize * 1.2f), .2f)
				.OnComplete(() =>
				{
					// The text switches to the new total at the peak of the bump.
					AmountText.text = score.ToString(CultureInfo.InvariantCulture);
					AmountText.DoFontSize(_originalSize, .2f)
						.OnComplete(() =>
						{
							AmountText.fontMaterial = originalMaterial;
						});
				});
		}

		private void OnViewDamaged(int scores)
		{
			var clone = _pool.Spawn(AmountText);
			// For example, a previous total of 120 and a new one of 150 make the copy show "30".
			ResetClone(clone, scores - _prevValue);

			_prevValue = scores;
			
			clone.transform.DOScale(1f, .2f)
				.SetEase(Ease.OutBack)
				.OnComplete(() => OnCloneScaleComplete(clone, scores));
		}

		private void ResetClone(TextMeshProUGUI clone, float amount)
		{
			// The copy starts 40 units below the counter and 1 unit further along z, at scale 0,
			// so DOScale grows it from nothing.
			clone.transform.localPosition = AmountText.transform.localPosition - new Vector3(0f, 40f, -1f);
			clone.transform.SetScale(0f);
			clone.text = amount.ToString(CultureInfo.InvariantCulture);
			clone.SetAlpha(1f);
			clone.gameObject.SetActive(true);
		}
	}
}
