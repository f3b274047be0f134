/*
 * Fills one achievement row from an Achievement: its icon, locked look, localized title and
 * description, progress percentage and reward badge. Initialize sets up a freshly created item and
 * returns it so calls can chain. An achievement that is neither revealed nor unlocked gets a
 * generic title, and its description and progress are hidden. Start shrinks the row to zero scale
 * so the owner can grow it with a tween.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ValviNia.Achievements;
using TMPro;
using Zenject;
using ValviNia.Extensions;
using ValviNia.Languages;
using ValviNia.Sprites;
using Debug = ValviNia.Debug;


namespace ValviNia.UI.Windows.Achievements {
    public class AchievementItem : MonoBehaviour {
        [SerializeField] private Image _background;

        [SerializeField] private Image _icon;
        [SerializeField] private Image _reward;

        [SerializeField] private TextMeshProUGUI _rewardAmount;

        [SerializeField] private TextMeshProUGUI _title;
        [SerializeField] private TextMeshProUGUI _description;
        [SerializeField] private TextMeshProUGUI _progress;
        [SerializeField] private Sprite[] _sprites;

        [SerializeField] private Sprite _lockedBackground;
        [SerializeField] private Material _lockedMaterial;

        [SerializeField] private GameObject _rewardCheck;

        [Inject] private AchievementsWatcher _achievements;

        public AchievementItem Initialize(Achievement achievement) {
            if (achievement == null) {
                return this;
            }

            // The condition amounts to revealed or unlocked; otherwise the icon keeps its prefab
            // sprite. The sprite array is indexed by the kind's numeric value, so its order must
            // follow Achievement.Kind.
            if (achievement.Revealed || !achievement.Revealed && achievement.Unlocked) {
                _icon.sprite = _sprites[(int) achievement.Type];
            }

            if (!achievement.Unlocked) {
                _background.sprite = _lockedBackground;
                _icon.material = _lockedMaterial;
            }

            SetTexts(achievement);

            SetRewardSprite(achievement);
            
            return this;
        }

        private void SetTexts(Achievement achievement) {

            var revealed = achievement.Revealed;
            var unlocked = achievement.Unlocked;

            _title.text = revealed || unlocked ? GetName(achievement.Type) : Localization.GetText(LocalizationItem.HiddenAchievement);
            if (!revealed && !unlocked) {
                _description.gameObject.SetActive(false);
                _progress.gameObject.SetActive(false);
                return;
            }
            _description.text = GetDescription(achievement.Type);

            var increment = achievement as IncrementalAchievement;

            if (increment == null) {
                _progress.text = string.Empty;
                return;
            }

            // Only a still-locked incremental achievement shows progress, with two decimals:
            // MaxAchieved 3 of Total 8 gives 37.50%.
            _progress.text = unlocked ? string.Empty : string.Format("{0:0.00}", increment.MaxAchieved / (float)increment.Total * 100) + "%";
        }

        private string GetDescription(Achievement.Kind type) {
            // Builds the enum member name from the kind plus a suffix; Enum.Parse throws if
            // LocalizationItem has no member with that name.
            return Localization.GetText((LocalizationItem)Enum.Parse(typeof(LocalizationItem), type + "Description"));
        }

        private string GetName(Achievement.Kind type) {
            return Localization.GetText((LocalizationItem)Enum.Parse(typeof(LocalizationItem), type + "Name"));
        }

        private void SetRewardSprite(Achievement achievement) {
            var achievementReward = _achievements.GetReward(achievement.Type);
            if (achievementReward == null) {
                // With no reward, the whole reward badge (the image's parent) is hidden.
                _reward.transform.parent.gameObject.SetActive(false);
                
                return;
            }
            // The amount label appears only when the amount is above one, and the check mark
            // appears once the achievement is unlocked.
            _rewardAmount.gameObject.SetActive(achievementReward.Amount > 1);
            _rewardAmount.text = achievementReward.Amount.ToString();
            _reward.sprite = SpriteCollection.Get(achievementReward.Type);

            _rewardCheck.SetActive(achievement.Unlocked);
        }

        void Start() {
            transform.SetScale(0);
        }

        public class Factory : Factory<AchievementItem>
        {
        }
    }
}
