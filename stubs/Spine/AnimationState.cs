// Stand-in for Spine's AnimationState (spine-csharp): plays named animations on tracks. Each animation
// lasts Animation.PlaceholderDuration (1 s) of game time, then raises Complete (entry first, then state);
// a looping one raises Complete every second, a non-looping one once, after which the next queued
// animation of that track starts. Advanced by SkeletonAnimation's Update.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		private readonly List<TrackEntry> _tracks = new List<TrackEntry>();

		public AnimationState()
		{
			TimeScale = 1f;
		}

		public event TrackEntryDelegate Complete;

		public float TimeScale { get; set; }

		// Replaces what plays on the track and drops what was queued there.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var entry = new TrackEntry(animationName, loop, 0f);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		// Queues after the last entry of the track (an empty track starts it at once); delay <= 0 counts
		// from the end of that entry.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			var last = trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
			if (last == null)
				return SetAnimation(trackIndex, animationName, loop);

			while (last.next != null)
				last = last.next;

			if (delay <= 0)
			{
				var duration = last.AnimationEnd;
				delay += last.Loop
					? duration * (1 + (int)(last.trackTime / duration))
					: (duration > last.trackTime ? duration : last.trackTime);
			}

			var entry = new TrackEntry(animationName, loop, delay);
			last.next = entry;
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			if (trackIndex < _tracks.Count)
				_tracks[trackIndex] = null;
		}

		public void ClearTracks()
		{
			_tracks.Clear();
		}

		internal void Update(float deltaTime)
		{
			deltaTime *= TimeScale;
			if (deltaTime <= 0)
				return;

			// Entries set by event handlers during this update start counting on the next one.
			var current = _tracks.ToArray();
			for (var i = 0; i < current.Length; i++)
			{
				var entry = current[i];
				if (entry == null || !IsCurrent(i, entry))
					continue;

				var before = entry.trackTime;
				entry.trackTime += deltaTime;
				var end = entry.AnimationEnd;
				var completions = 0;
				if (entry.Loop)
					completions = (int)(Floor(entry.trackTime / end) - Floor(before / end));
				else if (before < end && entry.trackTime >= end)
					completions = 1;

				for (var c = 0; c < completions; c++)
				{
					entry.OnComplete();
					if (Complete != null)
						Complete(entry);
					if (!IsCurrent(i, entry))
						break;
				}

				// The queued entry starts once this one has played for its delay.
				var next = entry.next;
				if (next != null && IsCurrent(i, entry) && entry.trackTime >= next.delay)
				{
					next.trackTime = entry.trackTime - next.delay;
					_tracks[i] = next;
				}
			}
		}

		private void SetCurrent(int trackIndex, TrackEntry entry)
		{
			while (_tracks.Count <= trackIndex)
				_tracks.Add(null);
			_tracks[trackIndex] = entry;
		}

		private bool IsCurrent(int trackIndex, TrackEntry entry)
		{
			return trackIndex < _tracks.Count && _tracks[trackIndex] == entry;
		}

		private static float Floor(float value)
		{
			return (float)System.Math.Floor(value);
		}
	}
}
