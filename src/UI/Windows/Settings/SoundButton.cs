/*
 * Toggles sound on click and shows a cross while sound is off. The click only flips the setting,
 * and the cross follows through the settings Changed event, which is subscribed only while the
 * button is enabled. Start draws the first state.
 */
using ValviNia.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.UI.Windows.Settings
{
    public class SoundButton : MonoBehaviour
    {
        [SerializeField] private GameObject _cross;

        [Inject] private Button _button;
        [Inject] private ValviNia.Settings _settings;

        private void Start()
        {
            UpdateState(_settings.Sound);
        }

        private void OnEnable()
        {
            _settings.Changed += SettingsOnChanged;
            _button.onClick.AddListener(OnClick);
        }

        private void SettingsOnChanged()
        {
            UpdateState(_settings.Sound);
        }

        private void UpdateState(bool activated)
        {
            _cross.SetActive(!activated);
        }

        private void OnDisable()
        {
            _settings.Changed -= SettingsOnChanged;
            _button.onClick.RemoveAllListeners();
        }

        private void OnClick()
        {
            // The view updates through SettingsOnChanged, not here.
            _settings.Sound = !_settings.Sound;
        }
    }
}
