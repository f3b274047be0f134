/*
 * Converts between progress points and player levels, and grants a reward for each level the
 * player reaches. Levels 2 through 9 start at the fixed thresholds in _hardCoded, and later levels
 * start at 2000 × 1.25^(level − 2) points. The reward table is indexed by level and is read by
 * GiveReward and, through the indexer, by other classes. Initialize and Dispose attach and detach
 * OnLevelChanged. Any rewrite by InitializeOnPlatform affects only rewards granted or read after
 * it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Configurations;
using ValviNia.Extensions.Zenject;
using ValviNia.Model;
using ValviNia.Sprites;
using Mitaro.Obscuring;
using JetBrains.Annotations;
using Redist.Core;
using UnityEngine;
using Zenject;

namespace ValviNia.Counters
{
    public class Levels : IInitializable, IDisposable, IPlatformDependent
    {
        /// <summary>
        /// Starting points for levels 2 to 9, in rising order. PointsToLevel relies on that order,
        /// and the largest value, 9537, is where both methods switch to the formula.
        /// </summary>
        private static readonly List<int> _hardCoded = new List<int> { 250, 560, 1000, 1500, 1900, 3000, 4500, 9537 };

        /// <summary>
        /// The entry at index N is the reward for reaching level N, so level 1 gives nothing.
        /// Unlock entries carry -1, which GiveReward never reads.
        /// </summary>
        private readonly List<KeyValuePair<Reward, int>> _rewards = new List<KeyValuePair<Reward, int>>
        {
            new KeyValuePair<Reward, int>(Reward.None, 0),
            new KeyValuePair<Reward, int>(Reward.None, 0),
            new KeyValuePair<Reward, int>(Reward.UnlockTurner, -1),
            new KeyValuePair<Reward, int>(Reward.Turner, 3),
            new KeyValuePair<Reward, int>(Reward.UnlockPin, -1),
            new KeyValuePair<Reward, int>(Reward.Pin, 3),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.Lives, 1),
            new KeyValuePair<Reward, int>(Reward.UnlockTimeTrial, -1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.Lives, 1),
            new KeyValuePair<Reward, int>(Reward.Lives, 1),
            new KeyValuePair<Reward, int>(Reward.UnlockBlender, -1),
            new KeyValuePair<Reward, int>(Reward.Blender, 3),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.UnlockWheel, -1),
            new KeyValuePair<Reward, int>(Reward.Lives, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.FreeSpin, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.Lives, 5),
            new KeyValuePair<Reward, int>(Reward.Lives, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.FreeSpin, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.Lives, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.Lives, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.FreeSpin, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 200),
            new KeyValuePair<Reward, int>(Reward.Lives, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.Lives, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.Lives, 5),
            new KeyValuePair<Reward, int>(Reward.FreeSpin, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.Lives, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.Lives, 10),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.FreeSpin, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.Lives, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.FreeSpin, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.Lives, 1),
            new KeyValuePair<Reward, int>(Reward.Coins, 50),
            new KeyValuePair<Reward, int>(Reward.Coins, 500),
        };

        /// <summary>
        /// A negative level or one past the table yields the default pair, with Value 0, instead of
        /// throwing.
        /// </summary>
        public KeyValuePair<Reward, int> this [int level] => level < 0 || level >= _rewards.Count ? default (KeyValuePair<Reward, int>) : _rewards[level];

        [ProvideSprite]
        public enum Reward
        {
            /// <summary>
            /// -1 keeps None out of the 0-based values of Coins through FreeSpin, which are cast to
            /// Resource.Type by number.
            /// </summary>
            None = -1,
            Coins,
            Lives,
            Pin,
            Blender,
            Turner,
            FreeSpin,
            UnlockTurner,
            UnlockPin,
            UnlockBlender,
            UnlockTimeTrial,
            UnlockWheel
        }

        public static int PointsToLevel(int points)
        {
            // A level is reached only when the points exceed its threshold. With 600 points, 250
            // and 560 are passed, the last passed index is 1, and the level is 1 + 2 = 3. Exactly
            // 560 points still gives level 2.
            if (points < _hardCoded.Max())
            {
                if (_hardCoded.Any(x => x < points)) return _hardCoded.FindLastIndex(x => points > x) + 2;
                return 1;
            }

            // From 9537 up, this counts levels while the next level's threshold is still below the
            // points. For 9537 it stops at 8, because LevelToPoints(9) is not below 9537. For
            // 10000 it stops at 9, because level 10 needs about 11921.
            var level = 0;
            while (LevelToPoints(level + 1) < points) level++;
            return level;
        }

        public static int LevelToPoints(int level)
        {
            if (level <= 1) return 0;
            if (level - 2 < _hardCoded.Count) return _hardCoded[level - 2];
            // For level 10 this is 1.25^8 × 2000 ≈ 11920.9 before ToInt.
            return (Math.Pow(1.25d, (level - 2)) * 2000d).ToInt();
        }

        public void Initialize()
        {
            Root.Player.Progress.LevelChanged += OnLevelChanged;            
        }

        public void Dispose()
        {
            Root.Player.Progress.LevelChanged -= OnLevelChanged;            
        }

        public void InitializeOnPlatform([NotNull] Config.Platform type)
        {
            switch (type)
            {
                // Every Lives reward becomes Coins worth 150 per life, so Lives 5 becomes Coins
                // 750. No Lives entries remain afterwards, so a second call changes nothing.
                case Config.Platform.GameRoomPaid:
                    for (var level = 0; level < _rewards.Count; level++)
                    {
                        var pair = _rewards[level];
                        if (pair.Key != Reward.Lives)
                            continue;
                        _rewards[level] = new KeyValuePair<Reward, int>(Reward.Coins, 150 * pair.Value);
                    }

                    break;
            }
        }

        private void GiveReward(int level)
        {
            if (level < 0 || level >= _rewards.Count) return;
            
            var type = _rewards[level].Key;
            var value = _rewards[level].Value;

            // Unlock rewards only clear a Locked flag, and resource rewards go through
            // Resource.AddModel. UnlockTimeTrial only writes a log line.
            switch (type)
            {
                case Reward.None:
                    return;
                
                case Reward.UnlockTurner:
                    Root.Player.Boosters.Turner.Locked = false;
                    break;

                case Reward.UnlockPin:
                    Root.Player.Boosters.Pin.Locked = false;
                    break;

                case Reward.UnlockBlender:
                    Root.Player.Boosters.Blender.Locked = false;
                    break;

                case Reward.Coins:
                case Reward.Lives:
                case Reward.Pin:
                case Reward.Blender:
                case Reward.Turner:
                case Reward.FreeSpin:
                    // The cast maps by number, so these members must line up with the matching
                    // Resource.Type members.
                    Resource.AddModel((Resource.Type) type, value);
                    break;

                case Reward.UnlockWheel:
                    Root.Player.Wheel.Locked = false;
                    break;
                
                case Reward.UnlockTimeTrial:
                    Debug.Log($"reward = {type}");
                    break;
            }
        }

        /// <summary>
        /// Grants every index after PreviousLevel through newLevel. For example, going from 3 to 5
        /// grants 4 and 5.
        /// </summary>
        private void OnLevelChanged(int newLevel)
        {
            CryptedInt levelBefore = Root.Player.Progress.PreviousLevel;

            var dif = newLevel - levelBefore;
            
            // A drop or no change returns before PreviousLevel is written. So after the level
            // falls, levels up to the old PreviousLevel are not granted again on the way back up.
            if (dif <= 0)
                return;

            for (var count = levelBefore + 1; count <= newLevel; count++)
            {
               GiveReward(count); 
            }

            Root.Player.Progress.PreviousLevel = newLevel;
        }
    }
}
