// Stand-in for the engine's physics: Collider (Box, Capsule of the engine's default size, Mesh),
// Rigidbody, RaycastHit, Collision, LayerMask and Physics. Nothing is simulated but the motion of a
// Rigidbody that is not kinematic (the forces given to it, no gravity of its own, no collisions) and
// the trigger messages of overlapping boxes; the queries are real but coarse: rays and sphere/capsule
// sweeps are tested against the world-space bounding box of every enabled collider (triggers
// included) of the active scene (sweeps against the box grown by the radius), except that a mesh
// collider is met where the ray (for a sweep, its centre's ray) first crosses the front of one of
// its mesh's triangles; nearest hit first, with the layer mask tested against 1 << gameObject.layer.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Impulse = 1, Acceleration = 5 }

	public struct RaycastHit
	{
		internal Collider m_Collider;
		Vector3 m_Point, m_Normal;
		float m_Distance;

		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
	}

	public class Collider : Component
	{
		bool m_Enabled = true, m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		// The collider's box in world space.
		public Bounds bounds { get { return WorldBounds(); } }
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
	}

	public class BoxCollider : Collider
	{
		Vector3 m_Size = Vector3.one;
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		internal override Bounds WorldBounds() { return RenderMath.TransformBounds(new Bounds(Vector3.zero, m_Size), transform.localToWorldMatrix); }
	}

	// The engine's default capsule: radius 0.5, height 2, upright, centred on its object.
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		internal override Bounds WorldBounds() { return RenderMath.TransformBounds(new Bounds(center, new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius)), transform.localToWorldMatrix); }
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		internal override Bounds WorldBounds() { return RenderMath.TransformBounds(new Bounds(Vector3.zero, Vector3.one * 2f * radius), transform.localToWorldMatrix); }
	}

	public class MeshCollider : Collider
	{
		Mesh m_SharedMesh;
		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }
		internal override Bounds WorldBounds() { return m_SharedMesh == null ? base.WorldBounds() : RenderMath.TransformBounds(m_SharedMesh.bounds, transform.localToWorldMatrix); }

		// The distance along dir (of unit length) to the nearest triangle whose front the ray meets
		// (Moller-Trumbore); the engine's front faces wind clockwise, so Cross(b - a, c - a) faces out.
		internal bool Meet(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			distance = float.PositiveInfinity; normal = Vector3.zero;
			Matrix4x4 toWorld = transform.localToWorldMatrix;
			Vector3[] v = m_SharedMesh.vertices;
			int[] t = m_SharedMesh.triangles;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 a = toWorld.MultiplyPoint3x4(v[t[i]]), e1 = toWorld.MultiplyPoint3x4(v[t[i + 1]]) - a, e2 = toWorld.MultiplyPoint3x4(v[t[i + 2]]) - a;
				Vector3 face = Vector3.Cross(e1, e2);
				if (Vector3.Dot(face, dir) >= 0f) continue;
				Vector3 p = Vector3.Cross(dir, e2);
				float det = Vector3.Dot(e1, p);
				if (Mathf.Abs(det) < 1e-9f) continue;
				Vector3 s = origin - a, q = Vector3.Cross(s, e1);
				float u = Vector3.Dot(s, p) / det, w = Vector3.Dot(dir, q) / det, d = Vector3.Dot(e2, q) / det;
				// A small tolerance keeps the mesh closed: a ray through a shared edge or vertex meets a triangle despite rounding.
				const float edge = 1e-5f;
				if (u < -edge || w < -edge || u + w > 1f + edge || d < 0f || d >= distance) continue;
				distance = d; normal = face.normalized;
			}
			return !float.IsPositiveInfinity(distance);
		}
	}

	public class Rigidbody : Component
	{
		bool m_IsKinematic;
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }

		Vector3 m_Velocity;

		// A mass of 1: an impulse adds to the velocity at once, an acceleration over the frame's time.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!m_IsKinematic) m_Velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
		}

		// Pushes away from the explosion, lowered by upwardsModifier, with a force falling off linearly to none at explosionRadius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 away = transform.position - explosionPosition;
			float falloff = explosionRadius > 0f ? 1f - away.magnitude / explosionRadius : 1f;
			if (falloff > 0f) AddForce((away + Vector3.up * upwardsModifier).normalized * explosionForce * falloff, mode);
		}

		internal void Move(float dt)
		{
			if (!m_IsKinematic) transform.position += m_Velocity * dt;
		}
	}

	public class Collision
	{
	}

	public struct LayerMask
	{
		// The project's layer names: the engine's built-in ones; the host may name the others.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] : ""; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		// ---- the query core ----
		static IEnumerable<Collider> Candidates(int layerMask)
		{
			foreach (var go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (var c in go.GetComponents<Collider>())
					if (c.enabled) yield return c;
			}
		}

		// A ray (radius 0) or a sweep of a sphere/capsule (radius, half of the capsule's segment) against
		// the collider's box. A sweep that starts overlapping hits at distance 0, as in the engine; a ray
		// that starts inside the box does not hit it.
		internal static RaycastHit? Test(Collider c, Vector3 origin, Vector3 direction, float radius, Vector3 halfSegment, float maxDistance, bool sweep)
		{
			var dir = direction.sqrMagnitude > 0f ? direction.normalized : Vector3.forward;
			if (c is MeshCollider mesh && mesh.sharedMesh != null)
			{
				if (!mesh.Meet(origin, dir, out float along, out Vector3 face) || along > maxDistance) return null;
				var meshHit = new RaycastHit { m_Collider = c };
				meshHit.distance = along; meshHit.point = origin + dir * along; meshHit.normal = face;
				return meshHit;
			}
			var box = c.bounds;
			var grown = box;
			if (sweep) grown.extents = box.extents + Vector3.one * radius + new Vector3(Mathf.Abs(halfSegment.x), Mathf.Abs(halfSegment.y), Mathf.Abs(halfSegment.z));
			var hit = new RaycastHit { m_Collider = c };
			if (!grown.IntersectRay(new Ray(origin, dir), out float d))
				return null;
			if (d < 0f || (sweep && grown.Contains(origin)))
			{
				if (!sweep) return null;
				hit.distance = 0f; hit.point = Vector3.zero; hit.normal = -dir;
				return hit;
			}
			if (d > maxDistance) return null;
			var at = origin + dir * d;
			hit.distance = d;
			hit.normal = FaceNormal(grown, at);
			hit.point = sweep ? box.ClosestPoint(at) : at;
			return hit;
		}

		static Vector3 FaceNormal(Bounds b, Vector3 p)
		{
			var rel = p - b.center; var e = b.extents;
			int axis = 0; float best = float.NegativeInfinity;
			for (int i = 0; i < 3; i++) { float s = Mathf.Abs(rel[i]) - e[i]; if (s > best) { best = s; axis = i; } }
			var n = Vector3.zero; n[axis] = rel[axis] >= 0f ? 1f : -1f;
			return n;
		}

		static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float radius, Vector3 halfSegment, float maxDistance, int layerMask, bool sweep)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in Candidates(layerMask))
			{
				var h = Test(c, origin, direction, radius, halfSegment, maxDistance, sweep);
				if (h != null) hits.Add(h.Value);
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		static bool First(RaycastHit[] hits, out RaycastHit hitInfo)
		{
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{ return First(Cast(origin, direction, 0f, Vector3.zero, maxDistance, layerMask, false), out hitInfo); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{ return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{ return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{ return Cast(origin, direction, 0f, Vector3.zero, maxDistance, layerMask, false); }

		// ---- sweeps ----
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{ return SphereCastAll(ray.origin, radius, ray.direction, maxDistance, layerMask); }
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{ return Cast(origin, direction, radius, Vector3.zero, maxDistance, layerMask, true); }
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{ return Cast((point1 + point2) * 0.5f, direction, radius, (point2 - point1) * 0.5f, maxDistance, layerMask, true); }

		/// <summary>The physics step's motion: each body that is not kinematic moves by its velocity.</summary>
		internal static void MoveBodies(float dt)
		{
			foreach (var go in Engine.SceneObjects().ToArray())
				foreach (var body in go.GetComponents<Rigidbody>()) body.Move(dt);
		}

		// ---- triggers ----
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		/// <summary>The physics step's trigger messages: two colliders whose boxes overlap, one a trigger and one with a
		/// Rigidbody on its object or a parent (not the same one), send OnTriggerEnter, then OnTriggerStay each frame,
		/// then OnTriggerExit once apart, each to the other's object.</summary>
		internal static void SendTriggerMessages()
		{
			var all = Candidates(~0).ToArray();
			var bodies = all.Select(c => c.GetComponentInParent<Rigidbody>()).ToArray();
			var boxes = all.Select(c => c.bounds).ToArray();
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && (bodies[i] != null || bodies[j] != null) && bodies[i] != bodies[j] && Overlap(boxes[i], boxes[j]))
						now.Add(new KeyValuePair<Collider, Collider>(all[i], all[j]));
			foreach (var pair in now) Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var pair in touching)
				if (!now.Contains(pair) && pair.Key && pair.Value) Send(pair, "OnTriggerExit");
			touching = now;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
			return aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y && aMin.z <= bMax.z && bMin.z <= aMax.z;
		}

		static void Send(KeyValuePair<Collider, Collider> pair, string message)
		{
			pair.Key.gameObject.SendMessage(message, pair.Value, SendMessageOptions.DontRequireReceiver);
			if (pair.Value) pair.Value.gameObject.SendMessage(message, pair.Key, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset() { touching.Clear(); }
	}
}
