// Stand-in for UnityEngine.Camera, DepthTextureMode and GeometryUtility: a real perspective
// projection onto the whole screen from the camera's transform, with the engine's
// conventions (the camera looks down +Z of its transform; view space is right-handed with -Z
// forward; screen z is the distance along the view direction), so the screen/viewport/world
// conversions invert each other. It renders nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags] public enum DepthTextureMode { None = 0, Depth = 1}

	public class Camera : Behaviour
	{
		// The engine's defaults, which the projection below relies on.
		float m_FieldOfView = 60f, m_NearClipPlane = 0.3f, m_FarClipPlane = 1000f;
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		DepthTextureMode m_DepthTextureMode;

		// ---- the cameras of the scene ----
		static IEnumerable<Camera> Enabled()
		{
			foreach (var go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.GetComponents<Camera>()) if (c.enabled) yield return c;
			}
		}
		// The first enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var c in Enabled())
				{
					if (c.gameObject.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		// ---- settings ----
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public DepthTextureMode depthTextureMode { get { return m_DepthTextureMode; } set { m_DepthTextureMode = value; } }
		public Rect pixelRect { get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); } }
		public float aspect { get { var r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

		// ---- matrices ----
		public Matrix4x4 projectionMatrix
		{
			get { return Matrix4x4.Perspective(m_FieldOfView, aspect, m_NearClipPlane, m_FarClipPlane); }
		}
		// World to view space: the inverse of the camera's position and rotation (its scale plays no part), Z flipped.
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}
		public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

		// ---- conversions ----
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var v = worldToCameraMatrix.MultiplyPoint3x4(position);
			var clip = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
			float w = clip.w == 0f ? 1e-7f : clip.w;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			var r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			var r = pixelRect;
			return new Vector3(r.width == 0f ? 0f : (position.x - r.x) / r.width, r.height == 0f ? 0f : (position.y - r.y) / r.height, position.z);
		}
		// The view-space points of a viewport point on the near and far planes.
		void Unproject(Vector3 viewport, out Vector3 near, out Vector3 far)
		{
			var inv = projectionMatrix.inverse;
			float x = viewport.x * 2f - 1f, y = viewport.y * 2f - 1f;
			var n = inv * new Vector4(x, y, -1f, 1f);
			var f = inv * new Vector4(x, y, 1f, 1f);
			near = new Vector3(n.x, n.y, n.z) / (n.w == 0f ? 1e-7f : n.w);
			far = new Vector3(f.x, f.y, f.z) / (f.w == 0f ? 1e-7f : f.w);
		}
		// A ray from the near plane through the point, as the engine gives it.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Unproject(position, out var near, out var far);
			var m = cameraToWorldMatrix;
			var a = m.MultiplyPoint3x4(near);
			return new Ray(a, m.MultiplyPoint3x4(far) - a);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}

	public static class GeometryUtility
	{
		// The six planes (left, right, bottom, top, near, far) of the camera's view, normals pointing inwards.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Matrix4x4 m = camera.projectionMatrix * camera.worldToCameraMatrix;
			var planes = new Plane[6];
			for (int i = 0; i < 6; i++)
			{
				float s = i % 2 == 0 ? 1f : -1f;
				int r = i / 2;
				var n = new Vector3(m[3, 0] + s * m[r, 0], m[3, 1] + s * m[r, 1], m[3, 2] + s * m[r, 2]);
				float d = m[3, 3] + s * m[r, 3], len = n.magnitude;
				if (len == 0f) len = 1f;
				planes[i] = new Plane { normal = n / len, distance = d / len };
			}
			return planes;
		}
		// False only when the box lies wholly behind one of the planes.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (var p in planes)
			{
				var n = p.normal;
				float r = e.x * Mathf.Abs(n.x) + e.y * Mathf.Abs(n.y) + e.z * Mathf.Abs(n.z);
				if (Vector3.Dot(n, c) + p.distance + r < 0f) return false;
			}
			return true;
		}
	}
}
