/*
 * Edits GameParameters.Multiplier: it shows the current value and, when the button is pressed,
 * stores an entered integer.
 */
namespace ValviNia.Cheats {
	using Game;
	using TMPro;
	using UI;
	using UnityEngine;
	using UnityEngine.UI;
	using Zenject;

	public class MultiplierEditItem : CheatsEditItem {
		[Inject] private Button _button;
		[Inject] private TMP_InputField _input;

		public override void UpdateView () {
			_input.text = GameParameters.Multiplier.ToString();
		}

		private void Start () {
			UpdateView ();
		}

		private void OnEnable () {
			_button.onClick.AddListener (OnButton);
		}

		private void OnDisable () {
			_button.onClick.RemoveAllListeners ();
		}

		private void OnButton () {
			int result;
			if (!int.TryParse (_input.text, out result)) {
				return;
			}
			// Accepts 0 through 34; for example, 35 or -1 is ignored and the multiplier stays as
			// it was.
			if (result < 0 || result >= 35) {
				return;
			}
			GameParameters.Multiplier = result;
		}
	}
}
