/*
 * Toggles music on click and shows a cross while music is off. The click only flips the setting.
 * The cross follows through the settings Changed event, which is subscribed only while the button
 * is enabled, and Start draws the first state.
 */
using ValviNia.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.UI.Windows.Settings
{
    public class MusicButton : MonoBehaviour
    {
        [SerializeField] private GameObject _cross;

        [Inject] private Button _button;
        [Inject] private ValviNia.Settings _settings;

        private void Start()
        {
            UpdateState(_settings.Music);
        }

        private void OnEnable()
        {
            _settings.Changed += SettingsOnChanged;
            _button.onClick.AddListener(OnClick);
        }

        private void SettingsOnChanged()
        {
            UpdateState(_settings.Music);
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
            _settings.Music = !_settings.Music;
        }
    }
}
