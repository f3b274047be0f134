/*
 * Paw item view that can be selected, nudged by a short wave effect, and tweened to new grid
 * coords, with an optional OutBack clip after it arrives.
 */
using System;
using ValviNia.Extensions;
using DG.Tweening;
using UnityEngine;
using Zenject;
using ValviNia.Game.Components.Interfaces;
using ValviNia.Game.Items.Model;

namespace ValviNia.Game.Items.View
{
    public class PawView : ItemView, ISelectable, IWaveAffected, IMovableView
    {
        [Inject]
        private ISelectionComponent _selectionComponent;

        /// <summary>
        /// Set while a wave tween runs so overlapping waves are ignored. The yoyo's OnComplete
        /// clears it.
        /// </summary>
        private bool _waving;

        public void Select(bool active)
        {
            _selectionComponent.SetActive(active);
        }

        public void Wave(Vector3 origin, float force = 1f)
        {
            if (_waving)
                return;

            _waving = true;
            var delta = transform.localPosition - origin;
            // Points away from origin and shrinks with distance. With force 1 and a distance of 2
            // the length is 1 / (2 * 7), about 0.071.
            var offset = force * delta.normalized / (delta.magnitude * 7);

            // With force 1, Atan(0) is 0, so each leg lasts 0.1 s. Two Yoyo loops move out and
            // back. Larger forces approach about 0.126 s per leg.
            InnerContent.DOLocalMove(offset, (float)((1d + Math.Atan(force - 1) / 6) / 10)).SetLoops(2, LoopType.Yoyo)
                .OnComplete(() => _waving = false);
        }

        public void Move(Coords target, bool playOutBack, Action callback)
        {
            var destination = target.GetLocalPosition();
            // Duration is 0.1 s per cell of distance, so two cells take 0.2 s.
            transform.DOLocalMove(destination, Vector3.Distance(transform.localPosition, destination) / Constants.CELL_SIZE * 0.1f).OnComplete(() =>
            {
                if (!playOutBack)
                {
                    callback.InvokeNotNull();
                    return;
                }
                CoroutineExtensions.Start(WaitForEndOfAnimation("OutBack", callback));
            });
        }

        protected override void Initialize(Item item)
        {
            base.Initialize(item);
            _selectionComponent.Initialize();
        }
    }
}
