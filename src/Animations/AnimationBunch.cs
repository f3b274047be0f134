/*
 * Groups animations and completes once every appended animation is complete, checking each time
 * one finishes. With nothing appended, nothing in this class triggers completion.
 */
using System.Collections.Generic;
using System.Linq;

namespace ValviNia.Animations
{
    /// <summary>
    /// Связка анимаций
    /// </summary>
    public class AnimationBunch : Animation
    {
        readonly List<Animation> _subAnimations;

        public AnimationBunch()
        {
            _subAnimations = new List<Animation>();
        }

        public AnimationBunch Append(Animation other)
        {
            _subAnimations.Add(other.OnComplete(OnSubAnimationComplete));
            return this;
        }

        void OnSubAnimationComplete()
        {
            if (_subAnimations.Any(a => !a.Complete))
            {
                return;
            }
            FireComplete();
        }
    }
}
