// Stand-in for UnityEngine.TextMesh and TextAnchor: 3D text that keeps its anchor and draws
// nothing; like the engine's, it comes with a MeshRenderer.
namespace UnityEngine
{
	public enum TextAnchor { MiddleCenter = 4 }

	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		TextAnchor m_Anchor;
		public TextAnchor anchor { get { return m_Anchor; } set { m_Anchor = value; } }
		public string text { get; set; }
		public Color color { get; set; }
	}
}
