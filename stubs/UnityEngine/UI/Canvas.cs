// Stand-in for UnityEngine.Canvas, CanvasGroup, CanvasRenderer, RenderMode and
// ICanvasRaycastFilter: the UI root and its per-element render state, holding what is set and
// drawing nothing. A root Canvas in screen space drives its RectTransform as the engine does
// (overlay: sized to the screen divided by scaleFactor and centred on it, so world = screen
// pixels; camera: placed planeDistance in front of its camera, filling the view). Having no
// per-frame hook, it does so when the UI asks (canvas settings, CanvasScaler, raycasts, a UI
// component's OnEnable, Canvas.ForceUpdateCanvases).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	[RequireComponent(typeof(RectTransform))]
	[DisallowMultipleComponent]
	public sealed class Canvas : Behaviour
	{
		RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
		Camera m_Camera;
		float m_PlaneDistance = 100f;
		bool m_OverrideSorting;
		int m_SortingOrder;
		float m_ScaleFactor = 1f;

		public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; Drive(); } }
		public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; Drive(); } }
		public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public int sortingLayerID { get; set; }

		static Canvas ParentCanvas(Transform from)
		{
			for (var t = from; t != null; t = t.parent)
			{
				var c = t.GetComponent<Canvas>();
				if (c != null && c.enabled) return c;
			}
			return null;
		}
		internal static Canvas Nearest(Transform from) { return ParentCanvas(from); }

		public bool isRootCanvas { get { return transform == null || ParentCanvas(transform.parent) == null; } }
		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (var c = ParentCanvas(transform.parent); c != null; c = ParentCanvas(c.transform.parent)) root = c;
				return root;
			}
		}


		internal static void DriveRootOf(Transform from)
		{
			var c = ParentCanvas(from);
			if (c != null) c.rootCanvas.Drive();
		}

		internal void Drive()
		{
			var rt = transform as RectTransform;
			if (rt == null || !isRootCanvas || m_RenderMode == RenderMode.WorldSpace) return;
			float s = m_ScaleFactor > 0f ? m_ScaleFactor : 1f;
			var size = new Vector2(Screen.width / s, Screen.height / s);
			rt.Drive(Vector2.zero, new Vector2(0.5f, 0.5f), size);
			if (m_RenderMode == RenderMode.ScreenSpaceCamera && m_Camera != null)
			{
				var ct = m_Camera.transform;
				float height = m_Camera.orthographic ? m_Camera.orthographicSize * 2f : 2f * m_PlaneDistance * Mathf.Tan(m_Camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
				float k = height / size.y;
				rt.rotation = ct.rotation;
				rt.position = ct.position + ct.forward * m_PlaneDistance;
				rt.localScale = new Vector3(k, k, k);
				return;
			}
			rt.rotation = Quaternion.identity;
			rt.localScale = new Vector3(s, s, s);
			rt.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
		}
	}

	[DisallowMultipleComponent]
	public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
	{
		bool m_Interactable = true;
		bool m_BlocksRaycasts = true;
		bool m_IgnoreParentGroups;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }

		public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return m_BlocksRaycasts; }
	}

	// Its colour and alpha are runtime state, not serialised: a copy starts opaque white.
	public sealed class CanvasRenderer : Component
	{
		[NonSerialized] float m_Alpha = 1f;

		public bool cull { get; set; }

		public void SetAlpha(float alpha) { m_Alpha = alpha; }

		// Own alpha times the alpha of the CanvasGroups above, up to one that ignores its parents.
	}
}
