/*
 * One tappable daily reward card. A click rolls a weighted random reward, reveals the matching
 * child icon with a fade and pulse, and then raises OnClick with that reward. Start gathers the
 * icons from the rewards parent's children, keyed by their Type. Once a card has been used,
 * SetActive never re-enables it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Ambient;
using ValviNia.Configurations;
using ValviNia.Extensions;
using Zenject;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ValviNia.UI.Windows.Daily
{
    [RequireComponent(typeof(Button))]
    public class DailyItem : MonoBehaviour {
        [SerializeField] private Image _closedImage;

        [SerializeField] private Transform _rewardsParent;

        [SerializeField] private ParticleEffect _particles;

        [Inject] private Button _button;

        [Inject(Id = "Blocker")] private GameObject _blocker;

        [Inject] private Config _config;

        public event Action<DailyBonus.Reward> OnClick;

        private bool _used;

        /// <summary>
        /// Weights in order, summed cumulatively by Roll: FreeSpin 0.1, Points 0.3, Life 0.3,
        /// Blender 0.3, for a total of 1.
        /// </summary>
        private List<KeyValuePair<DailyBonus.Reward, float>> _chances = new List<KeyValuePair<DailyBonus.Reward, float>>
        {
            new KeyValuePair<DailyBonus.Reward, float>(DailyBonus.Reward.FreeSpin, 0.1f),
            new KeyValuePair<DailyBonus.Reward, float>(DailyBonus.Reward.Points, 0.3f),
            new KeyValuePair<DailyBonus.Reward, float>(DailyBonus.Reward.Life, 0.3f),
            new KeyValuePair<DailyBonus.Reward, float>(DailyBonus.Reward.Blender, 0.3f),
        };

        private Dictionary<DailyBonus.Reward, DailyRewardIcon> _icons = new Dictionary<DailyBonus.Reward, DailyRewardIcon>();

        public void SetActive(bool active) {
            _button.enabled = active && !_used;
        }

        private void OnEnable() {
            _button.onClick.AddListener(OnButtonClick);
        }

        private void OnDisable() {
            _button.onClick.RemoveAllListeners();
        }

        private void OnButtonClick() {
 
            // Turns on the shared blocker before the reveal; this class never turns it off.
            _blocker.SetActive(true);

            var reward = Roll();
            _used = true;

            var icon = _icons[reward];
            var graphics = icon.GetComponentsInChildren<Graphic>();

            icon.gameObject.SetActive(true);
            _particles.Play();

            var sequence = DOTween.Sequence()
                .Append(_closedImage.DOFade(0, 0.5f))
                .Join(_closedImage.transform.DOScale(1.5f, 0.5f));

            foreach (var graphic in graphics)
            {
                sequence.Join(graphic.DOFade(0, 0.35f).From());
            }

            // Two yoyo loops grow the icon to 1.5 and back in 0.7 seconds, joined with the 0.5
            // second card fade. With the 0.5 second interval added, OnClick fires after about 1.2
            // seconds.
            sequence.Join(icon.transform.SetScale(1).DOScale(1.5f, 0.35f).SetLoops(2, LoopType.Yoyo))
                .AppendInterval(0.5f)
                .AppendCallback(() =>
                {
                    if (OnClick != null) OnClick(reward);
                });
        }

        private void Start() {
            foreach (Transform child in _rewardsParent) {
                child.gameObject.SetActive(false);
                var icon = child.GetComponent<DailyRewardIcon>();
                // Each child must carry a DailyRewardIcon; a later child with the same Type
                // replaces the earlier one.
                _icons[icon.Type] = icon;
            }

            if (_config.SelectedPlatform != Config.Platform.GameRoomPaid) return;
            // On the paid GameRoom platform, Life's slot is swapped for Coins with the same 0.3
            // weight.
            _chances[2] = new KeyValuePair<DailyBonus.Reward, float>(DailyBonus.Reward.Coins, 0.3f);
        }


        private DailyBonus.Reward Roll() {
            // Returns the first reward whose running total reaches the roll. For example, 0.05
            // gives FreeSpin, and 0.25 gives Points because 0.25 is above 0.1 but not above 0.4. A
            // roll above the final total returns Error.
            var roll = UnityEngine.Random.Range(0, 1f);
            var sum = 0f;
            foreach (var item in _chances) {
                sum += item.Value;

                if (roll > sum) continue;

                return item.Key;
            }
        
            return DailyBonus.Reward.Error;
        }
    }
}
