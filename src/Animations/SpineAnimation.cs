/*
 * Starts a named Spine animation on track 0 and reports the next completion on that skeleton's
 * animation state through the base completion event, then stops listening.
 */
namespace ValviNia.Animations
{
    using Spine;
    using Spine.Unity;

    public class SpineAnimation : Animation
    {
        private SkeletonAnimation _target;

        public SpineAnimation(SkeletonAnimation target, string animationName, bool loop)
        {
            this._target = target;
            target.AnimationState.Complete += this.FireOnCompleteOnce;
            target.AnimationState.SetAnimation(0, animationName, loop);
        }

        private void FireOnCompleteOnce(TrackEntry trackEntry)
        {
            // Unsubscribes first, so later loops or other completions on the same state don't fire
            // this animation again.
            this._target.AnimationState.Complete -= this.FireOnCompleteOnce;
            this.FireComplete();
        }
    }
}
