/*
 * Draws pooled explosion lines made of a left end, a stretched middle and a right end, laid out in
 * cell units of 0.9. Each launch method first places and rotates the line, then toggles the object
 * so its animation restarts. A coroutine then waits until layer 0 of the Animator has played
 * through, raises NeedRelease so the nested Pool despawns the line, and finally runs any callback.
 */
using System.Collections;
using ValviNia.Game.Items.Model;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Explosions
{
    public class ExplosionLine : MonoBehaviour
    {
        [SerializeField] private Transform _leftEnd;
        [SerializeField] private Transform _middle;
        [SerializeField] private Transform _rightEnd;

        [Inject] private Animator _animation;
        
        /// <summary>
        /// Spacing between neighbouring cells in local units: column i sits at x = i × 0.9 and row
        /// j at y = -j × 0.9.
        /// </summary>
        const float SCALE = 0.9f;
        
        private event System.Action<ExplosionLine> NeedRelease;

        public void LaunchTwoSide(Coords from, float angle = 0f, System.Action callback = null)
        {
            gameObject.SetActive(false);
            transform.localPosition = from.GetLocalPosition() - Vector3.forward;
            transform.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);
            
            // The ends sit one cell to each side of the start, with the middle at unit size
            // between them.
            _leftEnd.localPosition = new Vector3(-SCALE, 0, 0);
            _rightEnd.localPosition = new Vector3(SCALE, 0, 0);
            _middle.localScale = Vector3.one;
            _middle.localPosition = Vector3.zero;
            
            gameObject.SetActive(true);

            WaitForTheEnd(callback);
        }
        
        public void LaunchVertical(int i, System.Action callback = null)
        {
            gameObject.SetActive(false);
            // Column 3 gives x = 2.7; the -90 degree turn then makes the line run down through the
            // rows.
            float x = i * SCALE;
            transform.localPosition = new Vector3(x, 0, -1);
            RotateAndExpand(-90.0f, 0, Constants.FIELD_HEIGHT);
            gameObject.SetActive(true);
            WaitForTheEnd(callback);
        }
        
        public void LaunchHorizontal(int j, System.Action callback = null)
        {
            gameObject.SetActive(false);
            // Rows grow downward, so row 2 sits at y = -1.8.
            float y = -j * SCALE;
            transform.localPosition = new Vector3(0, y, -1);
            RotateAndExpand(0.0f, 0, Constants.FIELD_WIDTH);
            gameObject.SetActive(true);
            WaitForTheEnd(callback);
        }

        public void Launch(Coords from, Coords to)
        {
            gameObject.SetActive(false);
            
            // Equal coordinates would make a zero-length line, so it is released at once and left
            // inactive.
            if (from == to)
            {
                NeedRelease?.Invoke(this);
                return;
            }
            
            Vector3 delta = to.GetLocalPosition() - from.GetLocalPosition();
            
            // Points the line from from toward to; the next line centres it halfway between the
            // two, 1 unit nearer on z.
            transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg, Vector3.forward);
            transform.localPosition = delta / 2 - Vector3.forward + from.GetLocalPosition();

            
            float halfCell = 0.45f;
            // Two cells apart horizontally gives a delta of 1.8, so the ends sit at ±(1.8 × 0.45 +
            // 0.45) = ±1.26.
            float x = delta.magnitude * halfCell + halfCell;
            
            _middle.localScale = new Vector3(delta.magnitude, 1, 1);
            _middle.localPosition = Vector3.zero;

            _leftEnd.localPosition = new Vector3(-x, 0, 0);
            _rightEnd.localPosition = new Vector3(x, 0, 0);

            gameObject.SetActive(true);

            WaitForTheEnd(null);
        }
        
        private void RotateAndExpand(float angle, int min, int max)
        {
            transform.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);

            // The two ends take one cell each and the middle covers the rest, clamped at zero: max
            // 7 with min 0 gives 5.
            float middleWidth = max - min - 2.0f;

            if (middleWidth <= 0)
            {
                middleWidth = 0;
            }
            
            _middle.localScale = new Vector3(middleWidth, 1, 1);
            // The middle starts half a cell in, right after the left end. For width 6 it sits at 6 ×
            // 0.9 / 2 + 0.45 = 3.15.
            _middle.localPosition = new Vector3(middleWidth * SCALE / 2 + 0.45f, 0, 0);
            _leftEnd.localPosition = new Vector3(-min * SCALE, 0, 0);
            // The right end sits on the last cell, so max 7 puts it at 6 × 0.9 = 5.4; both callers
            // pass min 0, which puts the left end at 0.
            _rightEnd.localPosition = new Vector3((max - 1) * SCALE, 0, 0);
        }
        
        private void WaitForTheEnd(System.Action callback)
        {
            StartCoroutine(FireCallbackWithDelay(callback));
        }

        private IEnumerator FireCallbackWithDelay(System.Action callback)
        {
            while (true)
            {
                if (_animation.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    break;
                }

                yield return new WaitForEndOfFrame();
            }
            
            // Release runs before the callback, so a line spawned from Pool is already despawned
            // by the time the callback runs.
            NeedRelease?.Invoke(this);
            callback?.Invoke();
        }
        
        public class Pool : MonoMemoryPool<ExplosionLine>
        {
            protected override void OnSpawned(ExplosionLine item)
            {
                item.NeedRelease += OnNeedRelease;
                base.OnSpawned(item);
            }
            protected override void OnDespawned(ExplosionLine item)
            {
                item.NeedRelease -= OnNeedRelease;
                base.OnDespawned(item);
            }
            private void OnNeedRelease(ExplosionLine explosionLine)
            {
                Despawn(explosionLine);
            }
        }
    }
}
