/*
 * Makes a scene prop react to taps. Releasing the mouse over its collider plays its sound and the
 * next Spine animation in the list, and further taps are ignored until that animation completes.
 */
namespace ValviNia.Ambient
{
	using SoundFX;
	using Spine;
	using Spine.Unity;
	using UnityEngine;

	[RequireComponent(typeof(BoxCollider2D))]
	[RequireComponent(typeof(SkeletonAnimation))]
	public class AmbientItem : MonoBehaviour
	{
		private bool _playing;
		private SkeletonAnimation _animation;
		private int _animationNumber;
		[SerializeField]
		private string[] _animations = {"animation"};
		[SerializeField]
		private SoundFX.Track.Name _track = SoundFX.Track.Name.None;

		private void Awake()
		{
			_animation = GetComponent<SkeletonAnimation>();
		}

		private void Start()
		{
			_animation.AnimationState.Complete += OnTrackComplete;
		}

		private void OnDestroy()
		{
			_animation.AnimationState.Complete -= OnTrackComplete;
		}

		private void OnTrackComplete(TrackEntry trackEntry)
		{
			_playing = false;
		}

		private void OnMouseUp()
		{
			PlayAnimation();
		}

		private void PlaySound()
		{
			Sounds.Play(_track);
		}

		private void PlayAnimation()
		{
			if (_playing)
				return;
			
			// The sound plays even when the list is empty and no animation starts.
			PlaySound();
			
			if (_animations.Length <= 0)
				return;
			
			// Cycles in order and wraps: with two names, taps play the first, the second, then the
			// first again.
			if (_animationNumber >= _animations.Length)
				_animationNumber = 0;
			
			_playing = true;
			_animation.AnimationState.SetAnimation(0, _animations[_animationNumber++], false);
		}
	}
}
