/*
 * Fills each given cell with a generated item in the model. When visualized, it places the spawned
 * views directly at the given local positions with no tween, so both callbacks fire at once.
 */
using System;
using System.Collections.Generic;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;
using ValviNia.SoundFX;
using UnityEngine;

namespace ValviNia.Game.Operations
{
    public class SpawnOperation : Operation
    {
        /// <summary>
        /// Keyed by spawn position, so Add throws if two cells in _coords share the same Vector3.
        /// </summary>
        private readonly Dictionary<Vector3, Item> _spawnedItems = new Dictionary<Vector3, Item>();
        private readonly Dictionary<Coords, Vector3> _coords;
        private readonly Generator _generator;
        private readonly Operator _operator;

        public SpawnOperation(Dictionary<Coords, Vector3> coords, Generator generator, Operator @operator)
        {
            _coords = coords;
            _generator = generator;
            _operator = @operator;
        }
        
        public override void UpdateModel()
        {
            _operator.AddToVisualization(this);
            foreach (var pair in _coords)
            {
                _spawnedItems.Add(pair.Value, _generator.FillCell(pair.Key).Item);
            }
        }

        public override void UpdateView(Action callback = null)
        {
            var j = 0;
            // Holds one flag per column index J. The first item seen in each column plays the fall
            // sound, 0.1 s after the previous sound: items in columns 2, 2 and 5 give sounds at 0
            // s and 0.1 s.
            var jays = new bool[Constants.FIELD_HEIGHT];
            foreach (var pair in _spawnedItems)
            {
                var x = pair.Value.Position.J;
                if (!jays[x])
                {
                    Sounds.PlayWithDelay(Track.Name.ItemFall, (j++) * 0.1f);
                    jays[x] = true;
                }
                _generator.SpawnView(pair.Value).BecomeVisible().SetLocalPosition(pair.Key);
            }
            // FireFinalCallback runs before the caller's callback here, which is the reverse of
            // the swap and shuffle operations.
            FireFinalCallback();
            callback?.Invoke();
        }

        public class Factory : Zenject.Factory<Dictionary<Coords, Vector3>, SpawnOperation> {}
    }
}
