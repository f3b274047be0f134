/*
 * Decides when to show praise texts during a cascade. Each combinations signal raises a streak
 * that the views-stable signal resets to 0. A qualifying combination queues a pair of the current
 * streak and an approval index. While the queue is not empty, each damage signal adds to a damage
 * count, and an entry is shown through ApprovalView when that count equals the entry's streak.
 * Listeners are attached in Initialize and removed in Dispose.
 */
using System.Collections.Generic;
using ValviNia.Game.Combinations;
using ValviNia.Game.Signals;
using ValviNia.Signals;
using Zenject;

namespace ValviNia.Game.Approval
{
    public class ApprovalWatcher : IInitializable, System.IDisposable
    {
        private readonly CombinationsFound _combinationsFound;
        private readonly ViewDamaged _viewDamaged;
        private readonly ViewsStable _viewsStable;
        private readonly ApprovalView _view;

        private int _streak;

        /// <summary>
        /// Counts damage signals since the queue last emptied, and it is compared with the queued
        /// streak values.
        /// </summary>
        private int _damageStreak;

        /// <summary>
        /// The key is the streak at which the entry was queued, and the value is the index passed
        /// to ApprovalView.Show.
        /// </summary>
        private List<KeyValuePair<int, int>> _queue = new List<KeyValuePair<int, int>>();

        public ApprovalWatcher(CombinationsFound combinationsFound, ViewsStable viewsStable, ApprovalView view, ViewDamaged viewDamaged)
        {
            _combinationsFound = combinationsFound;
            _viewsStable = viewsStable;
            _view = view;
            _viewDamaged = viewDamaged;
        }

        public void Initialize()
        {
            _viewDamaged.Listen(OnViewDamaged);
            _combinationsFound.Listen(OnCombinationsFound);
            _viewsStable.Listen(OnFieldStable);
        }
        
        public void Dispose()
        {
            _viewDamaged.Unlisten(OnViewDamaged);
            _combinationsFound.Unlisten(OnCombinationsFound);
            _viewsStable.Unlisten(OnFieldStable);
        }

        private void OnViewDamaged(int score)
        {
            // Damage is not counted while nothing is queued, so the count starts from zero for the
            // next queued entry.
            if (_queue.Count <= 0)
            {
                return;
            } 
            _damageStreak++;

            for (int i = 0; i < _queue.Count; i++)
            {
                var item = _queue[i];
                if (item.Key != _damageStreak)
                {
                    continue;
                }
                _view.Show(item.Value);
                _queue.Remove(item);

                if (_queue.Count > 0) continue;
                // The count is reset only once the queue is empty. For example, an entry queued at
                // streak 4 is shown on the fourth damage signal, and the count then returns to 0.
                _damageStreak = 0;
            }
        }
        
        private void OnFieldStable()
        {
            _streak = 0;
        }

        private void OnCombinationsFound(CombinationsContainer container)
        {
            _streak++;

            // The first branch that matches wins. For example, streak 7 with Candypocalypse queues
            // 4, not 3. A streak below 4 with neither special case queues nothing.
            if (container.Combinations.ContainsKey(CombinationType.SwapDoubleSuperLong))
            {
                _queue.Add(new KeyValuePair<int, int>(_streak, 5));
            }
            else if (container.Candypocalypse)
            {
                _queue.Add(new KeyValuePair<int, int>(_streak, 4));
            }
            else if (_streak >= 6)
            {
                _queue.Add(new KeyValuePair<int, int>(_streak, 3));
            }
            else if (_streak >= 5)
            {
                _queue.Add(new KeyValuePair<int, int>(_streak, 2));
            }
            else if (_streak >= 4)
            {
                _queue.Add(new KeyValuePair<int, int>(_streak, 1));
            }
        }
    }
}
