/*
 * Wraps the cat's Spine SkeletonAnimation together with an injected "Blocker" object. The
 * three-argument SetAnimation clears all tracks, starts the clip on track 0, and shows or hides
 * the blocker as asked; completing any track hides the blocker again. The other members work on a
 * chosen track without touching the blocker.
 */
using Redist.Core;
using Spine;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace ValviNia.MetaCat
{
    public class CatView : MonoBehaviour
    {
        private SkeletonAnimation _animation;

        [Inject(Id = "Blocker")] private GameObject _blocker;

        protected virtual void Start()
        {
            // The Complete handler is attached in Start, after Awake has fetched the
            // SkeletonAnimation.
            _animation.AnimationState.IfNotNull(s => s.Complete += OnTrackComplete);
        }
        
        protected virtual void OnDestroy()
        {
            _animation.AnimationState.IfNotNull(s => s.Complete -= OnTrackComplete);
        }

        protected virtual void OnTrackComplete(TrackEntry trackEntry)
        {
            _blocker.SetActive(false);
        }
        
        /// <summary>
        /// Queues the clip on track 0 after whatever is already playing, without looping and with
        /// no delay.
        /// </summary>
        public TrackEntry AddAnimation(string animationName) 
            => _animation.AnimationState.AddAnimation(0, animationName, false, 0);

        public TrackEntry SetAnimation(string animationName, int track) 
            => _animation.AnimationState.SetAnimation(track, animationName, false);

        public void Clear(int track) 
            => _animation.AnimationState.ClearTrack(track);

        public TrackEntry SetAnimation(string animationName, bool loop = false, bool blockControlls = true)
        {
            _blocker.SetActive(blockControlls);
            // Clearing every track first means the new clip on track 0 does not mix with clips
            // left on other tracks.
            _animation.AnimationState.ClearTracks();
            return _animation.AnimationState.SetAnimation(0, animationName, loop);
        }

        private void Awake()
        {
            _animation = GetComponent<SkeletonAnimation>();
        }
    }
}
