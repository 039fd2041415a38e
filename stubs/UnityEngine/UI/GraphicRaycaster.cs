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
		public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }

		[SerializeField] bool m_IgnoreReversedGraphics = true;
		[SerializeField] BlockingObjects m_BlockingObjects = BlockingObjects.None;

		public bool ignoreReversedGraphics { get { return m_IgnoreReversedGraphics; } set { m_IgnoreReversedGraphics = value; } }
		public BlockingObjects blockingObjects { get { return m_BlockingObjects; } set { m_BlockingObjects = value; } }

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

	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
		public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
		public enum Unit { Centimeters = 0, Millimeters = 1, Inches = 2, Points = 3, Picas = 4 }

		[SerializeField] ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
		[SerializeField] protected float m_ReferencePixelsPerUnit = 100f;
		[SerializeField] protected float m_ScaleFactor = 1f;
		[SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
		[SerializeField] protected ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
		[SerializeField] protected float m_MatchWidthOrHeight;
		[SerializeField] protected Unit m_PhysicalUnit = Unit.Points;
		[SerializeField] protected float m_FallbackScreenDPI = 96f;
		[SerializeField] protected float m_DefaultSpriteDPI = 96f;

		public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
		public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }
		public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = Mathf.Max(0.01f, value); } }
		public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
		public ScreenMatchMode screenMatchMode { get { return m_ScreenMatchMode; } set { m_ScreenMatchMode = value; } }
		public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
		public Unit physicalUnit { get { return m_PhysicalUnit; } set { m_PhysicalUnit = value; } }
		public float fallbackScreenDPI { get { return m_FallbackScreenDPI; } set { m_FallbackScreenDPI = value; } }
		public float defaultSpriteDPI { get { return m_DefaultSpriteDPI; } set { m_DefaultSpriteDPI = Mathf.Max(1f, value); } }

		protected override void OnEnable() { base.OnEnable(); Handle(); }
		protected override void OnDisable() { Apply(1f, 100f); base.OnDisable(); }
		protected virtual void Update() { Handle(); }

		void Apply(float scale, float ppu)
		{
			var c = GetComponent<Canvas>();
			if (c == null) return;
			c.referencePixelsPerUnit = ppu;
			c.scaleFactor = scale;
		}

		protected virtual void Handle()
		{
			var c = GetComponent<Canvas>();
			if (c == null || !c.isRootCanvas || c.renderMode == RenderMode.WorldSpace) return;
			switch (m_UiScaleMode)
			{
				case ScaleMode.ConstantPixelSize: Apply(m_ScaleFactor, m_ReferencePixelsPerUnit); break;
				case ScaleMode.ScaleWithScreenSize:
				{
					float w = Screen.width, h = Screen.height, scale;
					if (m_ScreenMatchMode == ScreenMatchMode.Expand) scale = Mathf.Min(w / m_ReferenceResolution.x, h / m_ReferenceResolution.y);
					else if (m_ScreenMatchMode == ScreenMatchMode.Shrink) scale = Mathf.Max(w / m_ReferenceResolution.x, h / m_ReferenceResolution.y);
					else scale = Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(w / m_ReferenceResolution.x, 2f), Mathf.Log(h / m_ReferenceResolution.y, 2f), m_MatchWidthOrHeight));
					Apply(scale, m_ReferencePixelsPerUnit);
					break;
				}
				case ScaleMode.ConstantPhysicalSize:
				{
					float dpi = Screen.dpi == 0f ? m_FallbackScreenDPI : Screen.dpi;
					float target = m_PhysicalUnit == Unit.Centimeters ? 2.54f : m_PhysicalUnit == Unit.Millimeters ? 25.4f : m_PhysicalUnit == Unit.Inches ? 1f : m_PhysicalUnit == Unit.Points ? 72f : 6f;
					Apply(dpi / target, m_ReferencePixelsPerUnit * target / m_DefaultSpriteDPI);
					break;
				}
			}
		}
	}
}
