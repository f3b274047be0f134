/*
 * Tweens a TextMeshPro UI label's string toward a target string, reading and writing the text
 * property live as the tween runs.
 */
using DG.Tweening;
using TMPro;

namespace ValviNia.Extensions
{
    public static class TextMeshProExtensions
    {
        public static Tweener DoText(this TextMeshProUGUI text, string endValue, float duration)
        {
            return DOTween.To(()=> text.text, x => text.text = x, endValue, duration);
        }
    }
}
