// Stand-in for UnityEngine.UI.Slider, left to right over the engine's default range 0..1, to
// which value is clamped. Pressing or dragging the pointer sets the value from its position along
// the slider's own rect. No fill or handle is linked.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Slider : Selectable, IDragHandler
	{
		[SerializeField] protected float m_Value;
		public virtual float value { get { return m_Value; } set { Set(value); } }

		protected override void OnEnable() { base.OnEnable(); Set(m_Value); }

		protected virtual void Set(float input) { m_Value = Mathf.Clamp01(input); }

		bool MayDrag(PointerEventData eventData) { return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left; }

		void UpdateDrag(PointerEventData eventData)
		{
			var clickRect = transform as RectTransform;
			if (clickRect == null || clickRect.rect.size.x <= 0f) return;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(clickRect, eventData.position, null, out var local)) return;
			local -= clickRect.rect.position;
			value = local.x / clickRect.rect.size.x;
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			if (!MayDrag(eventData)) return;
			base.OnPointerDown(eventData);
			UpdateDrag(eventData);
		}
		public virtual void OnDrag(PointerEventData eventData) { if (MayDrag(eventData)) UpdateDrag(eventData); }
	}
}
