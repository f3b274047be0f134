/*
 * Fades the first active SpriteRenderer in an object's hierarchy with DOTween, after setting its
 * alpha to the start value. With no such renderer it returns null, so callers must check before
 * chaining on the tween.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace ValviNia.Extensions
{
    public static class GameObjectExtensions
    {
        public static Tweener DoFade(this GameObject gameObject, float from, float to, float duration)
        {
            var spriteRenderer = gameObject.GetComponentsInChildren<SpriteRenderer>()
                .FirstOrDefault(component => component.gameObject.activeSelf && component.gameObject.activeInHierarchy);
            if (spriteRenderer == null)
                return null;
            spriteRenderer.SetAlpha(from);
            return spriteRenderer.DOFade(to, duration);
        }
    }
}
