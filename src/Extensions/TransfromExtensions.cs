/*
 * Transform helpers: chainable setters for uniform XY scale and for added Z rotation, a
 * squash-and-stretch scale sequence, and deletion of all child objects.
 */
using DG.Tweening;
using UnityEngine;

namespace ValviNia.Extensions
{
	public static class TransfromExtensions
	{
	    public static Transform SetScale(this Transform transform, float scale)
	    {
            // Z is fixed at 1, so only X and Y take the given scale.
            transform.localScale = new Vector3(scale, scale, 1);
	        return transform;
	    }
        
        public static Transform SetRotation(this Transform transform, float angle)
        {
            // Rotate is relative, so this adds angle degrees about Z to the current rotation
            // instead of setting it.
            transform.Rotate(0, 0, angle);
            return transform;
        }
        
        public static Sequence DoScaleFastElastic(this Transform transform, float duration)
        {
            // Both tracks last exactly the duration: Y runs 0.375 + 0.25 + 0.375 and X runs 0.625
            // + 0.375. For example, with a duration of 0.8, Y takes 0.3, 0.2 and 0.3 while X takes
            // 0.5 and 0.3.
            var normal = duration * 0.375f;
            var fase2 = duration * 0.25f;
            var normal2 = duration * 0.625f;
            return DOTween.Sequence()
                .Append(transform.DOScaleY(1.1f, normal))
                .Append(transform.DOScaleY(0.95f, fase2))
                .Append(transform.DOScaleY(1f, normal))
                .Insert(0, DOTween.Sequence()
                    .Append(transform.DOScaleX(1.05f, normal2))
                    .Append(transform.DOScaleX(1f, normal)));
        }

        public static Transform DestroyChildren(this Transform transform)
        {
            foreach (Transform child in transform)
            {
                // Object.Destroy is deferred to the end of the frame, so the children stay in the
                // hierarchy while this loop runs.
                Object.Destroy(child.gameObject);
            }
            return transform;
        }
    }
}
