/*
 * Color palette button that reports itself through OnClick so TileCheats can arm color mode. Color
 * is set in the inspector, and Sprite is copied in Awake from the sibling Image for the status
 * button.
 */
namespace ValviNia.Cheats {
	using System;
	using Game.Items.Model;
	using UnityEngine;
	using UnityEngine.UI;

	[RequireComponent(typeof(Button))]
	public class TileCheatsColor : MonoBehaviour {
		public ItemColor Color;
		
		private Button _button;
		
		public event Action<TileCheatsColor> OnClick;
		public Sprite Sprite { get; private set; }
		
		private void Awake () {
			_button = GetComponent<Button>();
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
