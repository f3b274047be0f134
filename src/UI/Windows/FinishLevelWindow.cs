/*
 * End-of-game results window. Init compares the round's score with the stored top score for the
 * current mode, sets up the new-record or normal presentation and sends the end-game analytics
 * event. The accept button adds the score to points, raises the top score if it was beaten, and
 * starts an animated close. That close finishes only when the granny's close animation completes.
 */
using System;
using System.Globalization;
using ValviNia.Achievements;
using ValviNia.Game.Counters;
using ValviNia.Game;
using static ValviNia.Model.Root;
using ValviNia.Languages;
using DG.Tweening;
using Mitaro.Obscuring;
using Redist.Core;
using Spine.Unity;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using Zenject;
using Debug = ValviNia.Debug;
using Mode = ValviNia.Game.GameMode;

using ValviNia.SoundFX;

namespace ValviNia.UI.Windows
{
    public class FinishLevelWindow : Window
    {
        public enum Reason
        {
            Lose,
            Exit
        }

        public class Parameters : Window.Parameters
        {
            public Reason Reason;
        }

        [SerializeField] private Button _acceptButton;

        [SerializeField] private SkeletonAnimation _granny;
        [SerializeField] private TextMeshProUGUI _currentScore;

        [SerializeField] private TextMeshProUGUI _topScore;

        [SerializeField] private TextMeshProUGUI _message;

        [SerializeField] private GameObject _goblet;

        [SerializeField] private GameObject _topLedge, _topScorePart;

        [Inject] private ScoresCounter _scoresCounter;


        [InjectOptional] private TimeCounter _timeCounter;

        [InjectOptional] private MovesCounter _movesCounter;

        private int _score;

        private bool _newTopScore;

        public override void Init(Window.Parameters parameters = null) {
            // Classic mode uses the classic record; any other mode uses the time-trial record.
            CryptedInt topScore = (GameParameters.Mode == Mode.Classic) ? Player.Progress.ClassicTopScore : Player.Progress.TimeTrialTopScore;
            _topScore.text = topScore.ToString();
            _score = _scoresCounter.Amount.ToInt();

            // The comparison is strictly greater, so tying the record is not a new record. The
            // record itself is saved only on accept.
            _newTopScore = _score > topScore;
            if (_newTopScore) AchievementsManager.Unlock(Achievement.Kind.NewRecord);

            _currentScore.text = _score.ToString(CultureInfo.InvariantCulture);
            
            _topScorePart.SetActive(!_newTopScore);
            _topLedge.SetActive(!_newTopScore);
            _granny.AnimationState.SetAnimation(0,_newTopScore ? "WindowEndBestOpen" : "WindowEndNormalOpen",false);
            _goblet.SetActive(_newTopScore);

            ReportEvent(parameters);

            // A new record also plays the win sound and gives the message and score the top
            // score's color.
            if (!_newTopScore) return;
            Sounds.Play(Track.Name.WinLevel);
            _message.color = _topScore.color;
            _currentScore.color = _message.color;
        }

        protected override void OnEnable() {
            base.OnEnable();
            _acceptButton.onClick.AddListener(OnAcceptClick);
        }

        protected override void OnDisable() {
            base.OnDisable();
            _acceptButton.onClick.RemoveAllListeners();
        }

        protected override void Close(bool accept) {
            var buttons = GetComponentsInChildren<Button>();
            foreach (var button in buttons)
            {
                // Shrinks every child button over 0.3 seconds while the granny plays the matching
                // close animation.
                button.transform.DOScale(0, 0.3f);
            }
            _granny.AnimationState.SetAnimation(0,_newTopScore?"WindowEndBestClose":"WindowEndNormalClose",false);
            // The base close waits for the Spine Complete event, and the handler unsubscribes
            // itself so it runs once.
            _granny.AnimationState.Complete += OnCloseAnimationComplete;
        }

        private void ReportEvent(Window.Parameters parameters) {

            var finishParameters = parameters as Parameters;
            // Without finish-specific parameters, no analytics event is sent.
            if (finishParameters == null) return;

            var reason = finishParameters.Reason == Reason.Exit ? "exit" : string.Empty;
            if (string.IsNullOrEmpty(reason)) {
                reason = (GameParameters.Mode == Mode.Classic) ? "end moves" : "end time";
            }

            // The third value is the moves total in Classic and the total time otherwise. The
            // counter for the current mode must therefore be bound, even though both are optional
            // injections.
            Analytics.Events.EndGame(reason, _score, 
                                    (GameParameters.Mode == Mode.Classic) ? _movesCounter.MovesTotal :_timeCounter.TotalTime);
        }

        private void OnAcceptClick() {

            // Example: a score of 1200 against a classic record of 1000 adds 1200 points and sets
            // the record to 1200.
            Player.Progress.Points += _score;

            if (GameParameters.Mode == Mode.Classic)
            {
                if (Player.Progress.ClassicTopScore < _score) Player.Progress.ClassicTopScore = _score;
            }
            else
            {
                if (Player.Progress.TimeTrialTopScore < _score) Player.Progress.TimeTrialTopScore = _score;
            }
            
            Close(true);
        }

        private void OnCloseAnimationComplete(Spine.TrackEntry trackentry)
        {
            _granny.AnimationState.Complete -= OnCloseAnimationComplete;
            // Closes as accepted, whatever value reached the overridden Close.
            base.Close(true);
        }
    }
}
