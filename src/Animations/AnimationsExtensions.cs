/*
 * Lets a DOTween tweener be wrapped as an Animation with extension-method syntax.
 */
using DG.Tweening;

namespace ValviNia.Animations
{
    public static class AnimationsExtensions
    {
        public static Animation ToAnimation(this Tweener tweener) 
        { 
            return DoAnimation.DoTween(tweener); 
        }
    }
}
