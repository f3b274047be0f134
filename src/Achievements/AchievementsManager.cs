/*
 * Holds the enabled achievements in a static dictionary keyed by kind and exposes static calls to
 * unlock, set, increment or reset them, reporting an analytics event and raising
 * AchievementUnlocked when one unlocks. The constructor fills the dictionary, so static calls made
 * before construction find nothing and return. Zenject calls Initialize to load progress from the
 * player's serialized string, Tick to save about a second after a change, and Dispose to save once
 * more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Analytics;
using ValviNia.Model.Legacy.JSON;
using static ValviNia.Model.Root;
using Redist.Core;
using UnityEngine;
using Zenject;

namespace ValviNia.Achievements
{
    /// <summary> Achievements manager. </summary>
    public class AchievementsManager : IInitializable, IDisposable, ITickable
    {
        /// <summary>
        /// Static so gameplay code can call in without a reference; each construction replaces it
        /// wholesale.
        /// </summary>
        private static Dictionary<Achievement.Kind, Achievement> _achievements = new Dictionary<Achievement.Kind, Achievement>();
        /// <summary>
        /// Set false by Unlock, Set and Increment; Tick saves and sets it back to true.
        /// </summary>
        private static bool _flushed = true;

        /// <summary>
        /// Seconds accumulated while a change is waiting to be saved.
        /// </summary>
        private double _timer;

        #region Constructors
        public AchievementsManager(IEnumerable<Achievement> achievements)
        {
            // Drops disabled records and keys the rest by Type; two enabled records of the same
            // kind make ToDictionary throw.
            _achievements = achievements.Where(x => x.Enabled).ToDictionary(item => item.Type, item => item);
        }
        #endregion

        #region Properties
        public static List<Achievement> Achievements
        {
            get { return _achievements.Values.ToList(); }
        }
        #endregion

        #region Events
        public static event Action<Achievement.Kind> AchievementUnlocked;
        #endregion

        #region Static
        public static void Unlock(Achievement.Kind kind)
        {
            if (!_achievements.ContainsKey(kind))
            {
                return;
            }

            var achievement = _achievements[kind];

            if (achievement.Unlocked)
            {
                return;
            }

            achievement.Unlocked = true;
            _flushed = false;
            FireUnlocked(kind);
        }

        public static void Set(Achievement.Kind kind, int value)
        {
            if (!_achievements.ContainsKey(kind))
            {
                return;
            }

            var achievement = _achievements[kind] as IncrementalAchievement;

            if (achievement == null || achievement.Unlocked)
            {
                return;
            }

            achievement.Current = value;
            _flushed = false;

            // Reaching or passing Total unlocks: with Total 10, Set(kind, 10) or Set(kind, 12)
            // unlocks, while Set(kind, 9) only stores 9.
            if (achievement.Current < achievement.Total)
            {
                return;
            }

            achievement.Unlocked = true;
            FireUnlocked(kind);
        }

        public static void Increment(Achievement.Kind kind, int value = 1)
        {
            if (!_achievements.ContainsKey(kind))
            {
                return;
            }

            var achievement = _achievements[kind] as IncrementalAchievement;

            if (achievement == null || achievement.Unlocked)
            {
                return;
            }

            // For example Current 7 plus value 3 reaches 10 and unlocks when Total is 10.
            achievement.Current += value;
            _flushed = false;

            if (achievement.Current < achievement.Total)
            {
                return;
            }

            achievement.Unlocked = true;
            FireUnlocked(kind);
        }

        /// <summary>
        /// Zeroes the counter of an incremental achievement that is still locked; unlocked and
        /// plain achievements keep their state.
        /// </summary>
        public static void Reset(Achievement.Kind kind)
        {
            if (!_achievements.ContainsKey(kind))
            {
                return;
            }

            var achievement = _achievements[kind];

            if (achievement.Unlocked)
            {
                return;
            }

            (achievement as IncrementalAchievement).IfNotNull(x => x.Current = 0);
        }

        public static bool IsUnlocked(Achievement.Kind kind)
        {
            if (!_achievements.ContainsKey(kind))
            {
                return false;
            }

            return _achievements.ContainsKey(kind) && _achievements[kind].Unlocked;
        }

        public static Achievement GetAchievement(Achievement.Kind type)
        {
            return _achievements.ContainsKey(type) ? _achievements[type] : null;
        }
        #endregion

        #region Initialization
        public void Initialize()
        {
            Read(Player.Achievements.Serialized);
        }

        public void Dispose()
        {
            Write();
        }
        #endregion

        #region Tick
        public void Tick()
        {
            if (_flushed)
            {
                return;
            }

            // Only pending changes advance the timer, so one write about a second after the first
            // change also covers any changes made meanwhile; at 60 frames per second that is about
            // 60 ticks.
            _timer += Time.deltaTime;

            if (_timer < 1.0)
            {
                return;
            }

            _timer = 0.0;
            Write();
            _flushed = true;
        }
        #endregion

        #region Implementation
        private static void FireUnlocked(Achievement.Kind kind)
        {
            Events.Achievement(kind.ToString());

            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(kind);
            }
        }

        /// <summary>
        /// Applies each saved entry to the record whose kind matches its "type" number; entries for
        /// disabled or absent kinds are skipped, and a null or empty string leaves every record at
        /// its defaults.
        /// </summary>
        private void Read(string dataSerialized)
        {
            if (string.IsNullOrEmpty(dataSerialized))
            {
                return;
            }

            var json = new JSON(dataSerialized);
            var achievements = json.ToArray<JSON>("achievements");

            foreach (var item in achievements)
            {
                var kind = (Achievement.Kind) item.ToInt("type");

                if (!_achievements.ContainsKey(kind))
                {
                    continue;
                }

                _achievements[kind].Read(item);
            }
        }

        /// <summary>
        /// Replaces the player's saved string with all enabled records, so entries for disabled
        /// kinds are not carried forward.
        /// </summary>
        private void Write()
        {
            var json = new JSON
            {
                ["achievements"] = _achievements.Values.Select(achievement => achievement.Write()).ToArray()
            };

            Player.Achievements.Serialized = json.Serialized;
        }
        #endregion
    }

    /// <summary> Achievements installer. </summary>
    public class Installer : Installer<Installer>
    {
        /// <summary>
        /// NonLazy creates the manager at startup, and BindInterfacesAndSelfTo registers it as
        /// IInitializable, ITickable and IDisposable so Zenject drives Initialize, Tick and
        /// Dispose.
        /// </summary>
        public override void InstallBindings()
        {
            Container.Bind<AchievementsDatabase>().FromResource("AchievementsDatabase").AsSingle();
            Container.Bind<IEnumerable<Achievement>>().FromMethod(GetAchievements);
            Container.BindInterfacesAndSelfTo<AchievementsManager>().AsSingle().NonLazy();
        }

        private IEnumerable<Achievement> GetAchievements(InjectContext injectContext)
        {
            var db = Container.Resolve<AchievementsDatabase>();
            return db.Achievements.Concat(db.Incremental.Cast<Achievement>());
        }
    }
}
