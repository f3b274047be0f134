/*
 * Base class for animated popup windows. Open fires the WindowOpen signal and calls Show, which
 * activates the window, plays its sound, scales it up from zero with an elastic tween, and then
 * plays the Appear animation of every injected AnimatedAppearance. Close raises the blocker, plays
 * the close sound and shrinks the window. When the shrink ends, the window is deactivated, the
 * blocker is lowered, the WindowClose signal fires and the one-shot OnClose callbacks run.
 * Subclasses implement Init, which receives their own Parameters subclass.
 */
using System;
using System.Collections.Generic;
using ValviNia.Extensions;
using ValviNia.Signals;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.UI.Windows
{
    public abstract class Window : MonoBehaviour
    {
        [SerializeField] protected Button CloseButton;

        [Inject] protected SoundFX.Sounds Sounds;

        [Inject(Id = "Blocker")]
        protected GameObject Blocker;

        [Inject]
        private WindowClose _windowClose;

        [Inject]
        private WindowOpen _windowOpen;

        [Inject]
        private List<AnimatedAppearance> _animatedItems;

        public abstract void Init(Parameters parameters = null);

        protected virtual SoundFX.Track.Name OpenSound => SoundFX.Track.Name.WindowOpen;

        protected virtual SoundFX.Track.Name CloseSound => SoundFX.Track.Name.WindowClose;

        /// <summary>
        /// Callbacks pile up until the next close fires them, and then the list is cleared.
        /// </summary>
        private event Action<bool> OnCloseEvent;

        public abstract class Parameters
        {
        }

        public virtual void Open()
        {
            FireOpenEvent();
            Show(() => 
            {
                // The blocker is lowered only after the scale tween and all item appearances have
                // finished.
                Blocker.SetActive(false); 
            });
        }

        public virtual void Show(Action callback = null)
        {
            gameObject.SetActive(true);

            SoundFX.Sounds.Play(OpenSound);

            transform.SetScale(0.0f).DoScaleFastElastic(0.5f)
                .AppendCallback(() => { AppearGUI(callback); });
        }

        /// <summary>
        /// Unlike Close, this plays no sound or animation and fires no close signal; WindowsManager
        /// uses it to hide the window beneath a newer one.
        /// </summary>
        public virtual void Hide(Action callback = null)
        {
            gameObject.SetActive(false);

            if (callback != null) callback();
        }

        #region Events

        public void OnClose(Action<bool> callback)
        {
            if (callback != null) OnCloseEvent += callback;
        }

        protected void FireOpenEvent()
        {
            _windowOpen.Fire(this);
        }

        #endregion

        #region UI

        protected virtual void OnEnable()
        {
            CloseButton.onClick.AddListener(OnCloseClick);
        }

        protected virtual void OnDisable()
        {
            CloseButton.onClick.RemoveAllListeners();
        }

        protected virtual void OnCloseClick()
        {
            Close(false);
        }

        protected virtual void Start()
        {
            // Items start hidden so that AppearGUI can animate them in from that state.
            foreach (var appearance in _animatedItems) 
                appearance.Hide();
        }

        protected virtual void Close(bool accept)
        {
            Blocker.SetActive(true);

            SoundFX.Sounds.Play(CloseSound);

            // Vector3.forward is (0, 0, 1), so X and Y shrink to zero.
            transform.DOScale(Vector3.forward, 0.5f)
                .SetEase(Ease.InBack)
                .OnComplete(() => { OnCloseAnimationEnd(accept); });
        }

        /// <summary>
        /// Skips the blocker, sound and tween, but runs the same end steps as an animated close.
        /// </summary>
        protected virtual void CloseImmediate(bool accept)
        {
            OnCloseAnimationEnd(accept);
        }

        #endregion

        #region Private

        protected void FireCloseEvent(bool accept)
        {
            // The signal fires before the callbacks; WindowsManager destroys the window on this
            // signal, and Unity defers Destroy to the end of the frame, so the callbacks still
            // run.
            _windowClose.Fire(this);

            if (OnCloseEvent != null)
            {
                OnCloseEvent(accept);
                OnCloseEvent = null;
            }
        }

        protected void AppearGUI(Action callback)
        {
            // The counter is shared by every item's closure; the callback runs when the count
            // reaches the number of items, for example on the third report with three items.
            var visualized = 0;

            if (_animatedItems.Count <= 0)
            {
                if (callback != null) callback();

                return;
            }

            foreach (var item in _animatedItems)
            {
                item.Appear(() =>
                {
                    visualized++;
                    if (visualized >= _animatedItems.Count)
                    {
                        if (callback != null) callback();
                    }
                });
            }
        }

        private void OnCloseAnimationEnd(bool accept)
        {
            gameObject.SetActive(false);
            Blocker.SetActive(false);
            FireCloseEvent(accept);
        }

        #endregion
    }
}
