/*
 * Edits the player's level by way of points. The field shows the current level. The button parses
 * a positive number and sets points one above that level's threshold. If Level was higher than the
 * entered one, it is also lowered directly.
 */
namespace ValviNia.Cheats {
	using Counters;
	using Model;
	using Redist.Core;
	using TMPro;
	using UI;
	using UnityEngine;
	using UnityEngine.UI;
	using Zenject;

	public class LevelEditItem : CheatsEditItem {
		[Inject] private Button _button;
		[Inject] private TMP_InputField _input;

		public override void UpdateView () {
			_input.text = Root.Player.Progress.Level.ToString ();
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
			if (!float.TryParse (_input.text, out result)) {
				return;
			}
			// Zero and negative input is ignored.
			if (result <= 0) {
				return;
			}
			// For example, input 5 sets points to LevelToPoints(5) + 1.
			Root.Player.Progress.Points = Levels.LevelToPoints(result.ToInt()) + 1;
			if(Root.Player.Progress.Level > result.ToInt()) Root.Player.Progress.Level = result.ToInt();
		}
	}
}
