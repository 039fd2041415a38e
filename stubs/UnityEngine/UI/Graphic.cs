// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, Image and Text: UI elements that hold their
// look (colour, sprite, fill, text and font size) and draw nothing. Graphic.Raycast accepts any
// point while the element is active and enabled; GraphicRaycaster uses it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer))]
	[RequireComponent(typeof(RectTransform))]
	[DisallowMultipleComponent]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return Canvas.Nearest(transform); } }

		public virtual bool Raycast(Vector2 sp, Camera eventCamera) { return isActiveAndEnabled; }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0 }

		[SerializeField] Sprite m_Sprite;
		[SerializeField] Type m_Type;
		[SerializeField] float m_FillAmount;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = value; } }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = "";
		[SerializeField] int m_FontSize;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
	}
}
