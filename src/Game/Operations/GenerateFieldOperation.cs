/*
 * Builds a new field. UpdateModel seeds Random and has the generator fill the model. UpdateView
 * creates the views once, plays a sound, and reveals the cells diagonal by diagonal starting from
 * the far corner. The constructor also listens for FieldGenerateComplete once, to log and keep the
 * seed that was used.
 */
using System;
using System.Collections.Generic;
using ValviNia.Extensions;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.Game.Signals;
using ValviNia.SoundFX;
using DG.Tweening;
using Zenject;

namespace ValviNia.Game.Operations
{
    public class GenerateFieldOperation : Operation
    {
        private readonly Field.Field.View _view;
        private readonly Field.Field _field;
        private readonly FieldGenerateComplete _generateComplete;
        private readonly Generator _generator;
        private readonly Operator _operator;

        /// <summary>
        /// -1 selects a seed from Environment.TickCount. After the first completion signal it holds
        /// Random.Seed.
        /// </summary>
        private int _seed;
        private bool _viewReady;
        private List<List<Coords>> _diagonals = new List<List<Coords>>();

        public GenerateFieldOperation(Generator generator, FieldGenerateComplete generateComplete, Operator @operator, Field.Field.View view, Field.Field field, [Inject(Id = "SEED")] int seed)
        {
            _generator = generator;
            _operator = @operator;
            _view = view;
            _field = field;
            _seed = seed;
            _generateComplete = generateComplete;
            // OnGenerateComplete unsubscribes itself, so only the first completion signal updates
            // the seed.
            _generateComplete.Listen(OnGenerateComplete);
            PrepareDiagonals();
        }

        public override void UpdateModel()
        {
            _operator.AddToVisualization(this);
            Random.InitState(_seed == -1 ? Environment.TickCount : _seed);
            _generator.GenerateModel();
        }

        public override void UpdateView(Action callback = null)
        {
            GenerateView();
            Sounds.Play(Track.Name.UpdateField);
            AnimateAppearence(callback);
        }

        public void GenerateView()
        {
            // The flag lets UpdateView and outside callers of GenerateView build the views at most
            // once per operation.
            if (_viewReady)
                return;

            _viewReady = true;
            _generator.GenerateView();
        }

        /// <summary>
        /// Same anti-diagonal layout as in ClearFieldOperation: sums of coords from 0 upward,
        /// restricted to the field.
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

        private void AnimateAppearence(Action callback = null)
        {
            var counter = 0;
            var sequence = DOTween.Sequence();

            // Walks from the last diagonal, at the corner farthest from (0,0), toward the origin.
            for (var i = _diagonals.Count - 1; i >= 0; i--)
            {
                var diagonal = _diagonals[i];
                foreach (var coords in diagonal)
                {
                    var cell = _field[coords];
                    // The k-th diagonal from the end gets a delay of k * 0.05 s, so the third one
                    // starts at 0.10 s.
                    var delay = counter;
                    
                    // Join starts the item and bottom tweens of a cell together, each with its own
                    // delay, inside one sequence.
                    sequence.Join(AppearanceVisualization.Visualize(_view[cell.Item]).Sequence.SetDelay(delay * 0.05f))
                        .Join(AppearanceVisualization.Visualize(_view[cell.Bottom]).Sequence.SetDelay(delay * 0.05f));
                }

                counter++;
            }
            // An appended callback runs after every joined tween has finished.
            sequence.AppendCallback(() =>
            {
                callback.InvokeNotNull();
                FireFinalCallback();
            });
        }

        private void OnGenerateComplete()
        {
            _seed = Random.Seed;
            UnityEngine.Debug.Log("Generate completed with seed " + _seed);
            _generateComplete.Unlisten(OnGenerateComplete);
        }

        public class Factory : Factory<GenerateFieldOperation>
        {
        }
    }
}
