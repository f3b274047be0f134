// Stand-in for DOTween's generic tweener (DG.Tweening.Core.TweenerCore), its getter/setter delegates and plugin options.
using System;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	// Values are held as T1; T2 and TPlugOptions only keep DOTween's shape (T1 == T2 here).
	public sealed class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		private readonly DOGetter<T1> _getter;
		private readonly DOSetter<T1> _setter;
		private readonly Func<T1, T1, float, T1> _lerp;
		// Optional: turns (start, given end) into the end used, at startup (rotation modes).
		internal Func<T1, T1, T1> resolveEnd;
		internal T1 startValue;
		internal T1 endValue;

		internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T1 endValue, float duration, Func<T1, T1, float, T1> lerp)
		{
			_getter = getter;
			_setter = setter;
			_lerp = lerp;
			this.endValue = endValue;
			this.duration = duration;
		}

		public override Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1)
		{
			if (isSequenced) return this;
			if (newStartValue == null || newStartValue.GetType() != typeof(T2))
			{
				Debug.LogWarning("DOTween: ChangeValues: incorrect newStartValue type (is " + (newStartValue == null ? "null" : newStartValue.GetType().ToString()) + ", should be " + typeof(T2) + ")");
				return this;
			}
			if (newEndValue == null || newEndValue.GetType() != typeof(T2))
			{
				Debug.LogWarning("DOTween: ChangeValues: incorrect newEndValue type (is " + (newEndValue == null ? "null" : newEndValue.GetType().ToString()) + ", should be " + typeof(T2) + ")");
				return this;
			}
			startValue = (T1)newStartValue;
			endValue = (T1)newEndValue;
			startupDone = true;
			if (newDuration > 0) duration = newDuration;
			// Rewound to the start, still playing.
			elapsed = 0;
			isComplete = false;
			applied = true;
			Show(0, 0, false, false);
			return this;
		}

		internal override void MakeFrom()
		{
			if (startupDone) return;
			startupDone = true;
			T1 current = _getter();
			startValue = endValue;
			endValue = current;
			Set(startValue);
		}

		internal override void Startup()
		{
			startValue = _getter();
			if (resolveEnd != null) endValue = resolveEnd(startValue, endValue);
		}

		internal override void Show(float from, float to, bool callbacks, bool fresh)
		{
			if (to >= duration) Set(endValue);
			else if (to <= 0) Set(startValue);
			else Set(_lerp(startValue, endValue, EaseManager.Evaluate(ease, to / duration)));
		}

		private void Set(T1 value)
		{
			// A destroyed target is left alone (Unity Object == null).
			if ((object)target != null && target == null) return;
			try
			{
				_setter(value);
			}
			catch (Exception e)
			{
				// DOTween's safe mode: a tween whose target fails is killed with a warning.
				Debug.LogWarning("DOTween: a tween's target failed and the tween was killed > " + e);
				KillNow();
			}
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct NoOptions
	{
	}
}
