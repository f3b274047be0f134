/*
 * Empties the field model, then animates every cell's item and bottom shrinking and fading away in
 * a sweep along anti-diagonals. Clear returns a flat array of the cells before clearing, and
 * UpdateView reads it, so UpdateModel must run first. Each diagonal starts DELAY seconds after the
 * previous one. Completion fires after every cell has reported its item, so it depends on the
 * diagonals covering the whole field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Extensions;
using ValviNia.Game.GUI;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.SoundFX;
using DG.Tweening;
using Redist.Core;
using UnityEngine;
using Zenject;
using ValviNia.Game.Destructions;
using Object = UnityEngine.Object;

namespace ValviNia.Game.Operations
{
    public class ClearFieldOperation : Operation
    {
        private const float DELAY = 0.05f;
        /// <summary>
        /// The target count for completion: one item callback per cell, empty cells included.
        /// </summary>
        private const int ITEMS_COUNT = Constants.FIELD_WIDTH * Constants.FIELD_HEIGHT;

        private readonly Field.Field.View _view;
        private readonly Field.Field _model;
        private readonly Operator _operator;

        private int _visualized;
        private int _counter;

        private Cell[] _cachedModel;
        private List<List<Coords>> _diagonals = new List<List<Coords>>();

        public ClearFieldOperation(Operator @operator, Field.Field.View view, Field.Field model)
        {
            _operator = @operator;
            _view = view;
            _model = model;
            PrepareDiagonals();
        }

        public override void UpdateModel()
        {
            _operator.AddToVisualization(this);
            _cachedModel = _model.Clear();
        }

        public override void UpdateView(Action callback = null)
        {
            _counter = 0;
            _visualized = 0;
            foreach (var diagonal in _diagonals)
            {
                foreach (var coords in diagonal)
                {
                    // Row-major index. With a width of 8, coords (3, 2) map to 2 * 8 + 3 = 19.
                    var cell = _cachedModel[coords.J * Constants.FIELD_WIDTH + coords.I];
                    cell.Bottom.IfNotNull(i => Disappear(_view[i]));
                    Disappear(_view[cell.Item], () =>
                    {
                        // Only item callbacks are counted; bottoms are not. A cell with no item
                        // view counts at once.
                        if (++_visualized < ITEMS_COUNT) return;
                        FireFinalCallback();
                        callback.InvokeNotNull();
                    });
                }

                // Disappear reads _counter while building tweens, so every cell on one diagonal
                // shares the same delay.
                _counter++;
            }
        }

        private void Disappear(ItemView item, Action callback = null)
        {
            if (item == null)
            {
                callback.InvokeNotNull();
                return;
            }

            // The fade starts one step after the scale on the same diagonal. Diagonal 2 scales
            // from 0.10 s and fades from 0.15 s, and both take 0.7 s.
            item.gameObject.DoFade(1, 0, 0.7f).SetDelay(_counter * DELAY + DELAY);
            // Scaling to Vector3.forward flattens x and y to zero. The view is released only when
            // this tween completes.
            item.transform.DOScale(Vector3.forward, 0.7f).SetEase(Ease.InBack).SetDelay(_counter * DELAY)
                .OnComplete(() =>
                {
                    item.RequestRelease();
                    callback.InvokeNotNull();
                });
        }

        /// <summary>
        /// Builds anti-diagonals over a square with the longer side, dropping coords outside the
        /// field and empty lines. For 3x3 the first loop gives {(0,0)}, {(1,0),(0,1)},
        /// {(2,0),(1,1),(0,2)}. The second loop gives {(2,1),(1,2)}, then {(2,2)}.
        /// </summary>
        private void PrepareDiagonals()
        {
            var perimeter = Math.Max(Constants.FIELD_WIDTH, Constants.FIELD_HEIGHT);

            for (var i = 0; i < perimeter; i++)
            {
                var line = new List<Coords>();
                for (var j = 0; j <= i; j++)
                    if (Field.Field.AreCoordsCorrect(i - j, j))
                        line.Add(new Coords(i - j, j));

                if (line.Count > 0)
                    _diagonals.Add(line);
            }

            for (var i = perimeter - 2; i >= 0; i--)
            {
                var line = new List<Coords>();
                for (var j = 0; j <= i; j++)
                    if (Field.Field.AreCoordsCorrect(perimeter - j - 1, perimeter - (i - j) - 1))
                        line.Add(new Coords(perimeter - j - 1, perimeter - (i - j) - 1));

                if (line.Count > 0)
                    _diagonals.Add(line);
            }
        }

        public class Factory : Factory<ClearFieldOperation>
        {

        }
    }
}
