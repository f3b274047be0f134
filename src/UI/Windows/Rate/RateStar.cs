/*
 * Wraps one star button of the rating row. A click raises OnClick with the star itself, and Select
 * shows or hides the star's highlight by toggling its first child object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.UI.Windows.Rate
{
    [RequireComponent(typeof(Button))]
    public class RateStar : MonoBehaviour
    {
        [Inject] private Button _button;

        private GameObject _starImage;

        public event Action<RateStar> OnClick;

        public void Select(bool select)
        {
            _starImage.SetActive(select);
        }

        private void Awake()
        {
            // The star must have at least one child, and that child's active state is the selected
            // look.
            _starImage = transform.GetChild(0).gameObject;
        }

        private void OnEnable()
        {
            _button.onClick.AddListener(OnButtonClick);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveAllListeners();
        }

        private void OnButtonClick()
        {
            OnClick?.Invoke(this);
        }
    }
}
