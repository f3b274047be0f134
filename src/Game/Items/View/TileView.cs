/*
 * Tile view that adds color, selection and super-type components on top of ItemView, along with
 * the same wave and move behaviour as paws and an idle trigger. When its explosion starts it fires
 * a LaunchWave signal whose strength depends on the tile's super type. Initialize first resets the
 * super type to Simple, then initializes the components and applies the model's color. SuperType
 * and Color are read from the model, not from the components.
 */
using System;
using System.Collections;
using ValviNia.Extensions;
using ValviNia.SoundFX;
using DG.Tweening;
using Redist.Core;
using UnityEngine;
using Zenject;
using ValviNia.Game.Components.Interfaces;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Signals;

namespace ValviNia.Game.Items.View
{
    public class TileView : ItemView, ISuperable, ISelectable, IColorable, IWaveAffected, IMovableView, IIdleHandler
    {
        [Inject]
        private IColorComponent _colorComponent;

        [Inject]
        private ISelectionComponent _selectionComponent;

        [Inject]
        private ISuperComponent _superComponent;

        [Inject]
        private LaunchWave _launchWave;

        private bool _waving;

        /// <summary>
        /// Both properties cast the bound model through As, so they reflect the model and need Item
        /// to be set.
        /// </summary>
        public SuperType SuperType => Item.As<ISuperable>().SuperType;
        public ItemColor Color => Item.As<IColorable>().Color;

        public override string ToString()
        {
            return Item.With(i => i.As<IColorable>().Color) + base.ToString();
        }

        public void Wave(Vector3 origin, float force = 1f)
        {
            if (_waving)
                return;

            _waving = true;
            var delta = transform.localPosition - origin;
            var offset = force * delta.normalized / (delta.magnitude * 7);

            InnerContent.DOLocalMove(offset, (float)((1d + Math.Atan(force - 1) / 6) / 10)).SetLoops(2, LoopType.Yoyo)
                .OnComplete(() => _waving = false);
        }

        public void Move(Coords target, bool playOutBack, Action callback)
        {
            var destination = target.GetLocalPosition();
            transform.DOLocalMove(destination, Vector3.Distance(transform.localPosition, destination) / Constants.CELL_SIZE * 0.1f).OnComplete(() =>
            {
                if (!playOutBack)
                {
                    callback.InvokeNotNull();
                    return;
                }
                StartCoroutine(WaitForEndOfAnimation("OutBack", callback));
            });
        }

        public void AnimateIdle()
        {
            // The trigger is only set once the Animator reports that it is initialized.
            if (Animator.isInitialized)
                Animator.SetTrigger("Idle");
        }

        public void Select(bool active)
        {
            _selectionComponent.SetActive(active);
        }

        public void SetSuperType(SuperType type)
        {
            // An unchanged type returns early, so the graphics refresh only when the type changes.
            if (type == _superComponent.SuperType)
                return;

            _superComponent.SetSuperType(type);
            RefreshGraphics();
        }

        public void SetColor(ItemColor color)
        {
            _colorComponent.SetColor(color);
        }

        protected override void Initialize(Item item)
        {
            base.Initialize(item);
            // This runs before the components' Initialize calls. It does nothing when the super
            // component already reports Simple, as a reused view can.
            SetSuperType(SuperType.Simple);
            _colorComponent.Initialize();
            _selectionComponent.Initialize();
            _superComponent.Initialize();
            // The color comes from the model through the Color property and is pushed into the
            // color component.
            SetColor(Color);
        }

        protected override IEnumerator AnimateExplosion(System.Action<ItemView> callback, float breakAnimationOn)
        {
            // This override has no yield, so the wave fires when the coroutine is started, before
            // the base sets the Explode trigger.
            LaunchWave();
            return base.AnimateExplosion(callback, breakAnimationOn);
        }

        private void LaunchWave()
        {
            // Any type not listed, such as Simple, keeps 1. A Cross tile, for example, fires the
            // wave with 4.
            var mult = 1;

            switch (SuperType)
            {
                case SuperType.HLong:
                    mult = 2;
                    break;
                case SuperType.VLong:
                    mult = 2;
                    break;
                case SuperType.SuperLong:
                    mult = 3;
                    break;
                case SuperType.Cross:
                    mult = 4;
                    break;
            }

            _launchWave.Fire(this, mult);
        }

        private void RefreshGraphics()
        {
            _superComponent.RefreshGraphics();
        }
    }
}
