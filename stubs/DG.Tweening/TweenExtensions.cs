// Stand-in for DOTween's chaining and control methods (TweenSettingsExtensions, TweenExtensions).
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			return t.SetLoops(loops, t.loopType);
		}

		// -1: infinite; 0 counts as 1.
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t.isSequenced) return t;
			t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
			t.loopType = loopType;
			return t;
		}

		// On a Sequence the delay becomes a prepended interval.
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t.isSequenced) return t;
			Sequence s = t as Sequence;
			if (s != null) s.DoPrependInterval(delay);
			else t.delay = delay;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onStart = action;
			return t;
		}

		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onStepComplete = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T From<T>(this T t) where T : Tweener
		{
			t.MakeFrom();
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			s.DoInsert(s.duration, t);
			return s;
		}

		// Starts at the same time as the last tween, callback or interval added.
		public static Sequence Join(this Sequence s, Tween t)
		{
			s.DoInsert(s.LastInsert, t);
			return s;
		}

		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			s.DoInsert(atPosition, t);
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.DoInsertCallback(s.duration, callback);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.DoAppendInterval(interval);
			return s;
		}

		public static Sequence PrependInterval(this Sequence s, float interval)
		{
			s.DoPrependInterval(interval);
			return s;
		}
	}

	public static class TweenExtensions
	{
		// complete: the tween first jumps to its end (OnComplete runs); not for infinite loops.
		public static void Kill(this Tween t, bool complete = false)
		{
			if (!t.active || t.isSequenced) return;
			if (complete) t.DoComplete();
			t.KillNow();
		}

		// Jumps to a time (delay excluded) without sequence callbacks; pauses unless andPlay.
		public static void Goto(this Tween t, float to, bool andPlay = false)
		{
			if (!t.active || t.isSequenced) return;
			t.elapsedDelay = t.delay;
			t.paused = !andPlay;
			t.GotoTime(to, false);
		}
	}
}
