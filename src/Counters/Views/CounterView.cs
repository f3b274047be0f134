using ValviNia.Model;
using TMPro;
using UnityEngine;
using Zenject;

namespace ValviNia.Counters.Views
{
    /// <summary>
    /// Binds an injected counter to a TextMeshPro text. The text is drawn in Start and redrawn on
    /// each OnChange while the component is enabled, and each subclass sets the format in
    /// UpdateText.
    /// </summary>
    public abstract class CounterView<TCounter> : CounterViewBase where TCounter : IChangable
    {
        [SerializeField] protected TextMeshProUGUI AmountText;
        [Inject] private TCounter _counter;

        protected TCounter Counter => _counter;

        public override void Start()
        {
            UpdateText();
        }

        /// <summary>
        /// Overrides must call base, or the view stops following the counter.
        /// </summary>
        protected virtual void OnEnable()
        {
            _counter.OnChange += OnAmountChange;
        }

        protected virtual void OnDisable()
        {
            _counter.OnChange -= OnAmountChange;
        }

        private void OnAmountChange()
        {
            UpdateText();
        }
    }
}
