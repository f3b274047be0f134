/*
 * Posts the results of each finished game to the leaderboards. On GameOver it posts the round's
 * score to the Classic board. It then adds that score to the player's stored running total and
 * posts the total to the Global board. When a TimeCounter is bound, it also posts the total time
 * to the Time board. Each post result is drawn on screen for ten seconds.
 */
using System;
using ValviNia.Game.Counters;
using ValviNia.Game.Signals;
using ValviNia.Model;
using ValviNia.Tools;
using Mitaro.Obscuring;
using Redist.Core;
using Zenject;

namespace ValviNia.Social
{
    public class LeaderboardsWatcher : IInitializable, IDisposable
    {
        private GameOver _gameOver;
        private TimeCounter _timeCounter;
        private ScoresCounter _scoresCounter;

        /// <summary>
        /// TimeCounter is optional, so modes without one still post both score boards and skip only
        /// the Time board.
        /// </summary>
        public LeaderboardsWatcher([InjectOptional] TimeCounter timeCounter, ScoresCounter scoresCounter, GameOver gameOver)
        {
            _gameOver = gameOver;
            _scoresCounter = scoresCounter;
            _timeCounter = timeCounter;
        }

        public void Initialize()
        {
            _gameOver.Listen(OnGameOver);
        }

        public void Dispose()
        {
            _gameOver.Unlisten(OnGameOver);
        }

        private void OnGameOver()
        {
            var scores = _scoresCounter.Amount.ToInt();

            Leaderboards.Post(LeaderboardsType.Classic, scores, success => GuiDrawer.Draw((success ? "Success " : "Fail ") + "posting " + scores + " scores").DestroyAfter(10));

            // The total is raised before the Global post and regardless of the Classic result, so
            // it includes this round: for example, 1200 stored plus 300 scored posts 1500.
            Root.Player.TotalPoints = (CryptedInt) ((int) Root.Player.TotalPoints + scores);

            Leaderboards.Post(LeaderboardsType.Global, (int) Root.Player.TotalPoints, success => GuiDrawer.Draw((success ? "Success " : "Fail ") + "posting " + Root.Player.TotalPoints + " scores").DestroyAfter(10));

            if (_timeCounter == null)
                return;

            Leaderboards.Post(LeaderboardsType.Time, _timeCounter.TotalTime, success => GuiDrawer.Draw((success ? "Success " : "Fail ") + "posting " + _timeCounter.TotalTime + " time").DestroyAfter(10));
        }
    }
}
