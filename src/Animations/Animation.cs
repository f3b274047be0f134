/*
 * Base class for animations. Subclasses call FireComplete when they finish, which sets Complete
 * and runs the handlers added through OnComplete. OnComplete returns the same animation, so calls
 * can be chained.
 */
using System;
using ValviNia.Extensions;

namespace ValviNia.Animations
{
    /// <summary>
    /// Анимация
    /// </summary>
    public abstract class Animation
    {
        public bool Complete { get; private set; }
        event Action CompleteEvent;

        protected Animation() { }
        
        public Animation OnComplete(Action onComplete)
        {
            CompleteEvent += onComplete;
            return this;
        }

        protected void FireComplete()
        {
            Complete = true;
            CompleteEvent.InvokeNotNull();
        }
    }
}
