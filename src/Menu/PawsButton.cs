/*
 * Shows the player's paws count on a button and opens the shop on its paws page when clicked.
 * UpdateText, called by the counter base class, writes the amount and then resizes the background
 * to fit the text. The Button and background Image are injected, and the click listener follows
 * the enable and disable cycle.
 */
using System.Globalization;
using ValviNia.IAPs;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Shop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
                                                                                   
namespace ValviNia.Menu
{                                                        
    [RequireComponent(typeof(Button))]                 
    public class PawsButton : Counters.Views.CounterView<Counters.PawsCounter>
    {                                                                                               
        private const float MIN_WIDTH = 91f;           
        private const float ADDITIONAL_WIDTH = 101.3f; 
                                                       
        private Button _button;                        
        private Image _background;

        protected override void UpdateText()
        {
            // Counts above 999999 become the text "999999+", which keeps the label, and so the
            // background, from growing without limit.
            AmountText.text = Counter.Amount > 999999 ? "999999+" : Counter.Amount.ToString(CultureInfo.InvariantCulture);
            UpdateSizes();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _button.onClick.AddListener(OnClick);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // RemoveAllListeners drops every handler on this Button, so each enable adds back
            // exactly one OnClick.
            _button.onClick.RemoveAllListeners();
        }

        [Zenject.Inject]                                                       
        private void Construct(Button button, Image background) 
        {                                                               
            _button = button;                                                  
            _background = background;
        }                                                                      

        private void UpdateSizes()
        {
            // The width is the larger of the text's preferred width and MIN_WIDTH, plus
            // ADDITIONAL_WIDTH. A short label 50 wide still gets 91 + 101.3 = 192.3, and a label
            // 150 wide gets 251.3; the height stays as it is.
            float width = (AmountText.preferredWidth < MIN_WIDTH ? MIN_WIDTH : AmountText.preferredWidth) + ADDITIONAL_WIDTH;
            _background.rectTransform.sizeDelta = new Vector2(width, _background.rectTransform.sizeDelta.y);
        }
        
        private void OnClick() => WindowsManager.Open<ShopWindow>(new ShopWindow.Parameters(ShopPageName.Paws));
    }                                                  
}
