// Stand-in for DOTween's UI and TextMesh Pro shortcut tweens (DOTweenModuleUI, ShortcutExtensionsTMPText).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class DOTweenModuleUI
	{
		/// <summary>
		/// Gives a float tweener, so ChangeValues takes floats here, unlike DOTween, whose
		/// DOAnchorPosX gives a Vector2 tweener with VectorOptions.
		/// </summary>
		public static TweenerCore<float, float, NoOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Create(() => target.anchoredPosition.x, x =>
			{
				Vector2 p = target.anchoredPosition;
				p.x = x;
				target.anchoredPosition = p;
			}, endValue, duration, ShortcutExtensions.FloatLerp(snapping), target);
		}

		public static TweenerCore<float, float, NoOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Create(() => target.anchoredPosition.y, y =>
			{
				Vector2 p = target.anchoredPosition;
				p.y = y;
				target.anchoredPosition = p;
			}, endValue, duration, ShortcutExtensions.FloatLerp(snapping), target);
		}

		public static TweenerCore<float, float, NoOptions> DOFade(this Graphic target, float endValue, float duration)
		{
			TweenerCore<float, float, NoOptions> t = DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration);
			t.target = target;
			return t;
		}

		public static TweenerCore<float, float, NoOptions> DOFade(this Image target, float endValue, float duration)
		{
			TweenerCore<float, float, NoOptions> t = DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration);
			t.target = target;
			return t;
		}

		public static TweenerCore<float, float, NoOptions> DOFillAmount(this Image target, float endValue, float duration)
		{
			if (endValue < 0) endValue = 0;
			else if (endValue > 1) endValue = 1;
			return DOTween.Create(() => target.fillAmount, v => target.fillAmount = v, endValue, duration, DOTween.LerpFloat, target);
		}
	}

	public static class ShortcutExtensionsTMPText
	{
		public static TweenerCore<float, float, NoOptions> DOFade(this TMP_Text target, float endValue, float duration)
		{
			TweenerCore<float, float, NoOptions> t = DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration);
			t.target = target;
			return t;
		}
	}
}
