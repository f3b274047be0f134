/*
 * Leaderboard tab button that raises OnClick with its Leaderboard value. The button listener is
 * attached while the tab is enabled and removed on disable.
 */
using System;
using ValviNia.Social;
using UnityEngine;
using UnityEngine.UI;

namespace ValviNia.UI.Windows.Leaderboards
{
    public class LeaderboardTab : MonoBehaviour
    {
#region Private vars
        [SerializeField]
        Button _button;

        public LeaderboardsType Leaderboard;

        public event Action<LeaderboardsType> OnClick;
#endregion

#region Public
        void OnEnable()
        {
            _button.onClick.AddListener(OnButtonClick);
        }

        void OnDisable()
        {
            // RemoveAllListeners also clears any other listener added to this button.
            _button.onClick.RemoveAllListeners();
        }
#endregion

#region Private
        void OnButtonClick()
        {
            if(OnClick != null)
            {
                OnClick(Leaderboard);
            }
        }
#endregion
    }
}
