// Stand-in for TextMesh Pro's text components (Unity does not run here): they hold text, colours and sizes.
// Sizes are measured with a placeholder monospaced font: a character is fontSize / 2 wide, a line fontSize high.
// Serialized field names, for prefab JSON: m_text, m_fontSize, m_outlineColor, m_fontColorGradient,
// m_fontMaterial, m_textAlignment (and Graphic's m_Color).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public enum TextAlignmentOptions
	{
		TopLeft = 257,
		MidlineLeft = 4097
	}

	[Serializable]
	public struct VertexGradient
	{
		public Color topLeft;
		public Color topRight;
		public Color bottomLeft;
		public Color bottomRight;

		public VertexGradient(Color color)
		{
			topLeft = color;
			topRight = color;
			bottomLeft = color;
			bottomRight = color;
		}

		public VertexGradient(Color color0, Color color1, Color color2, Color color3)
		{
			topLeft = color0;
			topRight = color1;
			bottomLeft = color2;
			bottomRight = color3;
		}
	}

	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField] protected string m_text = string.Empty;
		[SerializeField] protected float m_fontSize = 36f;
		[SerializeField] protected Color32 m_outlineColor = new Color32(0, 0, 0, 255);
		[SerializeField] protected VertexGradient m_fontColorGradient = new VertexGradient(Color.white);
		[SerializeField] protected Material m_fontMaterial;
		[SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;

		public string text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		public float fontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}

		public Color32 outlineColor
		{
			get { return m_outlineColor; }
			set { m_outlineColor = value; }
		}

		public VertexGradient colorGradient
		{
			get { return m_fontColorGradient; }
			set { m_fontColorGradient = value; }
		}

		// One material slot: the font's material and the text's own copy are the same here.
		public Material fontMaterial
		{
			get { return m_fontMaterial; }
			set { m_fontMaterial = value; }
		}

		public Material fontSharedMaterial
		{
			get { return m_fontMaterial; }
			set { m_fontMaterial = value; }
		}

		public TextAlignmentOptions alignment
		{
			get { return m_textAlignment; }
			set { m_textAlignment = value; }
		}

		public float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (var line in Lines())
					if (line.Length > longest)
						longest = line.Length;
				return longest * m_fontSize * 0.5f;
			}
		}

		public float preferredHeight
		{
			get { return Lines().Length * m_fontSize; }
		}

		// The text's extent, centred on its transform.
		public Bounds bounds
		{
			get { return new Bounds(Vector3.zero, new Vector3(preferredWidth, preferredHeight, 0f)); }
		}

		// Sizes are computed when read, so there is nothing to rebuild.
		public void ForceMeshUpdate()
		{
		}

		private string[] Lines()
		{
			return string.IsNullOrEmpty(m_text) ? new string[0] : m_text.Split('\n');
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}
