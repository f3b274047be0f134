/*
 * Edits the amount of one resource, chosen by the serialized _type, through Resource.Get and
 * Resource.SetModel. Text is both shown and parsed with the invariant culture, so a dot is the
 * decimal separator: "2.5" stores 2.5. Non-numeric or negative input is ignored.
 */
namespace ValviNia.Cheats {
	using System.Globalization;
	using TMPro;
	using UI;
	using UnityEngine;
	using UnityEngine.UI;
	using Zenject;

	public class ResourceEditItem : CheatsEditItem {
		[SerializeField] private Resource.Type _type;
		[Inject] private Button _button;
		[Inject] private TMP_InputField _input;

		public override void UpdateView () {
			_input.text = Resource.Get(_type).ToString(CultureInfo.InvariantCulture);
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
			if (!float.TryParse (_input.text, NumberStyles.Float, CultureInfo.InvariantCulture, out result)) {
				return;
			}
			if (result < 0) {
				return;
			}
			Resource.SetModel(_type, result);
		}
	}
}
