/*
 * One leaderboard row: it shows the name, the score (as a count or a time) and the place, with a
 * medal sprite for places 1 to 3 and a width-adjusted place label from place 4 on.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ValviNia.UI.Windows.Leaderboards
{
    public class LeaderboardItem : MonoBehaviour
    {
        #region Inspector
        [SerializeField]
        TextMeshProUGUI _name;
        [SerializeField]
        TextMeshProUGUI _score;
        [SerializeField]
        LeaderboardPlaceLabel _place;

        [SerializeField]
        Image _background;
        [SerializeField]
        Image _medal;

        [SerializeField] 
        Sprite[] _backgrounds;
        [SerializeField]
        Sprite[] _medals;
        #endregion

        #region Public
        public void Initialize(string userName, long score, int place, int back, bool formatAsTime)
        {
            SetPlace(place);

            _name.text = userName;
            // Time boards treat the score as seconds: 125 becomes "00:02:05".
            _score.text = formatAsTime ? TimeSpan.FromSeconds(score).ToString() : score.ToString();

            // An out-of-range background index keeps the sprite already on the prefab.
            if(back < _backgrounds.Length)
            {
                _background.sprite = _backgrounds[back];
            }
        }
        #endregion

        #region Private
        void SetPlace(int place)
        {
            if(place >= 4)
            {
                _place.Set(place);
                return;
            }

            _place.gameObject.SetActive(false);
            _medal.gameObject.SetActive(true);
            // Places are 1-based, so place 2 uses _medals[1].
            _medal.sprite = _medals[place - 1];
        }
        #endregion
    }
}
