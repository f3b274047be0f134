/*
 * Lets a tester recolor tiles or change their super type by clicking them. Choosing a color or
 * super button arms a mode: the status button appears with that choice's sprite, and an action is
 * stored that runs on every later item selection. Clicking the status button disarms the mode.
 * Each action changes the item model, and also the item's view when the view has the same
 * interface.
 */
namespace ValviNia.Cheats {
	using System;
	using Game.Destructions;
	using Game.Field;
	using Game.Items.Model;
	using Game.Signals;
	using UnityEngine;
	using UnityEngine.UI;
	using Zenject;

	public class TileCheats : MonoBehaviour {
		[SerializeField] private Button _statusButton;

		[Inject] private SelectableItemMouseDown _itemSelected;
		[Inject] private Game.Field.Field.View _view;
		
		private TileCheatsSuper[] _supers;
		private TileCheatsColor[] _colors;

		private Image _statusImage;

		/// <summary>
		/// Holds the action run on each selected item; while it is null no mode is armed, so
		/// selections do nothing.
		/// </summary>
		private Action<Item> _onItemClick;

		private void Awake () {
			_statusImage = _statusButton.GetComponent<Image> ();
			// Buttons are collected once in Awake, from active children only.
			_supers = GetComponentsInChildren<TileCheatsSuper>();
			_colors = GetComponentsInChildren<TileCheatsColor>();
		}

		private void OnEnable () {
			_statusButton.onClick.AddListener(OnStatusClick);
			_itemSelected.Listen(OnItemSelected);
			foreach (TileCheatsSuper super in _supers) {
				super.OnClick += OnSuperClick;
			}
			foreach (TileCheatsColor color in _colors) {
				color.OnClick += OnColorClock;	
			}
		}

		private void OnItemSelected (Item item) {
			_onItemClick?.Invoke(item);
		}

		private void OnDisable () {
			_statusButton.onClick.RemoveAllListeners();
			_itemSelected.Unlisten(OnItemSelected);
			foreach (TileCheatsSuper super in _supers) {
				super.OnClick -= OnSuperClick;
			}
			foreach (TileCheatsColor color in _colors) {
				color.OnClick -= OnColorClock;
			}
		}

		private void OnStatusClick () {
			ChangeMode(false, null, null);
		}

		private void OnColorClock (TileCheatsColor color) {
			// The lambda captures the chosen button, so its Color is read when an item is clicked,
			// not when the mode is armed.
			ChangeMode(true, color.Sprite, item => {
				ChangeColor (item, color.Color);
			});
		}

		private void OnSuperClick (TileCheatsSuper super) {
			ChangeMode(true, super.Sprite, item => {
				ChangeSuper (item, super.SuperType);
			});
		}
		
		private void ChangeMode(bool active, Sprite sprite, Action<Item> action){
			_statusButton.gameObject.SetActive(active);
			_statusImage.sprite = sprite;
			_onItemClick = action;
		}

		private void ChangeSuper (Item item, SuperType type) {
			ISuperable superable = item as ISuperable;
			// Items that can't take a super type are skipped, and their view is left alone.
			if (superable == null) return;
			superable.SetSuperType(type);
			// The view is found by its model item; a view without the interface keeps its old look
			// while the model changes.
			ISuperable itemView = _view[item] as ISuperable;
			if (itemView == null) return;
			itemView.SetSuperType(type);
		}

		private void ChangeColor (Item item, ItemColor color) {
			IColorable colorable = item as IColorable;
			if (colorable == null) return;
			colorable.SetColor(color);
			IColorable itemView = _view[item] as IColorable;
			if (itemView == null) return;
			itemView.SetColor(color);
		}
	}
}
