/*
 * Loss detector with an OnLose event, a float Amount and a Lose method.
 */
using System;
using ValviNia.Model;


namespace ValviNia.Game.Counters
{
    public interface ILoseDetector : IChangable
    {
        event Action OnLose;
        float Amount { get; }
        void Lose();
    }
}
