/*
 * Cycles the game language on each click and shows the sprite for the current language, indexed by
 * its numeric value.
 */
using ValviNia.Analytics;
using Redist.Core;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.UI.Windows.Settings
{
    [RequireComponent(typeof(Button))]
    public class LangButton : MonoBehaviour
    {
        [SerializeField] private Sprite[] _sprites;
        [SerializeField] private Image _icon;

        [Inject] private Button _button;
        [Inject] private ValviNia.Settings _settings;

        private void OnEnable()
        {
            _button.onClick.AddListener(OnClick);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveAllListeners();
        }

        private void OnClick()
        {
            var index = _settings.Language.ToInt();
            
            // Wraps after value 2: from 2 the index becomes 3 and resets to 0, so only the values
            // 0 to 2 are reached.
            if (++index > 2)
                index = 0;

            _settings.Language = (Languages.Language)index;

            UpdateIcon();
        }

        private void Start()
        {
            UpdateIcon();
        }

        private void UpdateIcon()
        {
            // A language without a matching sprite keeps the current icon.
            if ((int)_settings.Language < _sprites.Length)
                _icon.sprite = _sprites[(int)_settings.Language];
        }
    }
}
