/*
 * Opens the achievements list with an elastic scale-in, then adds one row per enabled achievement.
 * The rows are spaced 0.05 seconds apart on the same tween sequence.
 */
using System;
using System.Linq;
using ValviNia.Achievements;
using ValviNia.Extensions;
using ValviNia.SoundFX;
using DG.Tweening;
using Zenject;
using UnityEngine;


namespace ValviNia.UI.Windows.Achievements
{
    public class AchievementsWindow : Window {
        [SerializeField] private Transform _itemsRoot;

        [Inject] private AchievementItem.Factory _factory;

        public override void Init(Parameters parameters = null) {}

        public override void Show(Action callback = null) {
            gameObject.SetActive(true);
            

            Sounds.Play(OpenSound);
            var sequence = transform.SetScale(0).DoScaleFastElastic(0.5f).AppendCallback(() => AppearGUI(callback));

            // Every kind except Error is looked up, and null or disabled achievements get no row.
            // With ten rows, the last one appears half a second after the window animation and
            // AppearGUI finish.
            foreach (var item in ((Achievement.Kind[])Enum.GetValues(typeof(Achievement.Kind))).Where(x => x != Achievement.Kind.Error).Select(AchievementsManager.GetAchievement).Where(x => x != null && x.Enabled)) {
                // Local copy, so each queued callback keeps its own achievement.
                var current = item;
                sequence.AppendInterval(0.05f).AppendCallback(() => {
                    var newItem = _factory.Create().Initialize(current);
                    newItem.transform.SetParent(_itemsRoot, false);
                    newItem.transform.DoScaleFastElastic(0.5f);
                });
            }
        }
    }
}
