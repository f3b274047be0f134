// Stand-in for Spine's Animation (spine-csharp): a named clip. There is no skeleton art here, so every
// clip lasts a fixed placeholder time.
namespace Spine
{
	public class Animation
	{
		// Placeholder length of every animation, in seconds of game time.
		internal const float PlaceholderDuration = 1f;

		public Animation(string name)
		{
			Name = name;
			Duration = PlaceholderDuration;
		}

		public string Name { get; private set; }

		public float Duration { get; private set; }
	}
}
