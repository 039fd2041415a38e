// Stand-in for UnityEngine.UI.Slider and Scrollbar. Slider.value is clamped to minValue..maxValue
// (rounded when wholeNumbers) and invokes onValueChanged when it changes; the fill and handle
// rects follow the value through their anchors as in the engine. Pressing or dragging the pointer
// sets the value from its position along the handle's (or fill's) parent rect, falling back to
// the slider's own rect when it has neither. Scrollbar keeps value (0..1), size and steps; it does
// not drag.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
	{
		public enum Direction { LeftToRight = 0, RightToLeft = 1, TopToBottom = 3 }
		[Serializable] public class SliderEvent : UnityEvent<float> { }

		[SerializeField] RectTransform m_FillRect;
		[SerializeField] RectTransform m_HandleRect;
		[SerializeField] Direction m_Direction = Direction.LeftToRight;
		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] protected float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
		public float minValue { get { return m_MinValue; } set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value, true); UpdateVisuals(); } } }
		public float maxValue { get { return m_MaxValue; } set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value, true); UpdateVisuals(); } } }
		public virtual float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }
		public float normalizedValue
		{
			get { return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, value); }
			set { this.value = Mathf.Lerp(minValue, maxValue, value); }
		}

		int axis { get { return m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft ? 0 : 1; } }
		bool reverseValue { get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; } }

		protected override void OnEnable() { base.OnEnable(); Set(m_Value, false); UpdateVisuals(); }

		float ClampValue(float input)
		{
			float v = Mathf.Clamp(input, minValue, maxValue);
			return m_WholeNumbers ? Mathf.Round(v) : v;
		}

		protected virtual void Set(float input, bool sendCallback)
		{
			float newValue = ClampValue(input);
			if (m_Value == newValue) return;
			m_Value = newValue;
			UpdateVisuals();
			if (sendCallback) m_OnValueChanged.Invoke(newValue);
		}

		void UpdateVisuals()
		{
			int a = axis;
			if (m_FillRect != null && m_FillRect.parent is RectTransform)
			{
				Vector2 min = Vector2.zero, max = Vector2.one;
				var fillImage = m_FillRect.GetComponent<Image>();
				if (fillImage != null && fillImage.type == Image.Type.Filled) fillImage.fillAmount = normalizedValue;
				else if (reverseValue) min[a] = 1f - normalizedValue;
				else max[a] = normalizedValue;
				m_FillRect.anchorMin = min;
				m_FillRect.anchorMax = max;
			}
			if (m_HandleRect != null && m_HandleRect.parent is RectTransform)
			{
				Vector2 min = Vector2.zero, max = Vector2.one;
				min[a] = max[a] = reverseValue ? 1f - normalizedValue : normalizedValue;
				m_HandleRect.anchorMin = min;
				m_HandleRect.anchorMax = max;
			}
		}

		bool MayDrag(PointerEventData eventData) { return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left; }

		void UpdateDrag(PointerEventData eventData, Camera cam)
		{
			var clickRect = (m_HandleRect != null ? m_HandleRect.parent as RectTransform : null)
				?? (m_FillRect != null ? m_FillRect.parent as RectTransform : null) ?? transform as RectTransform;
			int a = axis;
			if (clickRect == null || clickRect.rect.size[a] <= 0f) return;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(clickRect, eventData.position, cam, out var local)) return;
			local -= clickRect.rect.position;
			float val = Mathf.Clamp01(local[a] / clickRect.rect.size[a]);
			normalizedValue = reverseValue ? 1f - val : val;
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			if (!MayDrag(eventData)) return;
			base.OnPointerDown(eventData);
			UpdateDrag(eventData, eventData.pressEventCamera);
		}
		public virtual void OnDrag(PointerEventData eventData) { if (MayDrag(eventData)) UpdateDrag(eventData, eventData.pressEventCamera); }
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { eventData.useDragThreshold = false; }
	}

}
