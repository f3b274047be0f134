/*
 * Damages a node's children one by one, 0.02 s apart, through a chain of coroutines. Run queues
 * the children in a field, and each link damages the next child and starts the following link. A
 * shared counter fires the callback when all children have reported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ValviNia.Extensions;
using Redist.Core;
using UnityEngine;

namespace ValviNia.Game.Destructions.Patterns
{
    public class SequentialPattern : IDamagePattern
    {
        private readonly MonoView _monoView;
        private readonly Field.Field.View _view;
        private readonly DamageVisualizer _damageVisualizer;
        private Queue<DestroyNode> _nodes;

        public SequentialPattern(DamageVisualizer damageVisualizer, MonoView monoView, Field.Field.View view)
        {
            _damageVisualizer = damageVisualizer;
            _monoView = monoView;
            _view = view;
        }

        /// <summary>
        /// The node's own cell is not damaged here, only its children.
        /// </summary>
        public void Run(DestroyNode node, Action callback = null)
        {
            _nodes = node.Nodes.ToQueue();
            int visualized = 0;
            // With no children nothing reports back, so the callback fires at once.
            if (node.Nodes.Count == 0)
            {
                callback.InvokeNotNull();
                return;
            }
            _monoView.StartCoroutine(VisualizeNext(0.02f, () =>
            {
                if (++visualized == node.Nodes.Count)
                {
                    callback.InvokeNotNull();
                }
            }));
        }

        /// <summary>
        /// With four children, the damage starts at about 0.02, 0.04, 0.06 and 0.08 s; the chain
        /// stops when the queue is empty.
        /// </summary>
        private IEnumerator VisualizeNext(float delay, Action callback)
        {
            yield return new WaitForSeconds(delay);
            if (_nodes.Count <= 0) yield break;
            _damageVisualizer.SelectPatternAndDamage(_nodes.Dequeue(), callback);
            _monoView.StartCoroutine(VisualizeNext(delay, callback));
        }
    }
}
