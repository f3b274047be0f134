/*
 * Horizontal layout that, before each layout pass, left-aligns its children when there are two or
 * more and centres a single child or none.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValviNia.Extensions
{
    public class CustomLayoutGroup : HorizontalLayoutGroup
    {
        public override void SetLayoutHorizontal()
        {
            AdaptAlignment();
            base.SetLayoutHorizontal();
        }

        public override void SetLayoutVertical()
        {
            AdaptAlignment();
            base.SetLayoutVertical();
        }

        private void AdaptAlignment()
        {
            childAlignment = rectChildren.Count > 1 ? TextAnchor.MiddleLeft : TextAnchor.MiddleCenter;
        }
    }
}
