// Stand-in for UnityEngine.UI.Mask, RectMask2D, BaseMeshEffect, Shadow and Outline: they hold
// their settings and draw nothing. The masks act on raycasts as in the engine: a point outside the
// mask's rectangle does not hit the graphics under it.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	[DisallowMultipleComponent]
	public class Mask : UIBehaviour, ICanvasRaycastFilter
	{
		[SerializeField] bool m_ShowMaskGraphic = true;

		public bool showMaskGraphic { get { return m_ShowMaskGraphic; } set { m_ShowMaskGraphic = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Graphic graphic { get { return GetComponent<Graphic>(); } }
		public virtual bool MaskEnabled() { return IsActive() && graphic != null; }

		public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
		{
			return !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	[DisallowMultipleComponent]
	public class RectMask2D : UIBehaviour, ICanvasRaycastFilter
	{
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Rect canvasRect { get { return rectTransform.rect; } }

		public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
		{
			return !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class BaseMeshEffect : UIBehaviour
	{
		public Graphic graphic { get { return GetComponent<Graphic>(); } }
	}

	public class Shadow : BaseMeshEffect
	{
		[SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		[SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
		[SerializeField] bool m_UseGraphicAlpha = true;

		public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
		public Vector2 effectDistance
		{
			get { return m_EffectDistance; }
			set { m_EffectDistance = new Vector2(Mathf.Clamp(value.x, -600f, 600f), Mathf.Clamp(value.y, -600f, 600f)); }
		}
		public bool useGraphicAlpha { get { return m_UseGraphicAlpha; } set { m_UseGraphicAlpha = value; } }
	}

	public class Outline : Shadow { }
}
