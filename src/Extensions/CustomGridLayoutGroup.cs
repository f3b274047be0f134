/*
 * Grid layout that resets its constraint count from the number of laid-out children before each
 * horizontal and vertical pass.
 */
using UnityEngine.UI;

namespace ValviNia.Extensions
{
    public class CustomGridLayoutGroup : GridLayoutGroup
    {
        public override void SetLayoutHorizontal()
        {
            AdaptColumns();
            base.SetLayoutHorizontal();
        }

        public override void SetLayoutVertical()
        {
            AdaptColumns();
            base.SetLayoutVertical();
        }

        private void AdaptColumns()
        {
            // Four or fewer children use their own count, and more use half rounded down, so 7
            // children give 3.
            constraintCount = rectChildren.Count <= 4 ? rectChildren.Count : rectChildren.Count / 2;
        }
    }
}
