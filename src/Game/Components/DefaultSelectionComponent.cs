/*
 * Turns pointer input on an item into selection signals. Pressing on the item fires
 * SelectableItemMouseDown, and entering it with the left button held fires
 * SelectableItemMouseEnter, so a press-and-drag reaches neighbouring items. Both signals carry the
 * Item read from the sibling ItemView in Initialize, so Initialize must run after that view has
 * its item.
 */
using ValviNia.Game.Components.Interfaces;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.Game.Signals;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace ValviNia.Game.Components
{
	[RequireComponent(typeof(BoxCollider2D))]
	public class DefaultSelectionComponent : MonoBehaviour, ISelectionComponent, IPointerDownHandler,
		IPointerEnterHandler
	{
		/// <summary>
		/// Highlight object shown and hidden by SetActive; Initialize starts it hidden.
		/// </summary>
		[SerializeField] private GameObject _indicator;
		[Inject] private SelectableItemMouseDown _onMouseDown;
		[Inject] private SelectableItemMouseEnter _onMouseEnter;

		private Item _item;

		public void SetActive(bool active)
		{
			_indicator.SetActive(active);
		}

		public void Initialize()
		{
			_item = GetComponent<ItemView>().Item;
			SetActive(false);
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			if (!Input.GetMouseButton(0)) return;
			_onMouseEnter.Fire(_item);
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			_onMouseDown.Fire(_item);
		}
	}
}
