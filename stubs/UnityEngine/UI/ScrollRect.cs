// Stand-in for UnityEngine.UI.ScrollRect, with the engine's default settings (both axes, elastic,
// inertia) and its own rectangle as the view: scrolls its content RectTransform with the engine's
// formula for the horizontal normalized position (bounds of the content's corners in the view's
// space). Dragging moves the content with the pointer; LateUpdate applies inertia and springs
// content pushed out of the view back with SmoothDamp. Scrollbars are not linked.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	[DisallowMultipleComponent]
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
	{
		const float Elasticity = 0.1f, DecelerationRate = 0.135f;

		[SerializeField] RectTransform m_Content;
		[NonSerialized] Vector2 m_Velocity;
		[NonSerialized] bool m_Dragging;
		[NonSerialized] Vector2 m_PointerStartLocalCursor;
		[NonSerialized] Vector2 m_ContentStartPosition;
		[NonSerialized] Vector2 m_PrevPosition;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		protected RectTransform viewRect { get { return transform as RectTransform; } }

		// View and content bounds in the view's space; content smaller than the view grows to it
		// around the content's pivot, as the engine's AdjustBounds does.
		void GetBounds(out Vector2 viewMin, out Vector2 viewMax, out Vector2 contentMin, out Vector2 contentMax)
		{
			var vr = viewRect.rect;
			viewMin = vr.min; viewMax = vr.max;
			contentMin = contentMax = Vector2.zero;
			if (m_Content == null) return;
			var corners = new Vector3[4];
			m_Content.GetWorldCorners(corners);
			var toLocal = viewRect.worldToLocalMatrix;
			contentMin = new Vector2(float.MaxValue, float.MaxValue);
			contentMax = new Vector2(float.MinValue, float.MinValue);
			foreach (var c in corners)
			{
				var p = toLocal.MultiplyPoint3x4(c);
				contentMin = Vector2.Min(contentMin, p);
				contentMax = Vector2.Max(contentMax, p);
			}
			var excess = (viewMax - viewMin) - (contentMax - contentMin);
			var pivot = m_Content.pivot;
			for (int i = 0; i < 2; i++)
				if (excess[i] > 0f) { contentMin[i] -= excess[i] * pivot[i]; contentMax[i] += excess[i] * (1f - pivot[i]); }
		}

		float GetNormalized(int axis)
		{
			GetBounds(out var vMin, out var vMax, out var cMin, out var cMax);
			float cs = cMax[axis] - cMin[axis], vs = vMax[axis] - vMin[axis];
			if (cs <= vs || Mathf.Approximately(cs, vs)) return vMin[axis] > cMin[axis] ? 1f : 0f;
			return (vMin[axis] - cMin[axis]) / (cs - vs);
		}

		void SetNormalized(float value, int axis)
		{
			if (m_Content == null) return;
			GetBounds(out var vMin, out var vMax, out var cMin, out var cMax);
			float hidden = (cMax[axis] - cMin[axis]) - (vMax[axis] - vMin[axis]);
			float contentMinPosition = vMin[axis] - value * hidden;
			var ap = m_Content.anchoredPosition;
			float newPosition = ap[axis] + contentMinPosition - cMin[axis];
			if (Mathf.Abs(ap[axis] - newPosition) > 0.01f)
			{
				ap[axis] = newPosition;
				m_Content.anchoredPosition = ap;
				m_Velocity[axis] = 0f;
			}
		}

		public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }

		Vector2 CalculateOffset(Vector2 delta)
		{
			var offset = Vector2.zero;
			GetBounds(out var vMin, out var vMax, out var min, out var max);
			min += delta; max += delta;
			float maxOffset = vMax.x - max.x, minOffset = vMin.x - min.x;
			if (minOffset < -0.001f) offset.x = minOffset;
			else if (maxOffset > 0.001f) offset.x = maxOffset;
			maxOffset = vMax.y - max.y; minOffset = vMin.y - min.y;
			if (maxOffset > 0.001f) offset.y = maxOffset;
			else if (minOffset < -0.001f) offset.y = minOffset;
			return offset;
		}

		protected virtual void SetContentAnchoredPosition(Vector2 position)
		{
			if (position != m_Content.anchoredPosition) m_Content.anchoredPosition = position;
		}

		protected virtual void LateUpdate()
		{
			if (m_Content == null) return;
			// Uses Time.deltaTime, where Unity's ScrollRect uses Time.unscaledDeltaTime, so with a
			// time scale other than 1 the inertia and springing run at a different pace than in
			// Unity.
			float dt = Time.deltaTime;
			var offset = CalculateOffset(Vector2.zero);
			if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
			{
				var position = m_Content.anchoredPosition;
				for (int axis = 0; axis < 2; axis++)
				{
					if (offset[axis] != 0f)
					{
						float speed = m_Velocity[axis];
						position[axis] = Mathf.SmoothDamp(m_Content.anchoredPosition[axis], m_Content.anchoredPosition[axis] + offset[axis], ref speed, Elasticity, Mathf.Infinity, dt);
						if (Mathf.Abs(speed) < 1f) speed = 0f;
						m_Velocity[axis] = speed;
					}
					else
					{
						m_Velocity[axis] *= Mathf.Pow(DecelerationRate, dt);
						if (Mathf.Abs(m_Velocity[axis]) < 1f) m_Velocity[axis] = 0f;
						position[axis] += m_Velocity[axis] * dt;
					}
				}
				SetContentAnchoredPosition(position);
			}
			if (m_Dragging && dt > 0f)
			{
				var newVelocity = (m_Content.anchoredPosition - m_PrevPosition) / dt;
				m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, dt * 10f);
			}
			// Unity's LateUpdate also invokes onValueChanged and updates scrollbars when the
			// content moved; this stub only records the position for the next velocity estimate.
			if (m_Content.anchoredPosition != m_PrevPosition) m_PrevPosition = m_Content.anchoredPosition;
		}

		bool MayDrag(PointerEventData eventData) { return eventData.button == PointerEventData.InputButton.Left && IsActive() && m_Content != null; }

		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) m_Velocity = Vector2.zero; }

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (!MayDrag(eventData)) return;
			m_PointerStartLocalCursor = Vector2.zero;
			// The camera is passed as null, where Unity passes eventData.pressEventCamera, so the
			// cursor conversion matches Unity only for a canvas drawn without a camera.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, null, out m_PointerStartLocalCursor);
			m_ContentStartPosition = m_Content.anchoredPosition;
			m_Dragging = true;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || !MayDrag(eventData)) return;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, null, out var localCursor)) return;
			var position = m_ContentStartPosition + (localCursor - m_PointerStartLocalCursor);
			var offset = CalculateOffset(position - m_Content.anchoredPosition);
			position += offset;
			var viewSize = viewRect.rect.size;
			if (offset.x != 0f) position.x -= RubberDelta(offset.x, viewSize.x);
			if (offset.y != 0f) position.y -= RubberDelta(offset.y, viewSize.y);
			SetContentAnchoredPosition(position);
		}

		static float RubberDelta(float overStretching, float viewSize)
		{
			return (1f - 1f / (Mathf.Abs(overStretching) * 0.55f / viewSize + 1f)) * viewSize * Mathf.Sign(overStretching);
		}

		public virtual void OnEndDrag(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) m_Dragging = false; }

		protected override void OnDisable() { m_Dragging = false; m_Velocity = Vector2.zero; base.OnDisable(); }
	}
}
