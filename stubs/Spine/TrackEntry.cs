// Stand-in for Spine's TrackEntry (spine-csharp): one animation playing or queued on a track.
namespace Spine
{
	public class TrackEntry
	{
		// Lower-case field as in spine-csharp (src reads trackEntry.animation in the same assembly).
		internal Animation animation;
		internal float trackTime;
		internal float delay;
		internal TrackEntry next;

		internal TrackEntry(string animationName, bool loop, float delay)
		{
			animation = new Animation(animationName);
			Loop = loop;
			this.delay = delay;
		}

		public event AnimationState.TrackEntryDelegate Complete;

		public Animation Animation
		{
			get { return animation; }
		}

		public bool Loop { get; private set; }

		public float AnimationEnd
		{
			get { return animation.Duration; }
		}

		// Time within the clip: wraps when looping, stays at the end otherwise.
		public float AnimationTime
		{
			get
			{
				if (Loop)
					return trackTime % AnimationEnd;

				return trackTime < AnimationEnd ? trackTime : AnimationEnd;
			}
		}

		internal void OnComplete()
		{
			if (Complete != null)
				Complete(this);
		}
	}
}
