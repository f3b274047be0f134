/*
 * Confirmation window for leaving a level. Opening it reports an exit event with the score plus
 * either the move total or the elapsed time, depending on the game mode. Accept closes with true,
 * cancel uses the base close handler, and on the GameRoomPaid platform the icon is hidden.
 */
using ValviNia.Analytics;
using ValviNia.Configurations;
using ValviNia.Extensions;
using ValviNia.Extensions.Zenject;
using ValviNia.Game;
using ValviNia.Game.Counters;
using Redist.Core;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.UI.Windows
{
    public class LevelExitWindow : Window, IPlatformDependent
    {
        [SerializeField]
        Button _acceptButton;
        [SerializeField]
        Button _cancelButton;
        [SerializeField]
        GameObject _icon;
        [Inject]
        ScoresCounter _scoresCounter;
        [InjectOptional]
        TimeCounter _timeCounter;
        [InjectOptional]
        MovesCounter _movesCounter;

        public override void Init(Parameters parameters = null)
        {
            // In Classic mode the moves counter is reported, otherwise the time counter; that
            // optional counter must be injected for the matching mode, or this line throws.
            Events.ExitLevel(_scoresCounter.Amount.ToInt(), GameParameters.Mode == GameMode.Classic ? _movesCounter.MovesTotal : _timeCounter.TotalTime);
        }
        
        /// <summary>
        /// Other platforms keep the icon as it is set in the prefab.
        /// </summary>
        public void InitializeOnPlatform(Config.Platform type)
        {
            if(type != Config.Platform.GameRoomPaid)
            {
                return;
            }

            _icon.SetActive(false);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            // Listeners are added on enable and removed on disable, so they don't pile up when the
            // window is reopened.
            _acceptButton.onClick.AddListener(OnAccept);
            _cancelButton.onClick.AddListener(OnCloseClick);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _acceptButton.onClick.RemoveAllListeners();
            _cancelButton.onClick.RemoveAllListeners();
        }

        void OnAccept()
        {
            Close(true);
        }
    }
}
