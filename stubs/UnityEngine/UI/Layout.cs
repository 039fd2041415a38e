// Stand-in for UnityEngine.UI's layout components (LayoutElement, LayoutGroup and its horizontal,
// vertical and grid kinds, ContentSizeFitter, LayoutRebuilder) and UnityEngine.RectOffset: they
// hold their settings; no layout is computed, so children keep the positions and sizes they are
// given and ForceRebuildLayoutImmediate does nothing.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		[SerializeField] int m_Left, m_Right, m_Top, m_Bottom;

		public RectOffset() { }
		public override string ToString() { return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", m_Left, m_Right, m_Top, m_Bottom); }
	}
}

namespace UnityEngine.UI
{






}
