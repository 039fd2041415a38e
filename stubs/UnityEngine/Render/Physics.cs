// Stand-in for the engine's physics: Collider (Box, Sphere, Capsule, Mesh), PhysicMaterial,
// Rigidbody, RaycastHit, Collision, ContactPoint, LayerMask and Physics. Nothing is simulated (a
// Rigidbody only keeps its velocity, which forces change at once); the queries are real but coarse:
// rays and sphere/capsule sweeps are tested against the world-space bounding box of every enabled
// collider of the active scene (sweeps against the box grown by the radius), nearest hit first,
// with the layer mask tested against 1 << gameObject.layer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
	public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }
	[Flags]
	public enum RigidbodyConstraints { None = 0}
	public enum RigidbodyInterpolation { None = 0}
	public enum CollisionDetectionMode {}
	public enum PhysicMaterialCombine { Minimum = 2, Maximum = 3 }

	public class PhysicMaterial : Object
	{
		float m_DynamicFriction = 0.6f, m_StaticFriction = 0.6f, m_Bounciness;
		PhysicMaterialCombine m_FrictionCombine, m_BounceCombine;
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
		public float dynamicFriction { get { return m_DynamicFriction; } set { m_DynamicFriction = value; } }
		public float staticFriction { get { return m_StaticFriction; } set { m_StaticFriction = value; } }
		public float bounciness { get { return m_Bounciness; } set { m_Bounciness = value; } }
		public PhysicMaterialCombine frictionCombine { get { return m_FrictionCombine; } set { m_FrictionCombine = value; } }
		public PhysicMaterialCombine bounceCombine { get { return m_BounceCombine; } set { m_BounceCombine = value; } }
	}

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
		public GameObject gameObject { get { return m_Collider == null ? null : m_Collider.gameObject; } }
	}

	public class Collider : Component
	{
		bool m_Enabled = true, m_IsTrigger;
		PhysicMaterial m_Material;
		[NonSerialized] PhysicMaterial m_Instance;
		float m_ContactOffset = 0.01f;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public PhysicMaterial sharedMaterial { get { return m_Material; } set { m_Material = value; } }
		public PhysicMaterial material
		{
			get
			{
				if (m_Material == null) m_Material = m_Instance = new PhysicMaterial("Default (Instance)");
				else if (!ReferenceEquals(m_Material, m_Instance)) m_Material = m_Instance = new PhysicMaterial(m_Material.name + " (Instance)") { dynamicFriction = m_Material.dynamicFriction, staticFriction = m_Material.staticFriction, bounciness = m_Material.bounciness, frictionCombine = m_Material.frictionCombine, bounceCombine = m_Material.bounceCombine };
				return m_Material;
			}
			set { m_Material = value; }
		}

		// The collider's box in world space.
		public Bounds bounds { get { return WorldBounds(); } }
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
		internal bool Live { get { return m_Enabled && IsAlive(this) && gameObject != null && gameObject.activeInHierarchy; } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!Live) return false;
			var hit = Physics.Test(this, ray.origin, ray.direction, 0f, Vector3.zero, maxDistance, false);
			if (hit == null) return false;
			hitInfo = hit.Value;
			return true;
		}
		public Vector3 ClosestPoint(Vector3 position) { return ClosestPointOnBounds(position); }
		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
	}

	public class BoxCollider : Collider
	{
		Vector3 m_Center, m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		internal override Bounds WorldBounds() { return RenderMath.TransformBounds(new Bounds(m_Center, m_Size), transform.localToWorldMatrix); }
	}


	public class CapsuleCollider : Collider
	{
		Vector3 m_Center;
		float m_Radius = 0.5f, m_Height = 2f;
		int m_Direction = 1;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public int direction { get { return m_Direction; } set { m_Direction = value; } }
		internal override Bounds WorldBounds()
		{
			var e = Vector3.one * m_Radius;
			e[Mathf.Clamp(m_Direction, 0, 2)] = Mathf.Max(m_Height * 0.5f, m_Radius);
			return RenderMath.TransformBounds(new Bounds(m_Center, e * 2f), transform.localToWorldMatrix);
		}
	}

	public class MeshCollider : Collider
	{
		Mesh m_SharedMesh;
		bool m_Convex, m_InflateMesh;
		float m_SkinWidth = 0.01f;
		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }
		internal override Bounds WorldBounds() { return m_SharedMesh == null ? base.WorldBounds() : RenderMath.TransformBounds(m_SharedMesh.bounds, transform.localToWorldMatrix); }
	}

	public class Rigidbody : Component
	{
		Vector3 m_Velocity, m_AngularVelocity, m_CenterOfMass, m_InertiaTensor = Vector3.one;
		float m_Mass = 1f, m_Drag, m_AngularDrag = 0.05f, m_MaxAngularVelocity = 7f, m_SleepThreshold = 0.005f, m_MaxDepenetrationVelocity = 1e32f;
		bool m_IsKinematic, m_UseGravity = true, m_DetectCollisions = true, m_FreezeRotation, m_Sleeping;
		RigidbodyConstraints m_Constraints;
		RigidbodyInterpolation m_Interpolation;
		CollisionDetectionMode m_CollisionDetectionMode;

		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(value, 1e-7f); } }
		public float drag { get { return m_Drag; } set { m_Drag = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(m_CenterOfMass); } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		static Vector3 Change(Vector3 v, ForceMode mode, float mass)
		{
			switch (mode)
			{
				case ForceMode.Force: return v * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
				case ForceMode.Impulse: return v / mass;
				default: return v;
			}
		}
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { if (!m_IsKinematic) m_Velocity += Change(force, mode, m_Mass); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode) { if (!m_IsKinematic) m_AngularVelocity += Change(torque, mode, m_Mass); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			var d = worldCenterOfMass - (explosionPosition + Vector3.down * upwardsModifier);
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce((dist > 0f ? d / dist : Vector3.up) * (explosionForce * falloff), mode);
		}
		public void Sleep() { m_Sleeping = true; }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
	}

	public struct LayerMask
	{
		// The project's layer names: the engine's built-in ones; the host may name the others.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] : ""; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers { get; set; } = true;

		// ---- the query core ----
		static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction q)
		{
			bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
			foreach (var go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (var c in go.GetComponents<Collider>())
					if (c.enabled && (triggers || !c.isTrigger)) yield return c;
			}
		}

		// A ray (radius 0) or a sweep of a sphere/capsule (radius, half of the capsule's segment) against
		// the collider's box. A sweep that starts overlapping hits at distance 0, as in the engine; a ray
		// that starts inside the box does not hit it.
		internal static RaycastHit? Test(Collider c, Vector3 origin, Vector3 direction, float radius, Vector3 halfSegment, float maxDistance, bool sweep)
		{
			var dir = direction.sqrMagnitude > 0f ? direction.normalized : Vector3.forward;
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

		static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float radius, Vector3 halfSegment, float maxDistance, int layerMask, QueryTriggerInteraction q, bool sweep)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in Candidates(layerMask, q))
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

		// ---- rays ----
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return Cast(origin, direction, 0f, Vector3.zero, maxDistance, layerMask, queryTriggerInteraction, false).Length > 0; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return First(Cast(origin, direction, 0f, Vector3.zero, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo); }
		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return Raycast(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return Cast(origin, direction, 0f, Vector3.zero, maxDistance, layerMask, queryTriggerInteraction, false); }
		static int Fill(RaycastHit[] hits, RaycastHit[] results) { int n = Math.Min(hits.Length, results.Length); Array.Copy(hits, results, n); return n; }

		// ---- sweeps ----
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return SphereCastAll(ray.origin, radius, ray.direction, maxDistance, layerMask, queryTriggerInteraction); }
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return Cast(origin, direction, radius, Vector3.zero, maxDistance, layerMask, queryTriggerInteraction, true); }
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return Cast((point1 + point2) * 0.5f, direction, radius, (point2 - point1) * 0.5f, maxDistance, layerMask, queryTriggerInteraction, true); }

		// ---- overlaps ----

		public static void Simulate(float step) { }
	}
}
