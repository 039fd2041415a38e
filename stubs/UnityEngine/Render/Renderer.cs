// Stand-in for UnityEngine.Renderer, MeshRenderer, MeshFilter, LineRenderer, Projector, LOD and
// LODGroup (and the UnityEngine.Rendering settings a renderer takes): components that hold what is
// set on them and draw nothing. Renderer.material and MeshFilter.mesh hand out a per-component copy
// as the engine does; Renderer.bounds is the mesh's (or the line's) bounds carried to world space.
// A LODGroup takes its levels and keeps nothing, as nothing reads them back.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0 }
	public enum LightProbeUsage { Off = 0 }
	public enum ReflectionProbeUsage { Off = 0 }
}

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		public bool enabled { get; set; } = true;
		[NonSerialized] List<Material> m_Instances;
		ShadowCastingMode m_ShadowCastingMode;
		bool m_ReceiveShadows;
		LightProbeUsage m_LightProbeUsage;
		ReflectionProbeUsage m_ReflectionProbeUsage;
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
		float m_FieldOfView, m_OrthographicSize;
		bool m_Orthographic;

		public Material material { get { return m_Material; } set { m_Material = value; } }
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
	}

	public struct LOD
	{
		public LOD(float screenRelativeTransitionHeight, Renderer[] renderers) { }
	}

	public class LODGroup : Component
	{
		public void SetLODs(LOD[] lods) { }
		public void RecalculateBounds() { }
	}

	public enum LightType { Directional, Point }

	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; }
		public float intensity { get; set; }
	}
}
