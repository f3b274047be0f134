/*
 * Fits a layout built at the reference size to cameras narrower than the reference aspect: it
 * scales the rect down by the ratio of the two aspects and makes it taller by the same factor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValviNia.UI
{
    public class MatchScreen : MonoBehaviour
    {
        [SerializeField] private int _referenceHeight = 1136;
        [SerializeField] private int _referenceWidth = 640;

        private void Start()
        {
            Match();
        }

        private void Match()
        {
            var camera = Camera.main;
            var pixelHeight = camera.pixelHeight;
            var pixelWidth = camera.pixelWidth;
            if (pixelHeight == _referenceHeight && pixelWidth == _referenceWidth)
            {
                return;
            }

            var rt = transform as RectTransform;
            if (rt == null)
            {
                return;
            }

            var aspect = (float) _referenceWidth / _referenceHeight;
            // Cameras as wide as the reference aspect or wider keep the layout unchanged.
            if (camera.aspect>=aspect)
            {
                return;
            }

            // For example, a 9:19.5 camera (about 0.46) against 640/1136 (about 0.563) gives a
            // factor near 0.82, so the scale shrinks by that factor and the height becomes about
            // 1387.
            var factor = camera.aspect / aspect;

            rt.localScale *= factor;
            rt.sizeDelta = new Vector2(_referenceWidth, _referenceHeight/factor);
        }
    }
}
