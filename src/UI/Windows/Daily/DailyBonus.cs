/*
 * Decides at startup whether to show the daily reward window. It is skipped during a tutorial and
 * shown at most once per calendar day, and a day counts only when the window closes accepted.
 */
using System;
using ValviNia.Ads;
using ValviNia.Analytics;
using ValviNia.Extensions.Zenject;
using static ValviNia.Model.Root;
using ValviNia.Tutorials;
using System.Linq;
using UnityEngine.SceneManagement;

namespace ValviNia.UI.Windows.Daily {
    public class DailyBonus : ILateInitializable {
        public void LateInitialize() {
            if (Tutorial.Any) return;
            if (Player.LastDailyShowTime.Date >= DateTime.Today.Date) return;
            WindowsManager.Open<DailyWindow>().OnClose(accept => {
                if (!accept) return;
                Player.LastDailyShowTime = DateTime.Now;
            });
        }

        /// <summary>
        /// DailyWindow casts Life, Blender and FreeSpin to Resource.Type, so these numbers must
        /// line up with that enum.
        /// </summary>
        public enum Reward {
            Error = -1,
            Coins,
            Life,
            Points,
            Blender,
            FreeSpin = 5
        }
    }
}
