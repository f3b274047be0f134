/*
 * Opens the shop window with no page parameters whenever the injected Button is clicked. The
 * listener is added on enable, and all listeners on the Button are cleared on disable.
 */
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Shop;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.Menu
{
    [RequireComponent(typeof(UnityEngine.UI.Button))]
    public class OpenShopButton : MonoBehaviour
    {
        private Button _button;

        [Inject]
        private void Construct(Button button)
        {
            _button = button;
        }

        private void OnEnable()
        {
            _button.onClick.AddListener(OnClick);
        }
        
        private void OnDisable()
        {
            _button.onClick.RemoveAllListeners();
        }

        private void OnClick() => WindowsManager.Open<ShopWindow>();
    }
}
