/*
 * Damages a combination by first sliding its pieces onto the center cell and then damaging
 * everything at once. Run stores the node and the callback in fields. MoveAndDamage builds one
 * move per child that is not a near-damage target, and Mover plays them. OnMoveFinish then pushes
 * the moved views along z and hands over to SimpleDamage, which reports to the callback when every
 * child is done. An instance tracks one run at a time, since each Run overwrites the stored node
 * and callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Extensions;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;
using ValviNia.SoundFX;
using static ValviNia.SoundFX.Sounds;
using Redist.Core;
using UnityEngine;

namespace ValviNia.Game.Destructions.Patterns
{
    public class MoveToCenterPattern : IDamagePattern
    {
        private readonly DamageVisualizer _damageVisualizer;
        private readonly Move.Factory _move;
        private readonly Field.Field.View _view;

        /// <summary>
        /// Cleared at each Run, so moves from an earlier Run are not moved and offset again.
        /// </summary>
        private List<Move> _moves = new List<Move>();
        private DestroyNode _node;

        public MoveToCenterPattern(DamageVisualizer damageVisualizer, Move.Factory move, Field.Field.View view)
        {
            _damageVisualizer = damageVisualizer;
            _move = move;
            _view = view;
        }

        private event Action Callback;

        public void Run(DestroyNode node, Action callback = null)
        {
            _node = node;
            Callback = callback;
            _moves.Clear();
            // A SuperLong target uses the firework track; every other target uses the match track.
            MatchSound.Add(_node.TargetSuperType == SuperType.SuperLong
                ? Track.Name.FireworkExplode
                : Track.Name.MatchEffect);
            MoveAndDamage();
        }

        private void MoveAndDamage()
        {
            var center = _node.GetCell().Position;
            // The center view is shifted one unit toward −z before the other pieces arrive.
            _node.CachedCell.With(cell => _view[cell.Item])
                .IfNotNull(view => view.SetLocalPosition(view.transform.localPosition - Vector3.forward));

            // Near-damage targets stay where they are and are damaged in place.
            _node.Nodes.Where(n => !(n.CachedCell.Item is INearDamageTarget)).ForEach(n =>
            {
                n.CachedCell.With(cell => _view[cell.Item]).IfNotNull(view =>
                {
                    _moves.Add(_move.Create(view.Item, center));
                });
            });

            // With no pieces to move, the damage starts at once.
            if (_moves.Count > 0)
            {
                new Mover(_moves).UpdateView(OnMoveFinish, false);
            } else 
            {
                OnMoveFinish();
            }
        }

        private void SimpleDamage()
        {
            int visualized = 0;
            _damageVisualizer.VisualizeNodeDamage(_node);
            // Without children nothing reports back below, so the callback fires here.
            if (_node.Nodes.Count == 0) Callback.InvokeNotNull();
            foreach (var node in _node.Nodes)
            {
                _damageVisualizer.SelectPatternAndDamage(node, () =>
                {
                    if (++visualized == _node.Nodes.Count)
                    {
                        Callback.InvokeNotNull();
                    }
                });
            }
        }

        private void OnMoveFinish()
        {
            foreach (var m in _moves)
            {
				// Once the moves end, every moved view is pushed 50 units along +z.
				_view[m.ItemModel].transform.localPosition += Vector3.forward * 50;
            }
            SimpleDamage();
        }
    }
}
