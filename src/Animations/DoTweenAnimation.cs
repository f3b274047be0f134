/*
 * Adapts a DOTween tweener to Animation, raising the base completion event when the tween
 * finishes.
 */
namespace ValviNia.Animations
{
    using DG.Tweening;

    public class DoTweenAnimation : Animation
    {
        public DoTweenAnimation(Tweener tweener)
        {
            tweener.OnComplete(this.FireComplete);
        }
    }
}
