/*
 * Spreads damage across a node's children in waves by their distance along J from the center cell.
 * A flash and a vertical line effect open the run.
 */
using System.Collections.Generic;
using ValviNia.Extensions;
using ValviNia.Game.Explosions;
using ValviNia.Game.Field;
using ValviNia.Game.Items.View;
using ValviNia.SoundFX;

namespace ValviNia.Game.Destructions.Patterns
{
    public class VerticalFromCenterPattern : FromCenterPattern
    {
        public VerticalFromCenterPattern(DamageVisualizer damageVisualizer, MonoView monoView, ExplosionLine.Pool explosionLines, ExplosionFlash.Pool flashes, Field.Field.View view) : base(damageVisualizer, monoView, explosionLines, flashes, view)
        {
        }

        protected override Track.Name Track
        {
            get { return ValviNia.SoundFX.Track.Name.VerticalExplode; }
        }

        /// <summary>
        /// Step k holds the children whose J is offset−k or offset+k, with k running up to
        /// FIELD_HEIGHT − 1. For a center with J = 4, step 0 takes J 4 and step 1 takes J 3 and 5.
        /// Empty steps are skipped, so every queued step gets a report.
        /// </summary>
        protected override void FindSteps(DestroyNode node)
        {
            var offset = node.CachedCell.Position.J;
            for (var step = 0; step < Constants.FIELD_HEIGHT; step++)
            {
                var stepNodes = new List<DestroyNode>();
                foreach (var n in node.Nodes)
                {
                    var cell = n.GetCachedCell();
                    if (cell.Position.J != offset - step && cell.Position.J != offset + step) continue;
                    stepNodes.Add(n);
                }
                if (stepNodes.Count > 0) Steps.Enqueue(stepNodes);
            }
        }

        /// <summary>
        /// The flash and the line share the item's parent. The flash is placed at the item's
        /// position, and the line uses the item's I.
        /// </summary>
        protected override void FireExplosion(ItemView item)
        {
            var parent = item.transform.parent;
            var center = Flashes.Spawn();
            center.transform.SetParent(parent);
            center.Launch(item.Position);

            var explosion = ExplosionLines.Spawn();
            explosion.transform.SetParent(parent);
            explosion.LaunchVertical(item.Position.I);
        }
    }
}
