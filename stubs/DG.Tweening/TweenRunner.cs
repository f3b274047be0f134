// Stand-in for DOTween's update loop: the engine stand-in calls Tick once a frame.
using System.Collections.Generic;

namespace DG.Tweening
{
	internal static class TweenRunner
	{
		// Tweens and sequences that play on their own (not inside a sequence), in creation order.
		private static readonly List<Tween> Tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			Tweens.Add(tween);
		}

		internal static void Tick(float deltaTime)
		{
			if (Tweens.Count == 0) return;
			// Tweens made during this tick start on the next one.
			Tween[] now = Tweens.ToArray();
			foreach (Tween t in now)
			{
				if (!t.active || t.isSequenced || t.paused) continue;
				if ((object)t.target != null && t.target == null)
				{
					t.KillNow();
					continue;
				}
				t.Update(deltaTime);
			}
			Tweens.RemoveAll(t => !t.active || t.isSequenced);
		}

		// A new start of the engine (Engine.Reset) drops every tween.
		internal static void Clear()
		{
			Tweens.Clear();
		}

		// Kills the playing tweens of a target (DOKill); gives how many.
		internal static int KillTarget(UnityEngine.Object target, bool complete)
		{
			int count = 0;
			foreach (Tween t in Tweens.ToArray())
			{
				if (!t.active || t.isSequenced || (object)t.target != (object)target) continue;
				if (complete) t.DoComplete();
				t.KillNow();
				count++;
			}
			return count;
		}
	}
}
