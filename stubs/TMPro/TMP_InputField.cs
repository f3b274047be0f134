// Stand-in for TextMesh Pro's input field (Unity does not run here): it holds the typed text.
// Serialized field name, for prefab JSON: m_Text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_InputField : Selectable
	{
		[SerializeField] protected string m_Text = string.Empty;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value; }
		}
	}
}
