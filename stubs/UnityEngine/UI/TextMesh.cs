// Stand-in for UnityEngine.TextMesh and TextAnchor: 3D text that holds its text and style and
// draws nothing.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, MiddleCenter = 4}

	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		TextAnchor m_Anchor = TextAnchor.UpperLeft;
		public TextAnchor anchor { get { return m_Anchor; } set { m_Anchor = value; } }
	}
}
