// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, LineRenderer,
// TrailRenderer, Projector, Light and LODGroup: components that hold what is set on them and draw
// nothing. Renderer.material and MeshFilter.mesh hand out a per-component copy as the engine does;
// Renderer.bounds is the mesh's bounds carried to world space.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1}
	public enum LightProbeUsage { Off = 0, BlendProbes = 1}
	public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, Simple = 3 }
}

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		[NonSerialized] List<Material> m_Instances;
		ShadowCastingMode m_ShadowCastingMode = ShadowCastingMode.On;
		bool m_ReceiveShadows = true;
		LightProbeUsage m_LightProbeUsage = LightProbeUsage.BlendProbes;
		ReflectionProbeUsage m_ReflectionProbeUsage = ReflectionProbeUsage.BlendProbes;
		public ShadowCastingMode shadowCastingMode { get { return m_ShadowCastingMode; } set { m_ShadowCastingMode = value; } }
		public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }
		public LightProbeUsage lightProbeUsage { get { return m_LightProbeUsage; } set { m_LightProbeUsage = value; } }
		public ReflectionProbeUsage reflectionProbeUsage { get { return m_ReflectionProbeUsage; } set { m_ReflectionProbeUsage = value; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		// Reading material makes this renderer its own copy of the shared one, once; later reads return that copy.
		public Material material
		{
			get { return m_Materials.Length == 0 ? null : Instance(0); }
			set { sharedMaterial = value; }
		}
		Material Instance(int i)
		{
			var m = m_Materials[i];
			if (m == null) return null;
			if (m_Instances == null) m_Instances = new List<Material>();
			if (m_Instances.Contains(m)) return m;
			var copy = new Material(m) { name = m.name + " (Instance)" };
			m_Instances.Add(copy);
			return m_Materials[i] = copy;
		}

		public Bounds bounds { get { return WorldBounds(); } }
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

	}


	public class MeshRenderer : Renderer
	{
		internal override Bounds WorldBounds()
		{
			var mf = GetComponent<MeshFilter>();
			var mesh = mf == null ? null : mf.sharedMesh;
			return mesh == null ? base.WorldBounds() : RenderMath.TransformBounds(mesh.bounds, transform.localToWorldMatrix);
		}
	}


	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		[NonSerialized] Mesh m_Instance;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
		// Reading mesh gives this filter its own copy of the shared mesh (a new empty one when there is none).
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) m_Mesh = m_Instance = new Mesh();
				else if (!ReferenceEquals(m_Mesh, m_Instance)) m_Mesh = m_Instance = m_Mesh.Duplicate();
				return m_Mesh;
			}
			set { m_Mesh = m_Instance = value; }
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };
		bool m_UseWorldSpace = true;
		float m_StartWidth = 1f, m_EndWidth = 1f, m_WidthMultiplier = 1f;
		// As in the engine, positionCount is not changed: only the first positionCount entries are taken.
		public void SetPositions(Vector3[] positions) { Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length)); }
		internal override Bounds WorldBounds()
		{
			if (m_Positions.Length == 0) return base.WorldBounds();
			var pts = m_UseWorldSpace ? m_Positions : m_Positions.Select(p => transform.TransformPoint(p)).ToArray();
			var b = new Bounds(pts[0], Vector3.zero);
			foreach (var p in pts) b.Encapsulate(p);
			b.Expand(Mathf.Max(m_StartWidth, m_EndWidth) * m_WidthMultiplier);
			return b;
		}
	}


	public sealed class Projector : Behaviour
	{
		Material m_Material;
		float m_FieldOfView = 60f, m_OrthographicSize = 10f;
		bool m_Orthographic;

		public Material material { get { return m_Material; } set { m_Material = value; } }
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
	}

	public struct LOD
	{
		public float screenRelativeTransitionHeight;
		public float fadeTransitionWidth;
		public Renderer[] renderers;
		public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
		{
			this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
			this.renderers = renderers;
			fadeTransitionWidth = 0f;
		}
	}

	public class LODGroup : Component
	{
		// Kept as lists (not LOD structs) so that Instantiate points the copy's LODs at the copy's renderers.
		List<float> m_Heights = new List<float>(), m_FadeWidths = new List<float>();
		List<Renderer[]> m_Renderers = new List<Renderer[]>();
		float m_Size = 1f;
		Vector3 m_LocalReferencePoint;

		public void SetLODs(LOD[] lods)
		{
			m_Heights = lods.Select(l => l.screenRelativeTransitionHeight).ToList();
			m_FadeWidths = lods.Select(l => l.fadeTransitionWidth).ToList();
			m_Renderers = lods.Select(l => (Renderer[])(l.renderers ?? new Renderer[0]).Clone()).ToList();
		}
		public void RecalculateBounds()
		{
			var rs = m_Renderers.SelectMany(r => r).Where(r => r != null).ToArray();
			if (rs.Length == 0) return;
			var b = rs[0].bounds;
			foreach (var r in rs) b.Encapsulate(r.bounds);
			m_LocalReferencePoint = transform.InverseTransformPoint(b.center);
			var s = transform.lossyScale;
			float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			m_Size = Mathf.Max(b.size.x, Mathf.Max(b.size.y, b.size.z)) / (scale == 0f ? 1f : scale);
		}
	}
}
