using TMPro;
using UnityEngine;

namespace ValviNia.Languages
{
	/// <summary>
	/// Gives the text on the same object the Japanese font while Japanese is on, and its own font
	/// otherwise.
	/// </summary>
	[RequireComponent(typeof(TextMeshProUGUI))]
	public class FontChangingText : MonoBehaviour
	{
		[SerializeField] private Material _japaneseFont;

		private Material _defaultFont;

		public void UpdateText()
		{
			var text = GetComponent<TextMeshProUGUI>();

			// A font set by other code is kept outside Japanese; only the Japanese one is taken back.
			if (Localization.CurrentLanguage == Language.Jp)
				text.fontMaterial = _japaneseFont;
			else if (text.fontMaterial == _japaneseFont)
				text.fontMaterial = _defaultFont;
		}

		private void Awake()
		{
			_defaultFont = GetComponent<TextMeshProUGUI>().fontMaterial;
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
