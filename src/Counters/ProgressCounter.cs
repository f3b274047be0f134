/*
 * Keeps the player's level in step with progress points. On each points change it recomputes the
 * level with Levels.PointsToLevel and, when the level differs, stores it and raises OnChange. It
 * also adds the number of levels gained to three achievements.
 */
using System;
using ValviNia.Achievements;
using ValviNia.Extensions;
using ValviNia.Model;
using Redist.Core;
using Zenject;

namespace ValviNia.Counters
{
    public class ProgressCounter : IChangable, IInitializable, IDisposable
    {
        public int Amount => Root.Player.Progress.Points;

        public event Action OnChange;

        public void Initialize()
        {
            Root.Player.Progress.PointsChanged += OnDataChanged;
        }

        public void Dispose()
        {
            Root.Player.Progress.PointsChanged -= OnDataChanged;
        }

        private void OnDataChanged(int points)
        {
            UpdateLevel();
        }

        private void UpdateLevel()
        {
            if (Root.Player.Progress.Points <= 0)
                return;

            var level = Levels.PointsToLevel(Root.Player.Progress.Points);

            var currentLevel = Root.Player.Progress.Level;

            var levelsDif = level - currentLevel;

            // From level 1 one extra step is counted, so going from 1 to 3 increments each
            // achievement by 3 rather than 2.
            if (currentLevel == 1) levelsDif++;

            if (Root.Player.Progress.Level == level)
                return;

            Root.Player.Progress.Level = level;
            OnChange.InvokeNotNull();

            // A level that went down is still stored and reported, but it adds nothing to the
            // achievements.
            if (levelsDif <= 0)
                return;

            AchievementsManager.Increment(Achievement.Kind.FirstSteps, levelsDif);
            AchievementsManager.Increment(Achievement.Kind.JustTheBeginning, levelsDif);
            AchievementsManager.Increment(Achievement.Kind.NewChallengesAhead, levelsDif);
        }
    }
}
