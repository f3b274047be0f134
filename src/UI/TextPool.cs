/*
 * Pools TextMeshProUGUI items for Zenject. A spawned item is moved under the given original's
 * parent at the original's local position, and a despawned one goes back under the parent the
 * first created item had.
 */
using TMPro;
using UnityEngine;
using Zenject;

namespace ValviNia.UI
{
    public class TextPool : MonoMemoryPool<TextMeshProUGUI, TextMeshProUGUI>
    {
        private Transform _root;

        protected override void Reinitialize(TextMeshProUGUI original, TextMeshProUGUI item)
        {
            // With a null original, the item keeps its current parent and position and
            // base.Reinitialize is skipped.
            if (original == null)
            {
                return;
            }

            item.transform.SetParent(original.transform.parent, false);
            item.transform.localPosition = original.transform.localPosition;

            base.Reinitialize(original, item);
        }

        protected override void OnCreated(TextMeshProUGUI item)
        {
            if (_root == null)
            {
                _root = item.transform.parent;
            }

            base.OnCreated(item);
        }

        protected override void OnDespawned(TextMeshProUGUI item)
        {
            base.OnDespawned(item);
            item.transform.SetParent(_root, false);
        }
    }
}
