/*
 * Damages every child of a node at the same moment, drawing a line from the center item to each
 * child's item after a flash at the center. The node's own damage and the track start before the
 * children. The callback fires when the last child reports, or right away when there are none.
 */
using System;
using ValviNia.Extensions;
using ValviNia.Game.Explosions;
using ValviNia.Game.Field;
using ValviNia.SoundFX;
using static ValviNia.SoundFX.Sounds;

namespace ValviNia.Game.Destructions.Patterns
{
    public class SuperLongPattern : IDamagePattern
    {
        private readonly ExplosionLine.Pool _explosionLines;
        private readonly Field.Field.View _view;
        private readonly DamageVisualizer _damageVisualizer;
        private readonly ExplosionFlash.Pool _flashes;

        public SuperLongPattern(ExplosionLine.Pool explosionLines, DamageVisualizer damageVisualizer,
            ExplosionFlash.Pool flashes, Field.Field.View view)
        {
            _explosionLines = explosionLines;
            _damageVisualizer = damageVisualizer;
            _flashes = flashes;
            _view = view;
        }

        public void Run(DestroyNode node, Action callback = null)
        {
            var visualized = 0;
            var nodes = node.Nodes;
            var cell = node.GetCachedCell();
            var item = _view[cell.Item];

            var parent = item.transform.parent;
            var center = _flashes.Spawn();
            center.transform.SetParent(parent);
            center.Launch(item.Position);

            _damageVisualizer.VisualizeNodeDamage(node);

            MatchSound.Add(Track.Name.SuperlongExplode);
            if (nodes.Count == 0)
            {
                callback.InvokeNotNull();
                return;
            }
            // All lines and child damage start in this one loop, so every child begins in the same
            // frame.
            foreach (var n in nodes)
            {
                var childCell = n.GetCachedCell();
                var childItem = _view[childCell.Item];

                var explosion = _explosionLines.Spawn();
                explosion.transform.SetParent(childItem.transform.parent);
                explosion.Launch(item.Position, childItem.Position);
                _damageVisualizer.SelectPatternAndDamage(n, () =>
                {
                    // The callback waits for every child, the last one included.
                    if (++visualized != nodes.Count) return;
                    if (callback != null) callback();
                });
            }
        }
    }
}
