/*
 * Button that pays for clearing the mess. On start it hides itself when there is no mess;
 * otherwise it fills in the label and the paw price and fits each text's width. It hides itself
 * once the mess is cleared.
 */
using ValviNia.Languages;
using static ValviNia.Model.Root;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Shop;
using Redist.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.MetaCat
{
	public class MessClearButton : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _text;
		[SerializeField] private TextMeshProUGUI _price;
		
		[Inject] private Button _button;
		[Inject] private Mess _mess;

		private void OnEnable()
		{
			_button.onClick.AddListener(OnClick);
			Mess.Cleared += MessOnCleared;
		}

		private void MessOnCleared() => gameObject.SetActive(false);

		private void OnDisable()
		{
			// RemoveAllListeners drops every listener on the injected button, not only OnClick.
			_button.onClick.RemoveAllListeners();
			Mess.Cleared -= MessOnCleared;
		}

		private void Start()
		{
			if (Player.Cat.MessUsed.Count == 0)
			{
				gameObject.SetActive(false);
				return;
			}
			
			_text.text = Localization.GetText(LocalizationItem.ButtonClearMess);
			// Must match the price charged in Mess.Clear, which is two paws per mess.
			_price.text = (Player.Cat.MessUsed.Count * 2).ToString();

			RefreshTextTransform(_text);
			RefreshTextTransform(_price);
		}

		private void RefreshTextTransform(TMP_Text text)
		{
			// Rebuilds the mesh so that bounds reflect the text just assigned.
			text.ForceMeshUpdate();
			var rect = text.transform.As<RectTransform>();
			var size = rect.sizeDelta;
			// Width is set to the rendered text's width, height kept.
			size.Set(text.bounds.size.x, rect.sizeDelta.y);
			rect.sizeDelta = size;
		}

		private void OnClick()
		{
			_mess.Clear();
		}
	}
}
