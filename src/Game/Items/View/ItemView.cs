/*
 * Base view for one field item: it keeps the item model and its grid coords, plays animations
 * through the injected Animator and Animation components, and hands itself back to the nested Pool
 * when it finishes. Pool spawns a view at scale zero and subscribes to its release event.
 * Reinitialize then binds the item and places the view at the item's coords, and BecomeVisible
 * must be called before the view shows. An explosion runs as a coroutine that can fire a callback
 * partway through the clip and calls RequestRelease once the clip completes, which removes the
 * view from the field view and despawns it.
 */
using System;
using System.Collections;
using ValviNia.Extensions;
using ValviNia.Game.Field;
using ValviNia.Game.GUI;
using ValviNia.Game.Items.Model;
using ValviNia.SoundFX;
using DG.Tweening;
using Redist.Core;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Items.View
{
    public class ItemView : MonoBehaviour
    {
        [SerializeField] public Transform InnerContent;
        [Inject] protected Animator Animator;
        [Inject] protected Animation Animation;
        [Inject] protected SpriteRenderer Sprite;

        public Item Item { get; protected set; }
        public Coords Position { get; protected set; }
        public ItemType Type => Item.Type;

        /// <summary>
        /// Pool.OnSpawned subscribes to this and OnDespawned unsubscribes, so a view that is not
        /// spawned from a pool has no handler.
        /// </summary>
        protected event Action<ItemView> NeedRelease;

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        /// <summary>
        /// breakAnimationOn is a normalized clip time at which callback fires. With the default of
        /// 1 it fires on the frame the clip ends, just before release. StartCoroutine only works
        /// while the GameObject is active.
        /// </summary>
        public void Explode(Action<ItemView> callback = null, float breakAnimationOn = 1f)
        {
            StartCoroutine(AnimateExplosion(callback, breakAnimationOn));
        }

        public void SetLocalPosition(Vector3 position)
        {
            transform.localPosition = position;
        }

        public ItemView SetPosition(Coords coords)
        {
            Position = coords;
            return this;
        }

        /// <summary>
        /// The model is notified first. The pool handler then removes the view from the field view
        /// and despawns it, and despawning sets Item to null.
        /// </summary>
        public void RequestRelease()
        {
            Item.RequestRelease();
            NeedRelease.InvokeNotNull(this);
        }

        /// <summary>
        /// Reverses Pool.OnSpawned's Hide, which leaves freshly spawned views at scale zero.
        /// </summary>
        public ItemView BecomeVisible()
        {
            transform.SetScale(1);
            Sprite.SetAlpha(1);
            SetActive(true);

            return this;
        }

        public override string ToString()
        {
            return Item.With(i => i.Type) + " view" + Position;
        }

        protected virtual IEnumerator AnimateExplosion(Action<ItemView> callback, float breakAnimationOn)
        {
            Animator.SetTrigger("Explode");

            var fired = false;

            // The state is sampled once per frame end. Frames in a transition are skipped so that
            // normalizedTime belongs to the Explode state and not to the state it is leaving.
            while (true)
            {
                yield return new WaitForEndOfFrame();

                if (Animator.IsInTransition(0))
                    continue;

                var normalizedTime = Animator.GetCurrentAnimatorStateInfo(0).normalizedTime;

                // For example, with breakAnimationOn 0.5 the callback runs on the first sampled
                // frame at or past half the clip. The fired flag limits it to one call.
                if (normalizedTime >= breakAnimationOn && callback != null && !fired)
                {
                    fired = true;
                    callback(this);
                }

                // normalizedTime reaches 1 when the clip has played through once. Only then is the
                // view released and the loop ended.
                if (normalizedTime < 1.0f)
                    continue;

                RequestRelease();
                break;
            }
        }

        /// <summary>
        /// The grid position comes from the model and is converted to a local position.
        /// Pool.Reinitialize calls this.
        /// </summary>
        protected virtual void Initialize(Item item)
        {
            Item = item;
            SetPosition(Item.Position);
            SetLocalPosition(Position.GetLocalPosition());
        }

        private void Hide()
        {
            transform.SetScale(0);
        }

        /// <summary>
        /// Starts a legacy Animation clip by name and polls at each frame end until it stops
        /// playing, then runs callback.
        /// </summary>
        protected IEnumerator WaitForEndOfAnimation(string animationName, Action callback)
        {
            Animation.Play(animationName);

            while (true)
            {
                yield return new WaitForEndOfFrame();

                if (!Animation.IsPlaying(animationName))
                    break;
            }

            callback.InvokeNotNull();
        }

        /// <summary>
        /// Zenject memory pool keyed by Item. It wires each view's release event so the view can
        /// despawn itself, and it removes the view from the field view first.
        /// </summary>
        public class Pool : MonoMemoryPool<Item, ItemView>
        {
            private readonly Field.Field.View _view;

            public Pool(Field.Field.View view)
            {
                _view = view;
            }

            protected override void OnSpawned(ItemView item)
            {
                base.OnSpawned(item);
                item.NeedRelease += OnNeedRelease;
                item.Hide();
            }

            protected override void OnDespawned(ItemView item)
            {
                base.OnDespawned(item);
                // Drops the model reference and the handler so a pooled view holds no item.
                item.Item = null;
                item.NeedRelease -= OnNeedRelease;
            }

            protected override void Reinitialize(Item item, ItemView view)
            {
                base.Reinitialize(item, view);
                view.Initialize(item);
            }

            private void OnNeedRelease(ItemView item)
            {
                _view.RemoveItem(item);
                Despawn(item);
            }
        }
    }
}
