/*
 * Base for damage patterns that spread outward from a node's cell in timed waves. A subclass
 * groups the children into Steps in FindSteps and draws the opening effect in FireExplosion. Run
 * then plays the track, damages the node itself and starts a coroutine chain that handles one step
 * per delay. The caller's callback fires once every step has reported that all its nodes are done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ValviNia.Extensions;
using ValviNia.Game.Explosions;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.SoundFX;
using static ValviNia.SoundFX.Sounds;
using Redist.Core;
using UnityEngine;

namespace ValviNia.Game.Destructions.Patterns
{
    public abstract class FromCenterPattern : IDamagePattern
    {
        protected readonly ExplosionLine.Pool ExplosionLines;
        protected readonly ExplosionFlash.Pool Flashes;
        private readonly Field.Field.View _view;
        private readonly MonoView _monoView;
        private readonly DamageVisualizer _damageVisualizer;

        /// <summary>
        /// FindSteps fills this queue and the coroutine chain drains it; each entry lists the
        /// children damaged together.
        /// </summary>
        protected Queue<List<DestroyNode>> Steps = new Queue<List<DestroyNode>>();

        protected FromCenterPattern(DamageVisualizer damageVisualizer, MonoView monoView,
            ExplosionLine.Pool explosionLines, ExplosionFlash.Pool flashes, Field.Field.View view)
        {
            _damageVisualizer = damageVisualizer;
            _monoView = monoView;
            ExplosionLines = explosionLines;
            Flashes = flashes;
            _view = view;
        }

        protected abstract void FireExplosion(ItemView item);

        protected virtual Track.Name Track
        {
            get { return ValviNia.SoundFX.Track.Name.None; }
        }

        public void Run(DestroyNode node, Action callback = null)
        {
            FindSteps(node);

            // count is taken before any step is dequeued, so it equals the number of step reports
            // to wait for.
            int passed = 0, count = Steps.Count;
            MatchSound.Add(Track);
            _damageVisualizer.VisualizeNodeDamage(node);
            if (count == 0)
            {
                callback.InvokeNotNull();
            }
            else
            {
                FireExplosion(_view[node.GetCachedCell().Item]);
                _monoView.StartCoroutine(VisualizeNextStep(0.05f, () =>
                {
                    // With three steps, the first two reports return here and the third one runs
                    // the rest.
                    if (++passed < count) return;
                    // This runs only after the last step. For a node with a target super type, the
                    // center view's item gets SetSuperType with its current type.
                    if (node.TargetSuperType != SuperType.Simple) node.CachedCell.With(c=>_view[c.Item].Item.As<ISuperable>()).IfNotNull(s=>s.SetSuperType(s.SuperType));
                    callback.InvokeNotNull();
                }));
            }
        }

        protected abstract void FindSteps(DestroyNode node);

        /// <summary>
        /// Each link waits for the delay, damages one whole step, then starts the next link, so
        /// with 0.05 the steps begin at about 0.05, 0.10 and 0.15 s. An empty queue ends the chain.
        /// </summary>
        private IEnumerator VisualizeNextStep(float delay, Action callback)
        {
            yield return new WaitForSeconds(delay);
            if (Steps.Count <= 0)
                yield break;
            var step = Steps.Dequeue();
            int visualized = 0;
            foreach (var node in step)
            {
                _damageVisualizer.SelectPatternAndDamage(node, () =>
                {
                    if (++visualized == step.Count)
                    {
                        if (callback != null) callback();
                    }
                });
            }
            _monoView.StartCoroutine(VisualizeNextStep(delay, callback));
        }
    }
}
