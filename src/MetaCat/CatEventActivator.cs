using System;
using ValviNia.Extensions;
using TMPro;
using UnityEngine;

namespace ValviNia.MetaCat
{
	/// <summary>
	/// The cat's request by its bowl, balls or laser: shows the paw price and is tapped to pay it.
	/// </summary>
	public class CatEventActivator : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _price;

		public event Action OnClick;

		public void SetActive(bool active) => gameObject.SetActive(active);

		public void SetPrice(int price) => _price.text = price.ToString();

		private void OnMouseUp() => OnClick.InvokeNotNull();
	}
}
