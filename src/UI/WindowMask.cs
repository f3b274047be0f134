/*
 * Shows a fading backdrop image behind windows and passes clicks on it out through OnClick. Show
 * activates the object and fades in, while Hide fades out and then deactivates it. Hide is ignored
 * while a Show fade is still running.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ValviNia.UI {
    [RequireComponent(typeof(Image))]
    [RequireComponent(typeof(Button))]
    public class WindowMask : MonoBehaviour {

        private Button _button;
        private Image _image;

        public event System.Action OnClick;


        private bool _animating;

        public void Show(float endValue = 0.5f, float duration = 0.2f) {

            gameObject.SetActive(true);
            _animating = true;

            // Stops any running fade first, so an earlier fade-out cannot finish later and
            // deactivate the object after this Show.
            _image.DOKill();
            _image.DOFade(endValue, duration).OnComplete(() => _animating = false);
        }

        public void Hide(float duration = 0.2f) {

            if (_animating) return;
            _image.DOFade(0, duration).OnComplete(() => gameObject.SetActive(false));
        }

        protected void OnEnable() {
            _button.onClick.AddListener(FireClickEvent);
        }

        protected void OnDisable() {
            _button.onClick.RemoveAllListeners();
        }

        private void FireClickEvent() {
            if (OnClick != null) OnClick();
        }

        private void Awake() {
            _image = GetComponent<Image>();
            _button = GetComponent<Button>();
        }
    }
}
