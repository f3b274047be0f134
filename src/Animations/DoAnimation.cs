/*
 * Static factories create a bunch, a DOTween-backed animation and a Spine-backed animation; the
 * last two are returned as the base Animation type.
 */
using DG.Tweening;
using Spine.Unity;

namespace ValviNia.Animations
{
    public class DoAnimation
    {
        public static AnimationBunch Bunch() { return new AnimationBunch(); }
        public static Animation DoTween(Tweener tweener) { return new DoTweenAnimation(tweener); }
        public static Animation Spine(SkeletonAnimation target, string animationName, bool loop) { return new SpineAnimation(target, animationName, loop); }
    }
}
