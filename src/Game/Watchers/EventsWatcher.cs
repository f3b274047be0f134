using System;
using ValviNia.Achievements;
using ValviNia.Analytics;
using ValviNia.Game.Boosters;
using ValviNia.Game.Counters;
using ValviNia.Game.Signals;
using ValviNia.Model;
using Redist.Core;
using Zenject;

namespace ValviNia.Game.Watchers
{
    /// <summary>
    /// Reports game start and booster use to analytics and unlocks Bingo on a win with no moves
    /// left.
    /// </summary>
    public class EventsWatcher : IInitializable, IDisposable
    {
        private readonly BoosterUsed _boosterUsed;
        private readonly MovesCounter _movesCounter;
        private readonly TimeCounter _timeCounter;
        private readonly GameStart _gameStart;
        private readonly IWinDetector _winDetector;

        /// <summary>
        /// Both counters are optional; one that is not bound comes in as null.
        /// </summary>
        public EventsWatcher(BoosterUsed boosterUsed,[InjectOptional] TimeCounter timeCounter,[InjectOptional] MovesCounter movesCounter, GameStart gameStart, IWinDetector winDetector)
        {
            _boosterUsed = boosterUsed;
            _timeCounter = timeCounter;
            _movesCounter = movesCounter;
            _gameStart = gameStart;
            _winDetector = winDetector;
        }

        public void Initialize()
        {
            _gameStart.Listen(OnGameStart);
            _boosterUsed.Listen(OnBoosterUsed);
            _winDetector.OnWin += OnWin;
        }

        public void Dispose()
        {
            _gameStart.Unlisten(OnGameStart);
            _boosterUsed.Unlisten(OnBoosterUsed);
            _winDetector.OnWin -= OnWin;
        }

        private void OnWin()
        {
            // Compares against 0.1 instead of zero because Amount is compared as a float. A level
            // without a moves counter has no moves to run out of.
            if (_movesCounter != null && Math.Abs(_movesCounter.Amount) < 0.1f)
            {
                AchievementsManager.Unlock(Achievement.Kind.Bingo);
            }
        }

        private void OnGameStart()
        {
            Events.StartGame();
        }

        private void OnBoosterUsed(IBooster booster)
        {
            // Logs the remaining moves when a moves counter exists, otherwise the time counter's
            // amount.
            Events.UseItem(booster.Type, Root.Player.Boosters.TotalBoostersUsed, (_movesCounter == null ? _timeCounter.Amount : _movesCounter.Amount).ToInt());
        }
    }
}
