/*
 * Plays a configurable track, by default the button-click sound, each time the Button on the same
 * object is clicked, listening only while enabled.
 */
using ValviNia.SoundFX;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.UI
{
    [RequireComponent(typeof(Button))]
    public class ClickSound : MonoBehaviour
    {
        private Button _button;
        [SerializeField] private Track.Name _clickTrack = Track.Name.ButtonClick;

        [Inject]
        private void Construct(Button button)
        {
            _button = button;
        }

        private void OnEnable()
        {
            _button.onClick.AddListener(OnClick);
        }

        private void OnDisable()
        {
            // Removes every listener added to the button in code, not only this sound's.
            _button.onClick.RemoveAllListeners();
        }


        private void OnClick()
        {
            Sounds.Play(_clickTrack);
        }
    }
}
