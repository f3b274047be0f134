// Stand-in for Unity UI's layout groups (Unity does not run here): they hold their settings and place nothing.
// As in Unity, a layout pass (SetLayoutHorizontal, then SetLayoutVertical) runs when the group is enabled.
// Serialized field names, for prefab JSON: m_ChildAlignment, m_ConstraintCount.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		public TextAnchor childAlignment
		{
			get { return m_ChildAlignment; }
			set { m_ChildAlignment = value; }
		}

		// The children that take part in the layout: active RectTransform children, in sibling order.
		protected List<RectTransform> rectChildren
		{
			get
			{
				var children = new List<RectTransform>();
				for (int i = 0; i < transform.childCount; i++)
				{
					var child = transform.GetChild(i) as RectTransform;
					if (child != null && child.gameObject.activeInHierarchy)
						children.Add(child);
				}
				return children;
			}
		}

		public virtual void SetLayoutHorizontal()
		{
		}

		public virtual void SetLayoutVertical()
		{
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetLayoutHorizontal();
			SetLayoutVertical();
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		[SerializeField] protected int m_ConstraintCount = 2;

		public int constraintCount
		{
			get { return m_ConstraintCount; }
			set { m_ConstraintCount = value; }
		}
	}
}
