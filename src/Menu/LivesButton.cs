/*
 * Opens the shop on its lives page when clicked, and hides itself at Start when the configured
 * platform is GameRoomPaid. The Config and the Button are injected, and the click listener is
 * added on each enable and cleared on each disable.
 */
using ValviNia.Configurations;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Shop;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.Menu
{
    [RequireComponent(typeof(Button))]
    public class LivesButton : MonoBehaviour
    {
        private Button _button;
        private Config _config;

        public void Start()
        {
            if (_config.SelectedPlatform == Config.Platform.GameRoomPaid)
            {
                // Deactivating the object here runs OnDisable, which removes the listener that
                // OnEnable just added.
                gameObject.SetActive(false);
            }
        }

        [Inject]
        private void Construct(Button button, Config config)
        {
            _button = button;
            _config = config;
        }
        
        private void OnEnable()
        {
            _button.onClick.AddListener(OnClick);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveAllListeners();
        }

        private void OnClick() => WindowsManager.Open<ShopWindow>(new ShopWindow.Parameters(ShopPageName.Lives));
    }
}
