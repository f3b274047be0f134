/*
 * Sets a UI Graphic's alpha by assigning a new color that keeps its RGB channels.
 */
using UnityEngine.UI;

namespace ValviNia.Extensions
{
    public static class GraphicExtensions
    {
        public static void SetAlpha(this Graphic graphic, float alpha)
        {
            graphic.color = new UnityEngine.Color(graphic.color.r, graphic.color.g, graphic.color.b, alpha);
        }
    }
}
