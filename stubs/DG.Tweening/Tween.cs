// Stand-in for DOTween's tween classes (Tween, Tweener, Sequence): tweens advance by game time on engine frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal float delay;
		internal float elapsedDelay;
		// Time played (delay excluded), over all loops.
		internal double elapsed;
		// False until the tween is shown at a position (again after a rewind to 0).
		internal bool applied;
		internal bool startupDone;
		internal bool onStartFired;
		internal bool isComplete;
		internal bool active = true;
		internal bool isSequenced;
		internal bool paused;
		internal bool autoKill = true;
		internal UnityEngine.Object target;
		internal TweenCallback onStart;
		internal TweenCallback onStepComplete;
		internal TweenCallback onComplete;

		internal double FullDuration
		{
			get
			{
				if (duration <= 0) return 0;
				if (loops < 0) return double.PositiveInfinity;
				return (double)duration * loops;
			}
		}

		// Captures start values (tweeners) the first time the tween plays.
		internal abstract void Startup();

		// Shows the content at local position 'to' (yoyo already applied), coming from 'from'.
		internal abstract void Show(float from, float to, bool callbacks, bool fresh);

		internal virtual void KillNow()
		{
			active = false;
		}

		// One frame of a tween that is not inside a sequence.
		internal void Update(float deltaTime)
		{
			if (elapsedDelay < delay)
			{
				elapsedDelay += deltaTime;
				if (elapsedDelay < delay) return;
				deltaTime = elapsedDelay - delay;
				elapsedDelay = delay;
			}
			GotoTime(elapsed + deltaTime, true);
		}

		// Moves to a time (delay excluded). With callbacks: OnStart, OnStepComplete and sequence callbacks run.
		// OnComplete runs whenever the end is reached.
		internal void GotoTime(double to, bool callbacks)
		{
			if (!startupDone)
			{
				startupDone = true;
				Startup();
			}
			if (callbacks && !onStartFired)
			{
				onStartFired = true;
				if (!Call(onStart)) return;
			}
			double full = FullDuration;
			if (to > full) to = full;
			if (to < 0) to = 0;
			double from = elapsed;
			bool fresh = !applied;
			if (!fresh && to == from) return;
			applied = true;
			elapsed = to;
			int fromLoop, toLoop;
			float fromPos, toPos;
			Split(from, out fromLoop, out fromPos);
			Split(to, out toLoop, out toPos);
			if (to < from)
			{
				isComplete = false;
				applied = to > 0;
				Show(Map(fromLoop, fromPos), Map(toLoop, toPos), false, false);
				return;
			}
			for (int loop = fromLoop; loop < toLoop; loop++)
			{
				Show(Map(loop, fromPos), Map(loop, duration), callbacks, fresh);
				if (!active) return;
				if (callbacks && !Call(onStepComplete)) return;
				// Restart: the content goes back to its start before the next loop.
				Show(Map(loop, duration), Map(loop + 1, 0), false, false);
				if (!active) return;
				fromPos = 0;
				fresh = loopType == LoopType.Restart;
			}
			Show(Map(toLoop, fromPos), Map(toLoop, toPos), callbacks, fresh);
			if (!active) return;
			if (to >= full && !isComplete)
			{
				isComplete = true;
				if (callbacks && !Call(onStepComplete)) return;
				if (!Call(onComplete)) return;
				if (autoKill && !isSequenced) KillNow();
			}
		}

		internal void DoComplete()
		{
			if (!active || isSequenced || loops < 0) return;
			elapsedDelay = delay;
			GotoTime(FullDuration, false);
		}

		internal bool Call(TweenCallback callback)
		{
			if (callback != null)
			{
				// DOTween's safe mode: a throwing callback is logged and the tweens go on.
				try
				{
					callback();
				}
				catch (Exception e)
				{
					Debug.LogWarning("DOTween: an error inside a tween callback was skipped > " + e);
				}
			}
			return active;
		}

		private void Split(double time, out int loop, out float pos)
		{
			if (duration <= 0)
			{
				loop = loops > 0 ? loops - 1 : 0;
				pos = 0;
				return;
			}
			if (time >= FullDuration)
			{
				loop = loops - 1;
				pos = duration;
				return;
			}
			loop = (int)Math.Floor(time / duration);
			pos = (float)(time - (double)loop * duration);
		}

		private float Map(int loop, float pos)
		{
			return loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - pos : pos;
		}
	}

	public abstract class Tweener : Tween
	{
		public abstract Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1);

		// From(): the target jumps to the given value now and tweens back to its current value.
		internal abstract void MakeFrom();
	}

	public sealed class Sequence : Tween
	{
		private sealed class Item
		{
			public float position;
			public Tween tween;
			public TweenCallback callback;
		}

		private const float Eps = 1e-4f;

		private readonly List<Item> _items = new List<Item>();
		private float _lastInsert;

		internal Sequence()
		{
		}

		internal void DoInsert(float at, Tween t)
		{
			if (t == null || !t.active || t.isSequenced || t == this) return;
			at += t.delay;
			t.delay = t.elapsedDelay = 0;
			t.isSequenced = true;
			t.autoKill = false;
			if (t.loops < 0) t.loops = 1;
			_lastInsert = at;
			Add(new Item { position = at, tween = t });
			double end = at + t.FullDuration;
			if (end > duration) duration = (float)end;
		}

		internal void DoInsertCallback(float at, TweenCallback callback)
		{
			_lastInsert = at;
			Add(new Item { position = at, callback = callback });
			if (at > duration) duration = at;
		}

		internal float LastInsert
		{
			get { return _lastInsert; }
		}

		internal void DoAppendInterval(float interval)
		{
			_lastInsert = duration;
			duration += interval;
		}

		internal void DoPrependInterval(float interval)
		{
			foreach (Item item in _items)
				item.position += interval;
			duration += interval;
			_lastInsert = 0;
		}

		internal override void Startup()
		{
		}

		internal override void Show(float from, float to, bool callbacks, bool fresh)
		{
			if (to >= from)
			{
				// Items are kept sorted by position (stable), so they run in time order.
				// Eps absorbs float rounding between positions and summed frame times.
				for (int i = 0; i < _items.Count; i++)
				{
					Item item = _items[i];
					if (item.position > to + Eps) break;
					if (item.tween == null)
					{
						if (callbacks && (item.position > from + Eps || (fresh && item.position >= from)) && !Call(item.callback))
							return;
						continue;
					}
					Tween t = item.tween;
					double full = t.FullDuration;
					if (!t.active || from > item.position + full) continue;
					double time = to - item.position;
					t.GotoTime(time > full - Eps ? full : time, callbacks);
					if (!active) return;
				}
				return;
			}
			for (int i = _items.Count - 1; i >= 0; i--)
			{
				Item item = _items[i];
				Tween t = item.tween;
				if (t == null || !t.active || !t.startupDone || item.position > from) continue;
				t.GotoTime(to - item.position, false);
			}
		}

		internal override void KillNow()
		{
			base.KillNow();
			foreach (Item item in _items)
			{
				if (item.tween != null) item.tween.KillNow();
			}
		}

		private void Add(Item item)
		{
			int i = _items.Count;
			while (i > 0 && _items[i - 1].position > item.position) i--;
			_items.Insert(i, item);
		}
	}
}
