/*
 * Global queue that shows popups one at a time. Add starts showing only when idle, and passing
 * ShowNext as each popup's completion callback pulls the next popup when the current one has
 * returned.
 */
using System;
using System.Collections.Generic;

namespace ValviNia.UI.Windows
{
    public static class PopupQueue
    {
#region Private vars
        private static Queue<Popup> _queue = new Queue<Popup>();
        private static bool _showing;
#endregion

#region Public
        public static void Add(Popup popup)
        {
            _queue.Enqueue(popup);
            if(!_showing)
            {
                ShowNext();
            }
        }
#endregion

#region Private
        static void ShowNext()
        {
            if(_queue.Count <= 0)
            {
                // An empty queue marks the queue idle, so the next Add starts showing again.
                _showing = false;
                return;
            }

            _showing = true;
            Popup next = _queue.Dequeue();
            next.ShowNext(ShowNext);
        }
#endregion
    }
}
