/*
 * Base for paired model and view steps. UpdateModel applies the change, and UpdateView animates,
 * then runs its callback and the listeners added through OnViewComplete. The default UpdateView
 * completes at once.
 */
using System;
using ValviNia.Extensions;

namespace ValviNia.Game.Operations
{
    public abstract class Operation
    {
        private Action _viewCallback;

        public abstract void UpdateModel();

        public virtual void UpdateView(Action callback = null)
        {
            callback.InvokeNotNull();
            FireFinalCallback();
        }

        public virtual Operation OnViewComplete(Action callback)
        {
            // Listeners add up in one multicast delegate, and returning this allows chaining.
            _viewCallback += callback;

            return this;
        }

        /// <summary>
        /// Subclasses call this when their view work ends. Until then, OnViewComplete listeners do
        /// not run.
        /// </summary>
        protected void FireFinalCallback()
        {
            _viewCallback.InvokeNotNull();
        }
    }
}
