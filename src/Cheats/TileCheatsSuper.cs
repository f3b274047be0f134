/*
 * Super-type counterpart of the color button: it raises OnClick with itself and exposes its
 * inspector-set SuperType and the Image sprite captured in Awake. Its Button is injected, so
 * injection must happen before OnEnable.
 */
namespace ValviNia.Cheats {
	using System;
	using Game.Items.Model;
	using UnityEngine;
	using UnityEngine.UI;

	public class TileCheatsSuper : MonoBehaviour {
		public SuperType SuperType;
		
		public event Action<TileCheatsSuper> OnClick;

		[Zenject.Inject] private Button _button;
		
		public Sprite Sprite { get; private set; }
		
		private void Awake () {
			Sprite = GetComponent<Image>().sprite;
		}

		private void OnEnable () {
			_button.onClick.AddListener(OnButtonClick);
		}

		private void OnDisable () {
			_button.onClick.RemoveAllListeners();
		}

		private void OnButtonClick () {
			OnClick?.Invoke(this);
		}
	}
}
