/*
 * Tags a daily reward icon with the reward it displays.
 */
using UnityEngine;

namespace ValviNia.UI.Windows.Daily {
    public class DailyRewardIcon : MonoBehaviour {
        public DailyBonus.Reward Type;
    }
}
