/*
 * Shows the price of one serialized purchase and buys it through the injected shop when clicked.
 * Start reads the price string once, and a price of exactly "0" is replaced by the localized free
 * label. The Button is found with GetComponent in Awake rather than injected, and the click
 * listener follows the enable and disable cycle.
 */
using ValviNia.IAPs;
using ValviNia.Languages;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.Menu
{
    [RequireComponent(typeof(Button))]
    public class ShopItemButton : MonoBehaviour
    {
        [SerializeField] private PurchaseId _purchaseId;
        [Inject] private IShop _shop;
        [Inject] private TextMeshProUGUI _text;
        private Button _button;
        
        private void Awake()
        {
            _button = GetComponent<Button>();
        }
        
        private void OnEnable()
        {
            _button.onClick.AddListener(OnButtonClick);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveAllListeners();
        }

        private void Start()
        {
            string price = _shop.GetPriceString(_purchaseId);
            _text.text = price == "0" ? Localization.GetText(LocalizationItem.ButtonFree) : price;
        }

        private void OnButtonClick()
        {
            _shop.Buy(_purchaseId);
        }
    }
}
