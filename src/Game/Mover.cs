/*
 * Runs a batch of Moves together and calls one callback after every view move has reported back.
 */
using System;
using System.Collections.Generic;
using ValviNia.Extensions;
using ValviNia.Game.Items.View;
using ValviNia.SoundFX;
using Zenject;

namespace ValviNia.Game
{
    public class Mover
    {
        private Action _callback;
        private List<Move> _moves;
        private int _movesDone;


        public Mover(List<Move> moves)
        {
            _moves = moves;
        }

        public void UpdateView(Action callback = null, bool playOutBack = false)
        {
            // The counter and callback are stored on the Mover and reset on each call.
            _movesDone = 0;
            _callback = callback;

            _moves.ForEach(move =>
            {
                move.UpdateView(OnMoveFinish, playOutBack);
            });
        }

        public void UpdateModel()
        {
            _moves.ForEach(move => move.UpdateModel());
        }


        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();

            foreach (var move in _moves)
            {
                builder.Append(move + "\n");
            }

            return builder.ToString();
        }

        private void OnMoveFinish()
        {
            // The callback runs only when the count equals the number of moves, so an empty list
            // never calls it.
            if (++_movesDone == _moves.Count && _callback != null)
                _callback();
        }
    }
}
