// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, Image, RawImage and Text: UI elements
// that hold their look (colour, material, sprite, fill, text and font settings) and draw nothing.
// Graphic.Raycast applies the ICanvasRaycastFilters above it (CanvasGroup, Mask, RectMask2D) as
// the engine does; GraphicRaycaster uses it.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer))]
	[RequireComponent(typeof(RectTransform))]
	[DisallowMultipleComponent]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public virtual Texture mainTexture { get { return null; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return Canvas.Nearest(transform); } }
		public CanvasRenderer canvasRenderer
		{
			get { var cr = GetComponent<CanvasRenderer>(); return cr != null ? cr : gameObject.AddComponent<CanvasRenderer>(); }
		}

		public virtual bool Raycast(Vector2 sp, Camera eventCamera)
		{
			if (!isActiveAndEnabled) return false;
			bool ignoreParentGroups = false, continueTraversal = true;
			for (var t = transform; t != null; t = continueTraversal ? t.parent : null)
			{
				foreach (var component in t.GetComponents<Component>())
				{
					if (component is Canvas c && c.overrideSorting) continueTraversal = false;
					if (!(component is ICanvasRaycastFilter filter)) continue;
					if (component is Behaviour b && !b.enabled) continue;
					bool valid = true;
					if (component is CanvasGroup group)
					{
						if (!ignoreParentGroups && group.ignoreParentGroups) { ignoreParentGroups = true; valid = filter.IsRaycastLocationValid(sp, eventCamera); }
						else if (!ignoreParentGroups) valid = filter.IsRaycastLocationValid(sp, eventCamera);
					}
					else valid = filter.IsRaycastLocationValid(sp, eventCamera);
					if (!valid) return false;
				}
			}
			return true;
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Filled = 3 }

		[SerializeField] Sprite m_Sprite;
		[NonSerialized] Sprite m_OverrideSprite;
		[SerializeField] Type m_Type = Type.Simple;
		[SerializeField] float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Sprite activeSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public override Texture mainTexture { get { var s = activeSprite; return s != null ? s.texture : null; } }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = "";
		[SerializeField] int m_FontSize = 14;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
	}
}
