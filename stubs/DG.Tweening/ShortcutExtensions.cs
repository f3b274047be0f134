// Stand-in for DOTween's shortcut tweens on engine objects (ShortcutExtensions and the Audio, Sprite, Physics2D modules).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static TweenerCore<Vector3, Vector3, NoOptions> DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Create(() => target.localScale, v => target.localScale = v, endValue, duration, DOTween.LerpVector3, target);
		}

		public static TweenerCore<Vector3, Vector3, NoOptions> DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		// Single-axis shortcuts change only their axis; the others are read fresh on every update.
		public static TweenerCore<float, float, NoOptions> DOScaleX(this Transform target, float endValue, float duration)
		{
			// Gives a float tweener, so ChangeValues takes floats here, unlike DOTween, whose
			// single-axis shortcuts give a Vector3 tweener with VectorOptions and take Vector3
			// values.
			return DOTween.Create(() => target.localScale.x, x =>
			{
				Vector3 v = target.localScale;
				v.x = x;
				target.localScale = v;
			}, endValue, duration, DOTween.LerpFloat, target);
		}

		public static TweenerCore<float, float, NoOptions> DOScaleY(this Transform target, float endValue, float duration)
		{
			return DOTween.Create(() => target.localScale.y, y =>
			{
				Vector3 v = target.localScale;
				v.y = y;
				target.localScale = v;
			}, endValue, duration, DOTween.LerpFloat, target);
		}

		public static TweenerCore<Vector3, Vector3, NoOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Create(() => target.position, v => target.position = v, endValue, duration, Vector3Lerp(snapping), target);
		}

		public static TweenerCore<Vector3, Vector3, NoOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Create(() => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3Lerp(snapping), target);
		}

		public static TweenerCore<float, float, NoOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Create(() => target.localPosition.x, x =>
			{
				Vector3 v = target.localPosition;
				v.x = x;
				target.localPosition = v;
			}, endValue, duration, FloatLerp(snapping), target);
		}

		public static TweenerCore<float, float, NoOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Create(() => target.localPosition.y, y =>
			{
				Vector3 v = target.localPosition;
				v.y = y;
				target.localPosition = v;
			}, endValue, duration, FloatLerp(snapping), target);
		}

		// Euler angles; Fast takes the shortest way on each axis, WorldAxisAdd turns by endValue from the current rotation.
		public static TweenerCore<Vector3, Vector3, NoOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			// Euler angles are lerped component by component and written back through eulerAngles
			// here, unlike DOTween, whose DORotate gives a Quaternion tweener with
			// QuaternionOptions.
			TweenerCore<Vector3, Vector3, NoOptions> t = DOTween.Create(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, DOTween.LerpVector3, target);
			t.resolveEnd = RotationEnd(mode);
			return t;
		}

		public static TweenerCore<Vector3, Vector3, NoOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			TweenerCore<Vector3, Vector3, NoOptions> t = DOTween.Create(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, DOTween.LerpVector3, target);
			t.resolveEnd = RotationEnd(mode);
			return t;
		}

		public static TweenerCore<float, float, NoOptions> DOFade(this AudioSource target, float endValue, float duration)
		{
			if (endValue < 0) endValue = 0;
			else if (endValue > 1) endValue = 1;
			return DOTween.Create(() => target.volume, v => target.volume = v, endValue, duration, DOTween.LerpFloat, target);
		}

		public static TweenerCore<float, float, NoOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			TweenerCore<float, float, NoOptions> t = DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration);
			t.target = target;
			return t;
		}

		/// <summary>
		/// The body's position is set directly each update here, unlike DOTween, which moves a
		/// Rigidbody2D through MovePosition and gives a Vector2 tweener.
		/// </summary>
		public static TweenerCore<float, float, NoOptions> DOMoveY(this Rigidbody2D target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Create(() => target.position.y, y =>
			{
				Vector2 p = target.position;
				p.y = y;
				target.position = p;
			}, endValue, duration, FloatLerp(snapping), target);
		}

		// Kills the tweens started on this target; gives how many.
		public static int DOKill(this Component target, bool complete = false)
		{
			return TweenRunner.KillTarget(target, complete);
		}

		private static Func<Vector3, Vector3, float, Vector3> Vector3Lerp(bool snapping)
		{
			if (!snapping) return DOTween.LerpVector3;
			return (a, b, f) =>
			{
				Vector3 v = DOTween.LerpVector3(a, b, f);
				return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
			};
		}

		internal static Func<float, float, float, float> FloatLerp(bool snapping)
		{
			if (!snapping) return DOTween.LerpFloat;
			return (a, b, f) => (float)Math.Round(DOTween.LerpFloat(a, b, f));
		}

		private static Func<Vector3, Vector3, Vector3> RotationEnd(RotateMode mode)
		{
			if (mode == RotateMode.WorldAxisAdd)
				return (start, by) => new Vector3(start.x + by.x, start.y + by.y, start.z + by.z);
			return (start, end) => new Vector3(start.x + Shortest(end.x - start.x), start.y + Shortest(end.y - start.y), start.z + Shortest(end.z - start.z));
		}

		// An angle difference brought into -180..180.
		private static float Shortest(float delta)
		{
			delta %= 360f;
			if (delta > 180f) delta -= 360f;
			else if (delta < -180f) delta += 360f;
			return delta;
		}
	}
}
