/*
 * Damages every child of a node at once after one short delay, opening with a flash and four
 * two-sided lines through the center.
 */
using ValviNia.Extensions;
using ValviNia.Game.Explosions;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.SoundFX;
using UnityEngine;

namespace ValviNia.Game.Destructions.Patterns
{
    public class SquareFromCenterPattern : FromCenterPattern
    {
        public SquareFromCenterPattern(DamageVisualizer damageVisualizer, MonoView monoView, ExplosionLine.Pool explosionLines, ExplosionFlash.Pool flashes, Field.Field.View view) : base(damageVisualizer, monoView, explosionLines, flashes, view)
        {
        }

        protected override Track.Name Track
        {
            get { return ValviNia.SoundFX.Track.Name.CrossExplode; }
        }

        /// <summary>
        /// The flash and all four lines share the item's parent and start at the item's position.
        /// The same two-sided line is turned by 0, −45, −90 and 45.
        /// </summary>
        protected override void FireExplosion(ItemView item)
        {
            var parent = item.transform.parent;
            var center = Flashes.Spawn();
            center.transform.SetParent(parent);
            center.Launch(item.Position);

            var explosion = ExplosionLines.Spawn();
            explosion.transform.SetParent(parent);
            explosion.LaunchTwoSide(item.Position);
            explosion = ExplosionLines.Spawn();
            explosion.transform.SetParent(parent);
            explosion.LaunchTwoSide(item.Position, -45);
            explosion = ExplosionLines.Spawn();
            explosion.transform.SetParent(parent);
            explosion.LaunchTwoSide(item.Position, -90);
            explosion = ExplosionLines.Spawn();
            explosion.transform.SetParent(parent);
            explosion.LaunchTwoSide(item.Position, 45);
        }

        protected override void FindSteps(DestroyNode node)
        {
            // A single step, so every child is damaged at once after the first delay. A square whose
            // cells were all claimed already queues none, as an empty step would never finish.
            if (node.Nodes.Count > 0) Steps.Enqueue(node.Nodes);
        }
    }
}
