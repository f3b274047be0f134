/*
 * Shows a locked or an unlocked look for the leaderboard entry and opens the leaderboards window
 * on click. Awake checks once whether the leaderboard mess id is in the cat's used set, so later
 * changes to that set only show after the object is created again.
 */
using ValviNia.MetaCat;
using ValviNia.Model;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Leaderboards;
using Redist.Core;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.Menu
{
    public class LeaderboardButton : MonoBehaviour
    {
        [SerializeField] private GameObject _locked;
        [SerializeField] private GameObject _unlocked;

        private Button _button;

        protected void OnEnable()
        {
            _button.onClick.AddListener(OnClick);
        }
        
        protected void OnDisable()
        {
            _button.onClick.RemoveAllListeners();
        }
        
        private void Awake()
        {
            // When the id is present, the button component is disabled and the locked object is
            // shown; when it is absent, the reverse happens.
            bool used = Root.Player.Cat.MessUsed.Contains(MessId.Leaderboard.ToInt());

            _button.enabled = !used;
            _locked.SetActive(used);
            _unlocked.SetActive(!used);
        }

        [Inject]
        private void Construct(Button button)
        {
            _button = button;
        }

        private void OnClick() => WindowsManager.Open<LeaderboardsWindow>();
    }
}
