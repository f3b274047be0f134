/*
 * After each field generation outside TimeTrial mode, when GameParameters.Multiplier is at least
 * 34, opens ZeroReplaysWindow and makes the level lose if the window closes with false. A true
 * result, or either early return, leaves play going.
 */
using ValviNia.Game.Counters;
using ValviNia.Game.Signals;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Shop;
using Zenject;

namespace ValviNia.Game.Watchers
{
    public class ZeroReplaysWatcher : IInitializable, System.IDisposable
    {
        private readonly FieldGenerateComplete _generateComplete;
        private readonly ILoseDetector _lose;

        public ZeroReplaysWatcher(FieldGenerateComplete generateComplete, ILoseDetector lose)
        {
            _generateComplete = generateComplete;
            _lose = lose;
        }

        public void Initialize()
        {
            _generateComplete.Listen(OnGenerateComplete);
        }

        public void Dispose()
        {
            _generateComplete.Unlisten(OnGenerateComplete);
        }

        private void OnGenerateComplete()
        {
            if (GameParameters.Mode == GameMode.TimeTrial)
            {
                return;
            }

            if (GameParameters.Multiplier < 34)
            {
                return;
            }

            WindowsManager.Open<ZeroReplaysWindow>().OnClose(OnWindowClose);
        }

        private void OnWindowClose(bool result)
        {
            // Only a false result ends the game, through the lose detector.
            if (result)
            {
                return;
            }

            _lose.Lose();
        }
    }
}
