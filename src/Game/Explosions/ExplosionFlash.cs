/*
 * Shows a pooled flash at a cell and hands it back to its pool once its animation has played
 * through. Launch moves the flash to the cell, offset by 2 on z, and restarts the object. It then
 * starts a coroutine that polls the Animator every frame. When layer 0's normalized time reaches
 * 1, the coroutine raises NeedRelease, and the nested Pool handles that by despawning the flash.
 */
using System.Collections;
using ValviNia.Game.Items.Model;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Explosions
{
    public class ExplosionFlash : MonoBehaviour
    {
        [Inject] private Animator _animation;
        
        private event System.Action<ExplosionFlash> NeedRelease;
        
        public void Launch(Coords coords)
        {
            // Deactivating and then reactivating restarts the Animator from its default state
            // under Unity's default settings, so normalizedTime starts over on each launch.
            gameObject.SetActive(false);
            transform.localPosition = coords.GetLocalPosition() - new Vector3(0, 0, 2);
            gameObject.SetActive(true);
            
            StartCoroutine(WaitForEnd());
        }

        private IEnumerator WaitForEnd()
        {
            while (true)
            {
                if (_animation.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    break;
                }

                yield return new WaitForEndOfFrame();
            }
            
            NeedRelease?.Invoke(this);
        }
        
        public class Pool : MonoMemoryPool<ExplosionFlash>
        {
            protected override void OnSpawned(ExplosionFlash item)
            {
                // Subscribing on spawn and unsubscribing on despawn keeps exactly one handler
                // while the flash is active.
                item.NeedRelease += OnNeedRelease;
                base.OnSpawned(item);
            }
            protected override void OnDespawned(ExplosionFlash item)
            {
                item.NeedRelease -= OnNeedRelease;
                base.OnDespawned(item);
            }
            private void OnNeedRelease(ExplosionFlash explosionFlash)
            {
                Despawn(explosionFlash);
            }
        }
    }
}
