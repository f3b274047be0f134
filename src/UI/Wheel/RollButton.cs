/*
 * Drives the wheel's spin button. A click asks Wheel to roll, and Wheel's static OnRoll event,
 * raised with the picked reward, starts the presentation. It fires RollBegin, plays the spin
 * sound, shows the blocker, and shrinks the button while turning the arrow to the reward's sector.
 * It then fires RollEnd, hides the blocker, pops up the granted amount, animates the reward icon
 * and refreshes the price. GrannyIsIdle brings the button back.
 */
using System;
using System.Collections.Generic;
using ValviNia.Ambient;
using ValviNia.Configurations;
using ValviNia.Extensions;
using ValviNia.SoundFX;
using ValviNia.Sprites;
using ValviNia.UI.Wheel.Signals;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Ease = DG.Tweening.Ease;

namespace ValviNia.UI.Wheel
{
    [RequireComponent(typeof(Button))]
    public class RollButton : MonoBehaviour
    {
        [SerializeField] private Transform _arrowTransform;

        [SerializeField] private Image _reward;
        [SerializeField] private ParticleEffect _effect;

        [SerializeField] private TextMeshProUGUI _priceText;
        [SerializeField] private GameObject[] _views;

        [Inject] private RollBegin _rollBegin;

        [Inject] private RollEnd _rollEnd;

        [Inject] private GrannyIsIdle _grannyIdle;

        [Inject] private Config _config;

        [Inject(Id = "Blocker")] private GameObject _blocker;

        private Button _button;

        /// <summary>
        /// Sector index of each reward on the wheel face, each sector spanning 45 degrees. Coins
        /// shares index 5 with Life, and CoinsX2 shares 1 with LifeX2, matching the reward sets
        /// Wheel swaps on the paid platform.
        /// </summary>
        private readonly Dictionary<Wheel.Reward, int> _icons = new Dictionary<Wheel.Reward, int>
        {
            {Wheel.Reward.Blender, 0},
            {Wheel.Reward.LifeX2, 1},
            {Wheel.Reward.TurnerX2, 2},
            {Wheel.Reward.Empty2, 3},
            {Wheel.Reward.Pin, 4},
            {Wheel.Reward.Life, 5},
            {Wheel.Reward.Turner, 6},
            {Wheel.Reward.Empty1, 7},
            {Wheel.Reward.Coins, 5},
            {Wheel.Reward.CoinsX2, 1}
        };

        private void Start()
        {
            // The paid platform shows the second view in place of the first.
            if (_config.SelectedPlatform == Config.Platform.GameRoomPaid)
            {
                _views[0].SetActive(false);
                _views[1].SetActive(true);
            }

            UpdateView();
        }

        private void UpdateView()
        {
            // A spin count above zero shows a price of 0, otherwise 100.
            _priceText.text = (Resource.Get(Resource.Type.Spin)>0 ? 0 : 100).ToString();
        }

        private void Awake()
        {
            _button = GetComponent<Button>();
        }

        private void OnEnable()
        {
            _button.onClick.AddListener(OnClick);
            _grannyIdle.Listen(OnGrannyIdle);
            // OnRoll is a static event, so OnDisable must unsubscribe it or the handler stays
            // attached to Wheel.
            Wheel.OnRoll += OnRoll;
        }

        private void OnRoll(Wheel.Reward reward)
        {
            _rollBegin.Fire();
            Sounds.Play(Track.Name.WheelSpin);
            _blocker.SetActive(true);
            // Trace: with the arrow at 30 degrees and Pin (index 4), the turn is |30-360| + 720 +
            // 180 = 1230 degrees added. The first term turns back to zero from the current angle,
            // 720 adds two full turns, and the index term lands on the sector.
            var rotation = Math.Abs(_arrowTransform.localRotation.eulerAngles.z - 360) + 720 + _icons[reward] * 45;
            // The 0.6 s shrink and the 2.3 s spin start together, and the callback runs after the
            // longer spin ends.
            DOTween.Sequence().Append(transform.DOScale(Vector3.forward, .6f)
                .SetEase(Ease.InBack)).Join(_arrowTransform.DORotate(new Vector3(0, 0, rotation), 2.3f, RotateMode.WorldAxisAdd)
                .SetEase(Ease.InOutQuad)).AppendCallback(() =>
                {
                    // By now Wheel has already added the resource, since GiveReward runs right
                    // after OnRoll returns.
                    _rollEnd.Fire(reward);
                    _blocker.SetActive(false);
                    ShowRewardPopup(reward);
                    AnimateReward(reward);
                    UpdateView();
                });
        }

        private void ShowRewardPopup(Wheel.Reward reward)
        {
            Resource.Type resource;
            // An amount of one unless the case sets the larger amount that Wheel grants.
            var amount = 1;
            switch (reward)
            {
                // Empty and error results get no popup.
                case Wheel.Reward.Error:
                case Wheel.Reward.Empty2:
                case Wheel.Reward.Empty1:
                    return;
                case Wheel.Reward.TurnerX2:
                    resource = Resource.Type.Turner;
                    amount = 2;
                    break;
                case Wheel.Reward.LifeX2:
                    resource = Resource.Type.Lives;
                    amount = 2;
                    break;
                case Wheel.Reward.Blender:
                    resource = Resource.Type.Blender;
                    break;
                case Wheel.Reward.Pin:
                    resource = Resource.Type.Pin;
                    break;
                case Wheel.Reward.Turner:
                    resource = Resource.Type.Turner;
                    break;
                case Wheel.Reward.Life:
                    resource = Resource.Type.Lives;
                    break;
                case Wheel.Reward.Coins:
                    resource = Resource.Type.Coins;
                    amount = 150;
                    break;
                case Wheel.Reward.CoinsX2:
                    resource = Resource.Type.Coins;
                    amount = 300;
                    break;
                default:
                    // Every current Reward member has a case, so this throws only for values
                    // outside the enum.
                    throw new ArgumentOutOfRangeException(nameof(reward), reward, null);
            }
            
            // The amounts match what Wheel.GiveReward adds; for example, CoinsX2 shows 300.
            Resource.ShowView(resource, amount);
            
        }


        private void OnGrannyIdle()
        {
            // Grows back after a roll; the Button is enabled again only when the tween completes.
            transform.DOScale(Vector3.one, .6f)
                .SetEase(Ease.OutBack)
                .OnComplete(() => { _button.enabled = true; });
        }

        private void OnDisable()
        {
            _button.onClick.RemoveAllListeners();
            _grannyIdle.Unlisten(OnGrannyIdle);
            Wheel.OnRoll -= OnRoll;
        }

        private void OnClick()
        {
            // Wheel decides whether to spend a spin or start a purchase; the animation starts only
            // when OnRoll fires.
            Wheel.Roll();
        }

        private void AnimateReward(Wheel.Reward reward)
        {
            var sprite = SpriteCollection.Get(reward);
            // Empty and error results get no icon and no particles.
            if (reward == Wheel.Reward.Error || reward == Wheel.Reward.Empty1 || reward == Wheel.Reward.Empty2)
            {
                return;
            }

            _reward.sprite = sprite;
            _reward.gameObject.SetActive(true);

            // Starts tilted 45 degrees and invisible, then fades in, straightens and grows to 1.5
            // over 0.5 s, holds for 0.5 s, and grows to 2 while fading out over 0.5 s.
            _reward.transform.rotation = Quaternion.Euler(0, 0, 45);
            _effect.Play();

            DOTween.Sequence()
                .Append(_reward.DOFade(0, .25f).From())
                .Join(_reward.transform.DORotate(Vector3.zero, .5f).SetEase(Ease.OutBack))
                .Join(_reward.transform.SetScale(0).DOScale(1.5f, .5f).SetEase(Ease.OutBack))
                .AppendInterval(.5f)
                .Append(_reward.transform.DOScale(2, .5f).SetEase(Ease.InBack))
                .Join(_reward.DOFade(0, .5f))
                .AppendCallback(() =>
                {
                    // Alpha goes back to 1, so the next reward's From() fade runs toward full
                    // opacity.
                    _reward.SetAlpha(1);
                    _reward.gameObject.SetActive(false);
                });
        }
    }
}
