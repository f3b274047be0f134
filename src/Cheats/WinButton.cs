/*
 * Cheat button that calls the injected win detector's Win when pressed.
 */
namespace ValviNia.Cheats {
	using Game.Counters;
	using UnityEngine;
	using UnityEngine.UI;
	using Zenject;

	public class WinButton : MonoBehaviour {
		[Inject] private Button _button;
		[Inject] private IWinDetector _detector;

		private void OnEnable () {
			_button.onClick.AddListener(OnClick);
		}
		
		private void OnDisable () {
			_button.onClick.RemoveAllListeners();
		}

		private void OnClick () {
			_detector.Win();
		}
	}
}
