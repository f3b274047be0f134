using TMPro;
using UnityEngine;

namespace ValviNia.Languages
{
	/// <summary>
	/// Writes the text of its item into the text on the same object, and again on each language
	/// change while enabled.
	/// </summary>
	[RequireComponent(typeof(TextMeshProUGUI))]
	public class LocalizedText : MonoBehaviour
	{
		[SerializeField] private LocalizationItem _item;

		public LocalizationItem Item
		{
			get => _item;
			set => _item = value;
		}

		public void UpdateText()
		{
			GetComponent<TextMeshProUGUI>().text = Localization.GetText(_item);
		}

		private void OnEnable()
		{
			Localization.Changed += LocalizationOnChanged;
			UpdateText();
		}

		private void OnDisable()
		{
			Localization.Changed -= LocalizationOnChanged;
		}

		private void LocalizationOnChanged(Language language)
		{
			UpdateText();
		}
	}
}
