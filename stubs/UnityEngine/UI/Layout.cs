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
		public RectOffset(int left, int right, int top, int bottom) { m_Left = left; m_Right = right; m_Top = top; m_Bottom = bottom; }

		public int left { get { return m_Left; } set { m_Left = value; } }
		public int right { get { return m_Right; } set { m_Right = value; } }
		public int top { get { return m_Top; } set { m_Top = value; } }
		public int bottom { get { return m_Bottom; } set { m_Bottom = value; } }
		public int horizontal { get { return m_Left + m_Right; } }
		public int vertical { get { return m_Top + m_Bottom; } }
		public override string ToString() { return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", m_Left, m_Right, m_Top, m_Bottom); }
	}
}

namespace UnityEngine.UI
{






}
