/*
 * Turns gameplay signals, score changes, leaderboard events and unlock events into achievement
 * progress by calling AchievementsManager to increment, set, reset or unlock kinds. Initialize
 * subscribes every handler and starts a repeating 60-second timer. Dispose unsubscribes them,
 * kills the timer and resets the time and color-streak kinds, so the two calls must be paired.
 * Per-level state (_supersUsed, _verticalUsed) builds up through the item and swap handlers and is
 * read and cleared by ReportLevelWin, while _autoCombos is cleared whenever the field becomes
 * stable. ReportLevelWin and ReportLevelStart are not subscribed to anything and take effect only
 * when called from outside.
 */
using System;
using ValviNia.Achievements;
using ValviNia.Game.Boosters;
using ValviNia.Game.Combinations;
using ValviNia.Game.Counters;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Signals;
using ValviNia.Model;
using ValviNia.Signals;
using ValviNia.Social;
using DG.Tweening;
using Zenject;

namespace ValviNia.Game.Watchers
{
    public class AchievementsWatcher : IInitializable, IDisposable
    {
        private readonly ViewsStable _viewsStable;
        private readonly CombinationsFound _combinationsFound;
        private readonly SwapComplete _swapComplete;
        private readonly ItemModelChanged _itemModelChanged;
        private readonly BoosterUsed _boosterUsed;
        private readonly ScoresCounter _scores;
        private readonly GameOver _gameOver;

        /// <summary>
        /// Number of CombinationsFound rounds since the field last became stable; the first round
        /// is the swap's own match and later ones are cascades.
        /// </summary>
        private int _autoCombos;
        /// <summary>
        /// Damaged items not yet reported; they are sent to the two damage achievements in batches
        /// of ten.
        /// </summary>
        private int _cachedDamagedItems;
        /// <summary>
        /// Count of non-Simple tiles damaged since the last win; a count of zero at a win unlocks
        /// ChallengesLover.
        /// </summary>
        private int _supersUsed;
        /// <summary>
        /// Set once any swap in the level produced a vertical combination; only ReportLevelWin
        /// clears it.
        /// </summary>
        private bool _verticalUsed;
        /// <summary>
        /// Repeating timer created in Initialize; Dispose kills it, so Initialize must have run
        /// first.
        /// </summary>
        private Sequence _sequence;

        public AchievementsWatcher(GameOver gameOver,
            SwapComplete swapComplete,
            CombinationsFound combinationsFound,
            BoosterUsed boosterUsed,
            ViewsStable viewsStable,
            ItemModelChanged itemModelChanged, 
            ScoresCounter scores)
        {
            _gameOver = gameOver;
            _swapComplete = swapComplete;
            _combinationsFound = combinationsFound;
            _boosterUsed = boosterUsed;
            _viewsStable = viewsStable;
            _itemModelChanged = itemModelChanged;
            _scores = scores;
        }

        public void Initialize()
        {
            // Waits 60 seconds of DOTween time and loops without end (SetLoops(-1)), adding one to
            // both time achievements for each minute this watcher is alive.
            _sequence = DOTween.Sequence().AppendInterval(60f).AppendCallback(() =>
            {
                AchievementsManager.Increment(Achievement.Kind.WhoDoensntLikeCandies, 1);
                AchievementsManager.Increment(Achievement.Kind.TimeFlies, 1);
            }).SetLoops(-1);
            
            // Signals use Listen/Unlisten, while the counter, the manager and the leaderboards
            // expose C# events; each subscription here has its match in Dispose.
            _viewsStable.Listen(OnFieldStable);
            _combinationsFound.Listen(OnCombinationsFound);
            _swapComplete.Listen(OnSwapComplete);
            _boosterUsed.Listen(OnBoosterUsed);
            _gameOver.Listen(OnGameOver);
            _itemModelChanged.Listen(OnItemChanged);
            _scores.OnChange += OnScoresChange;
            AchievementsManager.AchievementUnlocked += OnNewAchievement;
            Leaderboards.BecameLeader += OnBecomeLeader;
        }

        public void Dispose()
        {
            _viewsStable.Unlisten(OnFieldStable);
            _combinationsFound.Unlisten(OnCombinationsFound);
            _swapComplete.Unlisten(OnSwapComplete);
            _boosterUsed.Unlisten(OnBoosterUsed);
            _gameOver.Unlisten(OnGameOver);
            _itemModelChanged.Unlisten(OnItemChanged);
            _scores.OnChange -= OnScoresChange;
            AchievementsManager.AchievementUnlocked -= OnNewAchievement;
            Leaderboards.BecameLeader -= OnBecomeLeader;
            // Resets the minute counters and the color streaks so their progress does not outlive
            // this watcher.
            AchievementsManager.Reset(Achievement.Kind.WhoDoensntLikeCandies);
            AchievementsManager.Reset(Achievement.Kind.TimeFlies);
            AchievementsManager.Reset(Achievement.Kind.RedCombo);
            AchievementsManager.Reset(Achievement.Kind.YellowCombo);
            AchievementsManager.Reset(Achievement.Kind.BlueCombo);
            AchievementsManager.Reset(Achievement.Kind.GreenCombo);
            AchievementsManager.Reset(Achievement.Kind.PurpleCombo);
            AchievementsManager.Reset(Achievement.Kind.OrangeCombo);
            _sequence.Kill();
        }

        public void ReportLevelWin()
        {
            // A win breaks the run of game overs counted in OnGameOver, but a BadLuck that is
            // already unlocked is left untouched.
            if (!AchievementsManager.IsUnlocked(Achievement.Kind.BadLuck))
            {
                AchievementsManager.Reset(Achievement.Kind.BadLuck);
            }
            
            // ReportLevelStart reads this count, so after the first win every later start unlocks
            // Welcome.
            Root.Player.LevelsWon++;
            
            // SlideToUnlock requires a won level in which no swap produced a vertical combination.
            if (!_verticalUsed)
            {
                AchievementsManager.Unlock(Achievement.Kind.SlideToUnlock);
            }
            
            // These grow by one per win and are reset in OnGameOver, so they count only wins with
            // no game over in between; e.g. win, win, game over, win leaves each at 1.
            AchievementsManager.Increment(Achievement.Kind.CandyWorldNewbie, 1);
            AchievementsManager.Increment(Achievement.Kind.SweetTooth, 1);
            AchievementsManager.Increment(Achievement.Kind.CandyPro, 1);
            AchievementsManager.Increment(Achievement.Kind.CandiesKnowNoLimits, 1);
            AchievementsManager.Increment(Achievement.Kind.ValviNiaHero, 1);

            if (_supersUsed == 0)
            {
                AchievementsManager.Unlock(Achievement.Kind.ChallengesLover);
            }
            
            // Both values are cleared only here and not at level start, so supers and vertical
            // swaps from a lost level carry into the next level's check.
            _supersUsed = 0;
            _verticalUsed = false;
        }

        public void ReportLevelStart()
        {
            if (Root.Player.LevelsWon >= 1)
            {
                AchievementsManager.Unlock(Achievement.Kind.Welcome);
            }
        }

        private void OnScoresChange()
        {
            // Uses Set, not Increment: each of the three score kinds receives the current total,
            // e.g. a change to 1500 sets all three to 1500.
            AchievementsManager.Set(Achievement.Kind.NotBad, _scores.Amount);
            AchievementsManager.Set(Achievement.Kind.WellDone, _scores.Amount);
            AchievementsManager.Set(Achievement.Kind.GoodShow, _scores.Amount);
        }

        private void OnGameOver()
        {
            if (!AchievementsManager.IsUnlocked(Achievement.Kind.BadLuck))
            {
                // Counts game overs toward BadLuck until it unlocks; ReportLevelWin resets this
                // progress.
                AchievementsManager.Increment(Achievement.Kind.BadLuck, 1);
            }
            
            // Wipes the per-run score, booster and win-count progress, so each of these goals must
            // be reached within one stretch without a game over.
            AchievementsManager.Reset(Achievement.Kind.NotBad);
            AchievementsManager.Reset(Achievement.Kind.WellDone);
            AchievementsManager.Reset(Achievement.Kind.CandyPro);
            AchievementsManager.Reset(Achievement.Kind.GoodShow);
            AchievementsManager.Reset(Achievement.Kind.SweetTooth);
            AchievementsManager.Reset(Achievement.Kind.ItsWorthIt);
            AchievementsManager.Reset(Achievement.Kind.ValviNiaHero);
            AchievementsManager.Reset(Achievement.Kind.CandyWorldNewbie);
            AchievementsManager.Reset(Achievement.Kind.CandiesKnowNoLimits);
        }

        private void OnBoosterUsed(IBooster booster)
        {
            // Every booster counts toward ItsWorthIt before its type-specific kind; a type other
            // than the three listed throws after this first increment.
            AchievementsManager.Increment(Achievement.Kind.ItsWorthIt, 1);

            switch (booster.Type)
            {
                case BoosterType.Turner:
                    AchievementsManager.Increment(Achievement.Kind.FlipIt, 1);
                    break;
                case BoosterType.Pin:
                    AchievementsManager.Increment(Achievement.Kind.RollItOut, 1);
                    break;
                case BoosterType.Blender:
                    AchievementsManager.Increment(Achievement.Kind.MixIt, 1);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(booster), booster, null);
            }
        }

        private void OnItemChanged(Item item)
        {
            // Only changes that leave the item damaged count; a change back to Initial is ignored.
            if (item.State == ItemState.Initial)
            {
                return;
            }

            // Pre-increments and flushes at ten: the tenth damaged item sends 10 to both
            // CandyHunter and CandyMillionaire and restarts the count at 0.
            if ((_cachedDamagedItems += 1) >= 10)
            {
                AchievementsManager.Increment(Achievement.Kind.CandyHunter, _cachedDamagedItems);
                AchievementsManager.Increment(Achievement.Kind.CandyMillionaire, _cachedDamagedItems);
                _cachedDamagedItems = 0;
            }
            
            // Only tiles carry a super type and a color; other items count in the batch above and
            // stop here.
            var tile = item as Tile;

            if (tile == null)
            {
                return;
            }
            
            CountSuperType(tile.SuperType);
            CountColor(tile.Color);
        }

        private void OnFieldStable()
        {
            // A stable field ends a cascade, so the combo kinds and the round counter start over
            // for the next swap.
            AchievementsManager.Reset(Achievement.Kind.SuperCombo);
            AchievementsManager.Reset(Achievement.Kind.UltraCombo);

            _autoCombos = 0;
        }

        private void OnSwapComplete(CombinationsContainer container)
        {
            if (container.VerticalPresents)
            {
                _verticalUsed = true;
            }

            var dic = container.Colors;
            
            // Each color keeps its own streak of consecutive swaps whose combinations include it;
            // e.g. red in three swaps in a row gives RedCombo 3, and a swap without red drops it
            // back to 0.
            if (dic[ItemColor.Red] == 0)
            {
                AchievementsManager.Reset(Achievement.Kind.RedCombo);
            }
            else
            {
                AchievementsManager.Increment(Achievement.Kind.RedCombo, 1);
            }
            
            if (dic[ItemColor.Blue] == 0)
            {
                AchievementsManager.Reset(Achievement.Kind.BlueCombo);
            }
            else
            {
                AchievementsManager.Increment(Achievement.Kind.BlueCombo, 1);
            }
            
            if (dic[ItemColor.Green] == 0)
            {
                AchievementsManager.Reset(Achievement.Kind.GreenCombo);
            }
            else
            {
                AchievementsManager.Increment(Achievement.Kind.GreenCombo, 1);
            }
            
            if (dic[ItemColor.Orange] == 0)
            {
                AchievementsManager.Reset(Achievement.Kind.OrangeCombo);
            }
            else
            {
                AchievementsManager.Increment(Achievement.Kind.OrangeCombo, 1);
            }
            
            if (dic[ItemColor.Purple] == 0)
            {
                AchievementsManager.Reset(Achievement.Kind.PurpleCombo);
            }
            else
            {
                AchievementsManager.Increment(Achievement.Kind.PurpleCombo, 1);
            }
            
            if (dic[ItemColor.Yellow] == 0)
            {
                AchievementsManager.Reset(Achievement.Kind.YellowCombo);
            }
            else
            {
                AchievementsManager.Increment(Achievement.Kind.YellowCombo, 1);
            }
        }

        private void OnCombinationsFound(CombinationsContainer container)
        {
            // The first round after stability is skipped; with rounds 1, 2 and 3 before the field
            // settles, SuperCombo and UltraCombo rise by 2 and Match3Expert by the counts of
            // rounds 2 and 3.
            if ((_autoCombos+=1) <= 1)
            {
                return;
            }

            AchievementsManager.Increment(Achievement.Kind.SuperCombo, 1);
            AchievementsManager.Increment(Achievement.Kind.UltraCombo, 1);
            
            AchievementsManager.Increment(Achievement.Kind.Match3Expert, container.Count);
        }

        private void CountColor(ItemColor color)
        {
            switch (color)
            {
                // None adds to no achievement; an undefined color value throws.
                case ItemColor.None:
                    break;
                case ItemColor.Red:
                    AchievementsManager.Increment(Achievement.Kind.RosesAreRed, 1);
                    break;
                case ItemColor.Blue:
                    AchievementsManager.Increment(Achievement.Kind.UnderTheSea, 1);
                    break;
                case ItemColor.Green:
                    AchievementsManager.Increment(Achievement.Kind.StPatricksDay, 1);
                    break;
                case ItemColor.Orange:
                    AchievementsManager.Increment(Achievement.Kind.OrangeSky, 1);
                    break;
                case ItemColor.Yellow:
                    AchievementsManager.Increment(Achievement.Kind.YellowCandyRoad, 1);
                    break;
                case ItemColor.Purple:
                    AchievementsManager.Increment(Achievement.Kind.PurpleMagic, 1);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(color), color, null);
            }
        }

        private void CountSuperType(SuperType superType)
        {
            // A special tile of any kind counts as a super used, which blocks ChallengesLover for
            // the next win.
            if (superType != SuperType.Simple)
            {
                _supersUsed ++;
            }
            
            switch (superType)
            {
                case SuperType.Simple:
                    break;
                // Horizontal and vertical long tiles share the WrapIt counter.
                case SuperType.HLong:
                case SuperType.VLong:
                    AchievementsManager.Increment(Achievement.Kind.WrapIt, 1);
                    break;
                case SuperType.SuperLong:
                    AchievementsManager.Increment(Achievement.Kind.SuperCandies, 1);
                    break;
                case SuperType.Cross:
                    AchievementsManager.Increment(Achievement.Kind.Candylicious, 1);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(superType), superType, null);
            }
        }

        private void OnBecomeLeader(string id)
        {
            // The leader id is ignored; any BecameLeader event unlocks Champion.
            AchievementsManager.Unlock(Achievement.Kind.Champion);
        }

        private void OnNewAchievement(Achievement.Kind type)
        {
            // Unlocking any of the six color achievements adds one to Rainbow, so Rainbow tracks
            // how many of them are unlocked; Rainbow is not in this list, so its own unlock does
            // not loop back here.
            if (type == Achievement.Kind.RosesAreRed
                || type == Achievement.Kind.UnderTheSea
                || type == Achievement.Kind.StPatricksDay
                || type == Achievement.Kind.OrangeSky
                || type == Achievement.Kind.PurpleMagic
                || type == Achievement.Kind.YellowCandyRoad)
            {
                AchievementsManager.Increment(Achievement.Kind.Rainbow, 1);
            }
        }
    }
}
