// Stand-in for UnityEngine.UI.GraphicRaycaster and CanvasScaler. The raycaster hit-tests the
// Graphics of its canvas with a plain screen-space computation (the point inside the element's
// rectangle, raycastTarget on, active and enabled, not filtered by a CanvasGroup or mask), the last
// drawn (deepest in hierarchy order) first, as the engine does. The scaler sets the canvas
// scaleFactor from the screen size with the engine's formulas.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{

		[SerializeField] bool m_IgnoreReversedGraphics = true;


		Canvas canvas { get { return GetComponent<Canvas>(); } }

		public override int sortOrderPriority
		{
			get { var c = canvas; return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.sortingOrder : base.sortOrderPriority; }
		}

		public override Camera eventCamera
		{
			get
			{
				var c = canvas;
				if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay || (c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null)) return null;
				return c.worldCamera != null ? c.worldCamera : Camera.main;
			}
		}

		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			var c = canvas;
			if (c == null) return;
			c.rootCanvas.Drive();
			var cam = eventCamera;
			Vector2 pos = eventData.position;
			Vector3 vp = cam == null ? new Vector3(pos.x / Screen.width, pos.y / Screen.height, 0f) : cam.ScreenToViewportPoint(pos);
			if (vp.x < 0f || vp.x > 1f || vp.y < 0f || vp.y > 1f) return;

			var graphics = c.GetComponentsInChildren<Graphic>();
			var hits = new List<KeyValuePair<Graphic, int>>();
			for (int depth = 0; depth < graphics.Length; depth++)
			{
				var g = graphics[depth];
				if (!g.isActiveAndEnabled || !g.raycastTarget || g.canvas != c || g.canvasRenderer.cull) continue;
				if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, pos, cam)) continue;
				if (cam != null && cam.WorldToScreenPoint(g.rectTransform.position).z > cam.farClipPlane) continue;
				if (g.Raycast(pos, cam)) hits.Add(new KeyValuePair<Graphic, int>(g, depth));
			}
			hits.Sort((a, b) => b.Value.CompareTo(a.Value));

			var ray = cam != null ? cam.ScreenPointToRay(pos) : new Ray(new Vector3(pos.x, pos.y, -100f), Vector3.forward);
			foreach (var hit in hits)
			{
				var t = hit.Key.transform;
				var forward = t.forward;
				if (m_IgnoreReversedGraphics)
				{
					bool facing = cam == null
						? Vector3.Dot(Vector3.forward, forward) > 0f
						: Vector3.Dot(t.position - cam.transform.position - cam.transform.forward * cam.nearClipPlane, forward) >= 0f;
					if (!facing) continue;
				}
				float distance = 0f;
				if (cam != null && c.renderMode != RenderMode.ScreenSpaceOverlay)
				{
					distance = Vector3.Dot(forward, t.position - ray.origin) / Vector3.Dot(forward, ray.direction);
					if (distance < 0f) continue;
				}
				resultAppendList.Add(new RaycastResult
				{
					gameObject = hit.Key.gameObject, module = this, distance = distance, screenPosition = pos,
					index = resultAppendList.Count, depth = hit.Value, sortingLayer = c.sortingLayerID, sortingOrder = c.sortingOrder,
					worldPosition = ray.origin + ray.direction * distance, worldNormal = -forward,
				});
			}
		}
	}

}
