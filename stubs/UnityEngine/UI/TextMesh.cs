// Stand-in for UnityEngine.TextMesh and TextAnchor: 3D text that holds its text and style and
// draws nothing.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, MiddleCenter = 4}

	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		string m_Text = "";
		Font m_Font;
		int m_FontSize;
		float m_CharacterSize = 1f;
		float m_LineSpacing = 1f;
		float m_OffsetZ;
		TextAnchor m_Anchor = TextAnchor.UpperLeft;
		bool m_RichText = true;
		Color m_Color = Color.white;

		public string text { get { return m_Text; } set { m_Text = value; } }
		public Font font { get { return m_Font; } set { m_Font = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }
		public TextAnchor anchor { get { return m_Anchor; } set { m_Anchor = value; } }
		public bool richText { get { return m_RichText; } set { m_RichText = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}
}
