/*
 * Button that deletes the cloud save through CloudSave.Delete; its listener is added on enable and
 * all listeners on the button are removed on disable.
 */
namespace ValviNia.Cheats {
	using Model;
	using Social.GPGS;
	using UnityEngine;
	using UnityEngine.UI;
	using Zenject;

	public class ClearCloudButton : MonoBehaviour {

		[Inject] private Button _button;

		private void OnEnable () {
			_button.onClick.AddListener(OnClick);
		}

		private void OnDisable () {
			_button.onClick.RemoveAllListeners();
		}

		private void OnClick () {
			CloudSave.Delete ();
		}
	}
}
