/*
 * Edits the player's progress points: the field shows the current value on start and on refresh,
 * and the button writes back a parsed non-negative integer.
 */
namespace ValviNia.Cheats {
	using Model;
	using TMPro;
	using UI;
	using UnityEngine;
	using UnityEngine.UI;
	using Zenject;

	public class ExpEditItem : CheatsEditItem {
		[Inject] private Button _button;
		[Inject] private TMP_InputField _input;

		public override void UpdateView () {
			_input.text = Root.Player.Progress.Points.ToString ();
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
			// Non-numeric text such as "12a", or a value outside int range, leaves points
			// unchanged.
			if (!int.TryParse (_input.text, out result)) {
				return;
			}
			if (result < 0) {
				return;
			}
			Root.Player.Progress.Points = result;
		}
	}
}
