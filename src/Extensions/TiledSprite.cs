/*
 * Each time it is enabled, in edit mode as well as play mode, the component gives its sibling
 * SpriteRenderer a new unlit transparent material. The material's texture scale equals the
 * object's local X and Y scale, so texture coordinates grow with the object's size.
 */
using UnityEngine;

namespace ValviNia.Extensions
{
    [RequireComponent(typeof(SpriteRenderer))]
    [ExecuteInEditMode]
    public class TiledSprite : MonoBehaviour
    {
        private void OnEnable()
        {
            var spriteRenderer = GetComponent<SpriteRenderer>();
            var localScale = transform.localScale;
            // A new material is made on every enable, so the material is replaced each time the
            // object is re-enabled.
            var scaledMaterial = new Material(Shader.Find("Unlit/Transparent"))
            {
                mainTextureScale = new Vector2(localScale.x, localScale.y)
            };
            spriteRenderer.material = scaledMaterial;
        }
    }
}
