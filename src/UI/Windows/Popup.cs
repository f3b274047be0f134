/*
 * Base sliding notification. Each message is a Data entry in _sequence: setters edit the newest
 * unbaked entry, creating one if needed, and Show bakes it and adds this popup to the global
 * PopupQueue. When the queue calls ShowNext, the oldest entry is dequeued and displayed, the panel
 * slides to y = 0, holds, and slides back, and OnReachUp runs the queue's callback and resets the
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;

namespace ValviNia.UI.Windows
{
    public class Popup : MonoBehaviour
    {
#region Inspector
        [SerializeField]
        protected TextMeshProUGUI Message;
#endregion

#region Private vars
        /// <summary>
        /// Entries in creation order; only the last unbaked entry is editable, and baked entries
        /// wait here for ShowNext.
        /// </summary>
        private readonly Queue<Data> _sequence = new Queue<Data>();
        private float _originalY;

        /// <summary>
        /// Holds one callback per ShowNext call; OnReachUp consumes one, which lets PopupQueue
        /// advance.
        /// </summary>
        private Queue<Action> _finalCallbacks = new Queue<Action>();
#endregion

#region Nested
        protected class Data
        {
            /// <summary>
            /// Set by Show. Once an entry is baked, the next setter call starts a fresh entry.
            /// </summary>
            public bool Baked;
            public string Message;
        }
#endregion

#region Public
        public Popup SetText(string text)
        {
            GetEditableData<Data>().Message = text;
            return this;
        }

        /// <summary>
        /// Show bakes the current entry and queues this popup globally; each Show that bakes an
        /// entry adds one queue slot for it.
        /// </summary>
        public void Show()
        {
            if(_sequence.Count <= 0)
            {
                return;
            }

            // Each call bakes one entry, so every message needs its own Show: SetText("A").Show();
            // SetText("B").Show() queues two entries and two queue slots.
            Data toBake = _sequence.LastOrDefault(d => !d.Baked);
            if(toBake != null)
            {
                toBake.Baked = true;
                PopupQueue.Add(this);
            }
        }

        public virtual void ShowNext(Action callback = null)
        {
            if(_sequence.Count <= 0)
            {
                return;
            }

            if(callback != null)
            {
                _finalCallbacks.Enqueue(callback);
            }

            Data data = _sequence.Dequeue();
            ShowPrep(data);
            GoDown(OnReachDown);
        }
#endregion

#region Protected
        protected virtual void ShowPrep(Data data)
        {
            Message.text = data.Message;
        }

        protected virtual void OnReachDown()
        {
            GoUp();
        }

        protected virtual void Refresh()
        {
            RectTransform rectTransform = transform as RectTransform;
            if(rectTransform == null)
            {
                return;
            }
            rectTransform.anchoredPosition = new Vector2(0, _originalY);
        }

        protected void GoUp()
        {
            RectTransform rect = transform as RectTransform;
            if(rect == null)
            {
                return;
            }
            
            // Holds at y = 0 for 1 s, then returns to _originalY over 0.2 s.
            rect.DOAnchorPosY(_originalY, 0.2f).SetEase(Ease.InSine).SetDelay(1.0f).OnComplete(OnReachUp);
        }

        protected virtual void OnReachUp()
        {
            if(_finalCallbacks.Count > 0)
            {
                _finalCallbacks.Dequeue()();
            }

            Refresh();
        }

        protected TData GetEditableData<TData>() where TData : Data
        {
            Data data = _sequence.LastOrDefault(d => !d.Baked);
            if(data != null)
            {
                return data as TData;
            }

            // Creates the entry with TData's first declared constructor and no arguments, so a
            // Data subclass needs a parameterless constructor first.
            data = (TData)typeof(TData).GetConstructors()[0].Invoke(new object[0]);
            _sequence.Enqueue(data);

            return (TData)data;
        }
#endregion

#region Private
        void GoDown(Action callback = null)
        {
            RectTransform rectTransform = transform as RectTransform;
            if(rectTransform == null)
            {
                return;
            }

            // SetAsLastSibling runs when the slide starts, so this popup draws above its siblings.
            rectTransform.DOAnchorPosY(0, 0.2f).SetEase(Ease.OutSine).OnStart(() => transform.SetAsLastSibling()).OnComplete(() =>
                                                                                                {
                                                                                                    if(callback != null)
                                                                                                    {
                                                                                                        callback();
                                                                                                    }
                                                                                                });
        }

        void Start()
        {
            RectTransform rectTransform = transform as RectTransform;
            if(rectTransform == null)
            {
                return;
            }

            // The resting y is the panel's own height, read once here; Refresh moves the panel
            // back to it after every show.
            _originalY = rectTransform.sizeDelta.y;
            Refresh();
        }
#endregion
    }
}
