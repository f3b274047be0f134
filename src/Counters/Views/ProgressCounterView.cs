/*
 * Animates the level progress bar from the last shown score to the current points, one level
 * segment per pass. Awake derives the shown level from PreviousScore and Start draws it at once.
 * LateInitialize and each points change start a pass, and _updating keeps passes from overlapping.
 * A pass that fills a level plays the level-up effects, shows that level's reward popup and starts
 * the next pass. A pass that ends with no points left fires _viewsStable. If the view is destroyed
 * first, OnDestroy shows popups for the levels not yet reached.
 */
using System.Globalization;
using ValviNia.Ambient;
using ValviNia.Extensions;
using ValviNia.Extensions.Zenject;
using ValviNia.Menu;
using ValviNia.Model;
using ValviNia.Signals;
using ValviNia.SoundFX;
using ValviNia.UI;
using DG.Tweening;
using Mitaro.Obscuring;
using Redist.Core;
using TMPro;
using UnityEngine;
using Zenject;
using Tween = DG.Tweening.Tween;

namespace ValviNia.Counters.Views
{
    public class ProgressCounterView : CounterView<ProgressCounter>, ILateInitializable
    {
        [SerializeField] private ProgressBar _progress;
        [SerializeField] private TextMeshProUGUI _levelText;
        [SerializeField] private RewardView _rewardIcon;
        [SerializeField] private ParticleEffect _effect;
        [Inject] private ViewsStable _viewsStable;

        private Levels _levels;
        private TextPool _texts;
        /// <summary>
        /// The level the bar is drawn for, which trails the player's level while an animation runs.
        /// </summary>
        private int _currentLevel;
        /// <summary>
        /// True while a pass animates. Calls that arrive meanwhile only save the score and are
        /// picked up when the pass ends.
        /// </summary>
        private bool _updating;

        public void LateInitialize()
        {
            UpdateProgress(Root.Player.Progress.PreviousScore);
        }

        public override void Start()
        {
            _levelText.text = _currentLevel.ToString();
            _rewardIcon.Init(_currentLevel + 1);

            _progress.SetImmediate(Levels.LevelToPoints(_currentLevel), Levels.LevelToPoints(_currentLevel + 1),
                Root.Player.Progress.PreviousScore);
        }

        protected override void UpdateText()
        {
            AmountText.IfNotNull(t => t.text = Counter.With(c => c.Amount).ToString(CultureInfo.InvariantCulture));
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            Root.Player.Progress.PointsChanged += OnDataChanged;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            Root.Player.Progress.PointsChanged -= OnDataChanged;
        }

        private void OnDataChanged(int points)
        {
            UpdateProgress(Root.Player.Progress.PreviousScore);
        }


        [Inject]
        private void Construct(TextPool textsPool, Levels levels)
        {
            _levels = levels;
            _texts = textsPool;
        }

        private void Awake()
        {
            _currentLevel = Levels.PointsToLevel(Root.Player.Progress.PreviousScore);
        }

        private void OnDestroy()
        {
            CryptedInt playerLevel = Root.Player.Progress.Level;
            if (_currentLevel == playerLevel)
                return;

            // Both ends are included, so shown level 4 and player level 6 give popups for 4, 5 and
            // 6.
            for (var count = _currentLevel; count <= playerLevel; count++)
            {
                ShowPopup(count);
            }
        }

        private void UpdateProgress(int from)
        {
            // The score is saved before the guard, so the next pass, or the next time this view is
            // created, starts from it even when this call is dropped.
            Root.Player.Progress.PreviousScore = Root.Player.Progress.Points;

            if (_updating) return;
            _updating = true;

            // fromLevel is the start of the current level and toLevel is its end; the bar spans
            // the two.
            var fromLevel = Levels.LevelToPoints(_currentLevel);

            var toLevel = Levels.LevelToPoints(_currentLevel + 1);

            var toScore = Root.Player.Progress.Points;

            var levelUp = false;

            // Points past the level's end are held back. In level 3 (560 to 1000), starting from
            // 700 with 1200 points, this pass stops at 1000 and moves to level 4. The follow-up
            // pass then animates 1000 to 1200 against 1000 to 1500.
            if (toScore >= toLevel)
            {
                toScore = toLevel;
                _currentLevel++;
                levelUp = true;
            }

            _progress.SetNewParams(fromLevel, toLevel, from, null);

            if (toScore > from)
            {
                Sounds.PlayLoop(Track.Name.ProgressBar);
            }


            _progress.SetValue(toScore, () =>
            {
                Sounds.StopLoop();

                if (!levelUp)
                {
                    _updating = false;
                    // Points that arrived during this pass get a pass of their own.
                    if (toScore < Root.Player.Progress.Points)
                    {
                        UpdateProgress(toScore);
                        return;
                    }

                    _viewsStable.Fire();
                    return;
                }

                // Copied so the callbacks below keep this level even if _currentLevel moves on.
                var newLevel = _currentLevel;

                // A pooled copy of the level text at double size fades in while shrinking to 1.3
                // times. Then the real text takes the new number, the copy returns to the pool,
                // and the real text pulses once before the next pass.
                var clone = _texts.Spawn(_levelText);
                clone.text = newLevel.ToString();
                clone.fontSize = (_levelText.fontSize * 2f).ToInt();

                _effect.Play();

                Sounds.Play(Track.Name.NewLevel);

                _progress.Refresh();

                _rewardIcon.Change(newLevel + 1, () => { ShowPopup(newLevel); });

                DOTween.Sequence()
                    .Append(clone.DOFade(0, .4f).From()).Join(clone.DoFontSize((_levelText.fontSize * 1.3f).ToInt(), .5f))
                    .AppendCallback(() =>
                    {
                        _levelText.text = newLevel.ToString();
                        _texts.Despawn(clone);
                    })
                    .Append(_levelText.DoFontSize((_levelText.fontSize * 1.3f).ToInt(), .15f).SetLoops(2, LoopType.Yoyo))
                    .AppendCallback(() =>
                    {
                        _updating = false;
                        UpdateProgress(toScore);
                    });
            });
        }

        private void ShowPopup(int level)
        {
            // Only resource rewards show a view, and None and unlock rewards show nothing.
            var data = _levels[level];
            switch (data.Key)
            {
                case Levels.Reward.Coins:
                case Levels.Reward.Lives:
                case Levels.Reward.Pin:
                case Levels.Reward.Blender:
                case Levels.Reward.Turner:
                case Levels.Reward.FreeSpin:
                    Resource.ShowView((Resource.Type) data.Key, data.Value);
                    break;
            }
        }
    }
}
