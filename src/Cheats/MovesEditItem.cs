/*
 * Edits the moves left in the current game. The field shows the moves counter's amount. The button
 * fires the SetMoves signal with the entered non-negative number rather than writing to the
 * counter itself.
 */
namespace ValviNia.Cheats {
	using Game.Counters;
	using Game.Signals;
	using Redist.Core;
	using System.Globalization;
	using TMPro;
	using UI;
	using UnityEngine;
	using UnityEngine.UI;
	using Zenject;

	public class MovesEditItem : CheatsEditItem {

		[Inject] private Button _button;
		[Inject] private TMP_InputField _input;
		[Inject] private MovesCounter _counter;
		[Inject] private SetMoves _setMoves;

		public override void UpdateView () {
			_input.text = _counter.Amount.ToString(CultureInfo.InvariantCulture);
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
			float result;
			// Text that doesn't parse, or a negative value, is ignored and no signal is fired.
			if (!float.TryParse (_input.text, out result)) {
				return;
			}
			if (result < 0) {
				return;
			}
			_setMoves.Fire(result.ToInt());
		}
	}
}
