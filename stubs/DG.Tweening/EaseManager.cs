// Stand-in for DOTween's ease curves (DG.Tweening.Core.Easing): the standard formulas of the eases src/ uses.
using System;

namespace DG.Tweening.Core.Easing
{
	public static class EaseManager
	{
		/// <summary>
		/// The overshoot is fixed here for every Back ease. DOTween uses 1.70158 only as the
		/// default and lets each tween set its own value.
		/// </summary>
		private const float Overshoot = 1.70158f;

		// t in 0..1, gives the eased fraction.
		internal static float Evaluate(Ease ease, float t)
		{
			const float c3 = Overshoot + 1;
			const float c2 = Overshoot * 1.525f;
			float u;
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InSine:
					return 1 - (float)Math.Cos(t * Math.PI / 2);
				case Ease.OutSine:
					return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutSine:
					return -((float)Math.Cos(Math.PI * t) - 1) / 2;
				case Ease.OutQuad:
					return 1 - (1 - t) * (1 - t);
				case Ease.InOutQuad:
					u = -2 * t + 2;
					return t < 0.5f ? 2 * t * t : 1 - u * u / 2;
				case Ease.OutCubic:
					u = 1 - t;
					return 1 - u * u * u;
				case Ease.InOutCubic:
					u = -2 * t + 2;
					return t < 0.5f ? 4 * t * t * t : 1 - u * u * u / 2;
				case Ease.OutCirc:
					return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
				case Ease.InBack:
					return c3 * t * t * t - Overshoot * t * t;
				case Ease.OutBack:
					u = t - 1;
					return 1 + c3 * u * u * u + Overshoot * u * u;
				case Ease.InOutBack:
					u = 2 * t;
					if (t < 0.5f) return u * u * ((c2 + 1) * u - c2) / 2;
					u -= 2;
					return (u * u * ((c2 + 1) * u + c2) + 2) / 2;
				default:
					return t;
			}
		}
	}
}
