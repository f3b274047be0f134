/*
 * Button that wipes the model data through Root.Clear when pressed; its listener is added on
 * enable and all listeners are removed on disable.
 */
namespace ValviNia.Cheats {
	using Model;
	using UnityEngine;
	using UnityEngine.UI;
	using Zenject;

	public class ClearButton : MonoBehaviour {
		
		[Inject] private Button _button;
		
		private void OnEnable () {
			_button.onClick.AddListener(OnClick);
		}
		
		private void OnDisable () {
			_button.onClick.RemoveAllListeners();
		}

		private void OnClick () {
			Root.Clear();
		}
	}
}
