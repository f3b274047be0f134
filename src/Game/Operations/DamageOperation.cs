/*
 * Damages a list of destroy nodes in the model, captures the score, and fires DamageDealt. The
 * view runs one damage visualization per node. After the last one reports back it calls the
 * caller's callback, the final callback, and then ViewDamaged with the captured score.
 */
using System;
using System.Collections.Generic;
using ValviNia.Extensions;
using ValviNia.Game.Counters;
using ValviNia.Game.Destructions;
using ValviNia.Game.Signals;
using Redist.Core;
using Zenject;

namespace ValviNia.Game.Operations
{
    public class DamageOperation : Operation
    {
        private readonly DamageDealt _dealt;
        private readonly ViewDamaged _viewDamaged;
        private readonly ScoresCounter _scoresCounter;
        private readonly DamageVisualizer _damageVisualizer;
        private readonly List<DestroyNode> _nodes;
        private readonly Operator _operator;

        private int _scores;

        private DamageOperation(List<DestroyNode> nodes, DamageVisualizer damageVisualizer, Operator @operator, DamageDealt dealt, ViewDamaged viewDamaged, ScoresCounter scoresCounter)
        {
            _operator = @operator;
            _dealt = dealt;
            _viewDamaged = viewDamaged;
            _scoresCounter = scoresCounter;
            _nodes = nodes;
            _damageVisualizer = damageVisualizer;
        }

        public override void UpdateModel()
        {
            _operator.AddToVisualization(this);

            foreach (var node in _nodes)
            {
                node.Damage();
            }

            // Read after the nodes are damaged but before DamageDealt handlers run.
            _scores = _scoresCounter.Amount;
            _dealt.Fire();
        }

        public override void UpdateView(Action callback = null)
        {
            // A local counter for each UpdateView call. With an empty node list no visualization
            // reports back, so nothing completes.
            var visualized = 0;

            foreach (var node in _nodes)
            {
                _damageVisualizer.SelectPatternAndDamage(node, () =>
                {
                    if (++visualized != _nodes.Count)
                        return;

                    callback.InvokeNotNull();
                    FireFinalCallback();
                    _viewDamaged.Fire(_scores);
                });
            }
        }

        public class Factory : Factory<List<DestroyNode>, DamageOperation>
        {

        }
    }
}
