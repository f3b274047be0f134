/*
 * Extension methods that build DOTween tweeners for TextMeshPro UI text: font size, outline color,
 * outline alpha and the four-corner color gradient. Each one passes DOTween.To a getter and setter
 * that read and write the live component, so the tween always acts on the current property. The
 * From variants first save the current value, then snap the property to the given start value, and
 * then tween back to the saved value.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ValviNia.Extensions
{
    public static class DoTweenExtensions
    {
        public static Tweener DoFontSize(this TextMeshProUGUI text, float endValue, float duration)
        {
            return DOTween.To(()=> text.fontSize, size => text.fontSize = size, endValue, duration);
        }
        
        public static Tweener DoOutline(this TextMeshProUGUI text, Color endValue, float duration)
        {
            return DOTween.To(()=> text.outlineColor, c => text.outlineColor = c, endValue, duration);
        }

        public static Tweener DoOutlineFade(this TextMeshProUGUI text, float alpha, float duration)
        {
            return
                DOTween.ToAlpha(() => text.outlineColor, c => text.outlineColor = c, alpha, duration);
        }

        public static Tweener OutlineFrom(this TextMeshProUGUI text, Color from, float duration)
        {
            // The outline is cached before it is overwritten, so the tween ends on the color the
            // text had when this was called.
            var cache = text.outlineColor;
            text.outlineColor = from;
            return text.DoOutline(cache, duration);
        }

        /// <summary>
        /// Four separate tweens run, one per corner, and only the bottom-right tweener is returned,
        /// so a sequence that holds the result controls just that corner's tween.
        /// </summary>
        public static Tweener DoGradient(this TextMeshProUGUI text, VertexGradient endValue, float duration)
        {
            // Each setter rebuilds the gradient from the other three corners as they are at that
            // moment, so the four concurrent tweens do not undo each other's writes.
            DOTween.To(()=> text.colorGradient.topLeft, c => text.colorGradient = new VertexGradient(c, text.colorGradient.topRight, text.colorGradient.bottomLeft, text.colorGradient.bottomRight), endValue.topLeft, duration);
            DOTween.To(()=> text.colorGradient.topRight, c => text.colorGradient = new VertexGradient(text.colorGradient.topLeft, c, text.colorGradient.bottomLeft, text.colorGradient.bottomRight), endValue.topRight, duration);
            DOTween.To(()=> text.colorGradient.bottomLeft, c => text.colorGradient = new VertexGradient(text.colorGradient.topLeft, text.colorGradient.topRight, c, text.colorGradient.bottomRight), endValue.bottomLeft, duration);
            return DOTween.To(()=> text.colorGradient.bottomRight, c => text.colorGradient = new VertexGradient(text.colorGradient.topLeft, text.colorGradient.topRight, text.colorGradient.bottomLeft, c), endValue.bottomRight, duration);
        }
        
        public static Tweener DoGradientFrom(this TextMeshProUGUI text, VertexGradient from, float duration)
        {
            var cache = text.colorGradient;
            text.colorGradient = from;
            return text.DoGradient(cache, duration);
        }
    }
}
