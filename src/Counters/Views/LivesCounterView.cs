/*
 * Shows the lives count and replaces values above 99 with 99+ in a smaller font, so 100 shows 99+
 * at size 38.
 */
using System.Globalization;
using UnityEngine;

namespace ValviNia.Counters.Views
{
    public class LivesCounterView : CounterView<LivesCounter>
    {
        protected override void UpdateText()
        {
            var overflow = Counter.Amount > 99;
            AmountText.text = overflow ? "99+" : Counter.Amount.ToString(CultureInfo.InvariantCulture);
            AmountText.fontSize = overflow ? 38 : 45;
        }
    }
}
