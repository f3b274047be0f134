/*
 * Sets a SpriteRenderer's alpha by writing a new color that keeps its existing RGB values.
 */
using UnityEngine;

namespace ValviNia.Extensions
{
	public static class SpriteRendererExtensions
	{
		public static void SetAlpha(this SpriteRenderer renderer, float alpha)
		{
			renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, alpha);
		}
	}
}
