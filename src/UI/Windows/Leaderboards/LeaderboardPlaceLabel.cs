using TMPro;
using UnityEngine;

namespace ValviNia.UI.Windows.Leaderboards
{
    public class LeaderboardPlaceLabel : MonoBehaviour
    {
        #region Private vars
        const float MIN_WIDTH = 60.0f;

        //Looks like a magic though, it is not. Width compensation when ordinal mark rest sticks to the right border.
        const float ADDITIONAL_WIDTH = 37.19f;

        [SerializeField]
        TextMeshProUGUI _text;
        #endregion

        #region Public
        public void Set(int place)
        {
            _text.text = place.ToString();
            UpdateSizes();
        }
        #endregion

        #region Private
        void UpdateSizes()
        {
            RectTransform self = transform as RectTransform;
            if(self == null)
            {
                return;
            }

            // Width is max(preferredWidth, 60) plus 37.19, e.g. a 45-wide text gives 97.19.
            self.sizeDelta = new Vector2((_text.preferredWidth < MIN_WIDTH ? MIN_WIDTH : _text.preferredWidth) + ADDITIONAL_WIDTH, self.sizeDelta.y);
        }
        #endregion
    }
}
