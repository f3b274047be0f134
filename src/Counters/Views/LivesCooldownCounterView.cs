/*
 * Shows the lives cooldown as minutes and seconds, or FULL once it reaches zero.
 */
using System;
using TMPro;
using UnityEngine;

namespace ValviNia.Counters.Views
{
    public class LivesCooldownCounterView : CounterView<LivesCooldownCounter>
    {
        protected override void UpdateText()
        {
            if (Counter.Amount <= 0d)
            {
                AmountText.text = "FULL";
                return;
            }
            // 125.7 seconds after midnight formats as 02:05, and hours are dropped.
            AmountText.text = DateTime.Today.AddSeconds(Counter.Amount).ToString("mm\\:ss");
        }
    }
}
