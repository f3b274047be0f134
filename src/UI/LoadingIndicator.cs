using ValviNia.Extensions;
using ValviNia.Languages;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.UI
{
    public class LoadingIndicator : MonoBehaviour
    {
        [SerializeField] private Image _main;
        [SerializeField] private Image _flare;

        [SerializeField] private Sprite _engSprite;

        /// <summary>
        /// A per-instance copy of the flare material, so moving the gradient offset does not affect
        /// other images that share the original.
        /// </summary>
        private Material _material;

        private Sprite _ruSprite;
        private Sequence _sequense;

        private float OffsetX
        {
            // Only the X offset of the "_GradientTex" texture is animated; the setter always
            // resets Y to 0.
            get => _material.GetTextureOffset("_GradientTex").x;
            set => _material.SetTextureOffset("_GradientTex", new Vector2(value, 0));
        }


        private void Start()
        {

            ChangeLanguage(Localization.CurrentLanguage);
            Play(0);
        }

        private void Play(float delay)
        {
            // Each pass resets the gradient to 0.5, waits, sweeps it to -2 over 1.5 s, then starts
            // again after a 1 s pause, looping until disabled. A pass still running is killed first,
            // so Start and each scale-in keep one loop only, the one that OnDisable kills.
            if (_sequense != null)
                _sequense.Kill();

            _sequense = DOTween.Sequence()
                .AppendCallback(() => { OffsetX = .5f; })
                .AppendInterval(delay)
                .Append(DOTween.To(() => OffsetX, x => OffsetX = x, -2f, 1.5f))
                .AppendCallback(() => Play(1));
        }

        private void OnDisable()
        {
            if (_sequense == null)
            {
                return;
            }

            // Killing the sequence stops the loop; without this, the self-scheduling Play calls
            // would keep going while the object is hidden.
            _sequense.Kill();
            _sequense = null;
        }

        private void OnEnable()
        {
            transform.SetScale(0).DOScale(Vector3.one, .3f)
                .SetEase(Ease.OutBack)
                .OnComplete(() => Play(0));
        }

        private void ChangeLanguage(Language lang)
        {
            // The sprite assigned in the scene counts as the Russian art; every other language
            // gets _engSprite.
            var sprite = lang == Language.Ru ? _ruSprite : _engSprite;
            _main.sprite = sprite;
            _flare.sprite = sprite;
        }

        private void Awake()
        {
            // Must run before Start, which reads _ruSprite and _material.
            _ruSprite = _main.sprite;
            _material = new Material(_flare.material);
            _flare.material = _material;
        }
    }
}
