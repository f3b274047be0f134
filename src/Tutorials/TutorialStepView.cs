/*
 * Shows one tutorial callout. Show activates the view, fills in the localized text and sizes the
 * bubble to it, lights at most one glow and, for a glow index, moves a scene object under this
 * view; then it scales and fades its parts in. Hide puts that object back under its old parent,
 * scales the same parts to zero, deactivates the view, and restores the recorded scales and alphas
 * so the next Show starts from the same values. Hide relies on the transform list and scales that
 * the last Show recorded.
 */
using System;
using System.Linq;
using ValviNia.Counters.Views;
using ValviNia.Extensions;
using ValviNia.Languages;
using ValviNia.Menu;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Ease = DG.Tweening.Ease;

namespace ValviNia.Tutorials
{
    public class TutorialStepView : MonoBehaviour
    {
        [SerializeField] private Transform[] _transformsToScale;
        [SerializeField] private Graphic[] _graphicsToFade;
        [SerializeField] private GameObject[] _glows;

        [SerializeField] private Image _image;
        [SerializeField] private Button _button;

        [SerializeField] private Transform _granny;

        [Inject] private TextMeshProUGUI _text;
        /// <summary>
        /// Parent the target had before UpdateView moved it under this view; Hide puts the target
        /// back there and clears both fields.
        /// </summary>
        private Transform _originalParent;

        private Transform _target;

        /// <summary>
        /// Local scales captured by AnimateShow before its From() tweens, written back after Hide
        /// has shrunk everything to zero.
        /// </summary>
        private Vector3[] _originalScales;

        public event Action OnClick;

        public void Hide()
        {
            if (_target != null)
            {
                _target.SetParent(_originalParent);
                _target = null;
                _originalParent = null;
            }

            foreach (var trs in _transformsToScale)
            {
                // Each transform's completion deactivates the view and restores every recorded
                // scale, so the parts are back at full size when the next Show tweens them from
                // zero.
                trs.DOScale(Vector3.zero, .3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    gameObject.SetActive(false);


                    for (var i = 0; i < _transformsToScale.Length; i++)
                    {
                        var trsToScale = _transformsToScale[i];
                        trsToScale.localScale = _originalScales[i];
                    }
                });
            }

            foreach (var graphic in _graphicsToFade)
            {
                // The alpha is put back once faded out, so the next Show's From() fades in to it
                // rather than from zero to zero.
                var alpha = graphic.color.a;
                graphic.DOFade(0, .3f).OnComplete(() => graphic.SetAlpha(alpha));
            }
        }

        public void Show(LocalizationItem item, bool showButton, int glow = -1, bool updateGranny = true)
        {
            gameObject.SetActive(true);
            UpdateView(item, showButton, glow);
            AnimateShow(updateGranny);
        }

        private void UpdateView(LocalizationItem item, bool showButton, int glow)
        {
            _text.text = Localization.GetText(item);
            _button.gameObject.SetActive(showButton);
            // Bubble height follows the text: a preferred height of 100 gives 160. The width is
            // kept.
            _image.rectTransform.sizeDelta = new Vector2(_image.rectTransform.sizeDelta.x, 60 + _text.preferredHeight);

            for (var i = 0; i < _glows.Length; i++)
            {
                var glowObj = _glows[i];
                // Only the glow whose index equals the argument is switched on; -1 or an index
                // past the array turns them all off.
                glowObj.SetActive(glow == i);
            }

            if (glow < 0)
            {
                return;
            }

            // Glow 0 takes the second PlayButton found, so at least two must exist; any other
            // non-negative index uses the progress counter.
            _target = glow == 0
                ? FindObjectsOfType<PlayButton>()[1].transform
                : FindObjectOfType<ProgressCounterView>().transform;


            // FindObjectOfType gives null when no counter exists, which leaves nothing to
            // reparent.
            if (_target == null)
            {
                return;
            }

            _originalParent = _target.parent;
            _target.SetParent(transform);
        }

        private void AnimateShow(bool updateGranny)
        {
            // Starts at 1, so the first part waits 0.1 s, the next 0.2 s and the third 0.3 s.
            var i = 1;
            // Rebuilt on each Show, so Hide animates exactly the parts the last Show chose; the
            // granny is included only when updateGranny is true.
            _transformsToScale = updateGranny
                ? new[] {_granny, _image.transform, _button.transform}
                : new[] {_image.transform, _button.transform};

            _originalScales = _transformsToScale.Select(x => x.localScale).ToArray();
            foreach (var trs in _transformsToScale)
            {
                // From() tweens from zero up to the scale captured just above.
                trs.DOScale(0, .4f).From().SetEase(Ease.OutBack).SetDelay(.1f * i++);
            }

            foreach (var graphic in _graphicsToFade)
            {
                graphic.DOFade(0, .3f).From();
            }
        }

        private void Start()
        {
            // Keeps the view hidden from its first frame until Show activates it.
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            _button.onClick.AddListener(OnButtonClick);
        }

        private void OnDisable()
        {
            // RemoveAllListeners drops every listener added to this button in code, not only
            // OnButtonClick.
            _button.onClick.RemoveAllListeners();
        }

        private void OnButtonClick()
        {
            OnClick.InvokeNotNull();
        }
    }
}
