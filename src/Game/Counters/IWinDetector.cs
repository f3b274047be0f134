/*
 * Win detector with an OnWin event and a Win method.
 */
using System;

namespace ValviNia.Game.Counters
{
    public interface IWinDetector
    {
        event Action OnWin;
        void Win();
    }
}
