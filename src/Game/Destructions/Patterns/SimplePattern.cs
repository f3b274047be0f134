/*
 * Damages a node and all its children at the same moment, with no delay and no effect.
 */
using System;
using ValviNia.Extensions;

namespace ValviNia.Game.Destructions.Patterns
{
    public class SimplePattern : IDamagePattern
    {
        private readonly DamageVisualizer _damageVisualizer;

        public SimplePattern(DamageVisualizer damageVisualizer)
        {
            _damageVisualizer = damageVisualizer;
        }

        private event Action Callback;

        public void Run(DestroyNode node, Action callback = null)
        {
            Callback = callback;
            // The extra one counts the node's own damage. With two children the callback fires on
            // the third report, whatever order the reports come in.
            int count = node.Nodes.Count + 1, visualized = 0;
            _damageVisualizer.VisualizeNodeDamage(node, () =>
            {
                if (++visualized == count)
                {
                    Callback.InvokeNotNull();
                }
            });
            node.Nodes.ForEach(n =>
            {
                _damageVisualizer.SelectPatternAndDamage(n, ()=>
                {
                    if (++visualized == count)
                    {
                        Callback.InvokeNotNull();
                    }
                });
            });
        }
    }
}
