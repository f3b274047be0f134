/*
 * Plays damage over a group of nodes row by row, from row 7 down to row 0, with 0.1 seconds
 * between rows, and fires the callback once every node has finished. Run resets the shared group,
 * counter and callback, then starts a chain of coroutines on the MonoView. Each coroutine damages
 * one row and then starts the next.
 */
using System.Linq;
using ValviNia.Game.Explosions;
using Redist.Core;
using UnityEngine;

namespace ValviNia.Game.Destructions.Patterns
{
    public class VerticalRollPattern : IDamagePattern
    {
        /// <summary>
        /// Hosts the coroutines, since this class is not a MonoBehaviour.
        /// </summary>
        private readonly MonoView _monoView;
        private readonly DamageVisualizer _damageVisualizer;
        private readonly Field.Field.View _view;
        
        private DestroyNode _group;
        /// <summary>
        /// Counts nodes whose damage has completed; completions can arrive well after the last row
        /// has started.
        /// </summary>
        private int _visualized;

        public VerticalRollPattern(DamageVisualizer damageVisualizer, MonoView monoView, Field.Field.View view)
        {
            _damageVisualizer = damageVisualizer;
            _monoView = monoView;
            _view = view;
        }
        
        private event System.Action Callback;
        
        public void Run(DestroyNode node, System.Action callback = null)
        {
            Callback = callback;
            _group = node;
            _visualized = 0;
            // With no nodes nothing reports back, so the callback fires at once.
            if (_group.Nodes.Count == 0)
            {
                Callback?.Invoke();
                return;
            }
            StartVisualizeCoroutine(7);
        }

        private System.Collections.IEnumerator VisualizeNext(int j, float delay)
        {
            yield return new WaitForSeconds(delay);

            // The wait comes before this check, so rows 7 to 0 start at 0.0 through 0.7 seconds
            // and the chain stops 0.1 seconds later.
            if (j < 0)
            {
                yield break;
            }
            
            _group.Nodes.Where(node => node.CachedCell.Position.J == j).ForEach(n => _damageVisualizer.SelectPatternAndDamage(n, () =>
            {
                if (++_visualized >= _group.Nodes.Count)
                {
                    Callback?.Invoke();
                }
            }));

            // The next row starts without waiting for this row's damage to finish, so rows
            // overlap.
            StartVisualizeCoroutine(j - 1, 0.1f);
        }
        
        private void StartVisualizeCoroutine(int j, float delay = 0.0f)
        {
            _monoView.StartCoroutine(VisualizeNext(j, delay));
        }
    }
}
