// Stand-in for UnityEngine.Mesh and CombineInstance: mesh data that holds what is set on it, with
// the engine's bounds, face-normal and combine formulas; nothing is uploaded or drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector3[] m_Normals = new Vector3[0];
		Vector2[] m_UV = new Vector2[0];
		Color[] m_Colors = new Color[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		Bounds m_Bounds;

		public Mesh() { }

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); } }
		public Vector3[] normals { get { return Copy(m_Normals); } set { m_Normals = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_UV); } set { m_UV = Copy(value); } }
		public Color[] colors { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }
		public Color32[] colors32 { get { return m_Colors.Select(c => (Color32)c).ToArray(); } set { m_Colors = value == null ? new Color[0] : value.Select(c => (Color)c).ToArray(); } }
		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

		public int[] triangles
		{
			get { return m_SubMeshes.SelectMany(s => s).ToArray(); }
			set { m_SubMeshes = new List<int[]> { Copy(value) }; RecalculateBounds(); }
		}

		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout)
		{
			m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_UV = new Vector2[0]; m_Colors = new Color[0];
			m_SubMeshes = new List<int[]> { new int[0] };
			m_Bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
			Vector3 lo = m_Vertices[0], hi = m_Vertices[0];
			foreach (var v in m_Vertices) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
			var b = new Bounds(); b.SetMinMax(lo, hi);
			m_Bounds = b;
		}

		// Each vertex gets the normalised sum of the (area-weighted) normals of the faces using it.
		public void RecalculateNormals()
		{
			var n = new Vector3[m_Vertices.Length];
			foreach (var tris in m_SubMeshes)
				for (int i = 0; i + 2 < tris.Length; i += 3)
				{
					int a = tris[i], b = tris[i + 1], c = tris[i + 2];
					if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
					var f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
					n[a] += f; n[b] += f; n[c] += f;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}

		/// <summary>
		/// An empty body in this stub, so vertex and index order stay as set; Unity reorders them
		/// for faster rendering.
		/// </summary>
		public void Optimize() { }

		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true, false); }
		/// <summary>
		/// The hasLightmapData argument is ignored in this stub; Unity uses it to apply each
		/// instance's lightmapScaleOffset to the lightmap UVs, which this stub's mesh and
		/// CombineInstance do not hold.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices, bool hasLightmapData)
		{
			var verts = new List<Vector3>(); var norms = new List<Vector3>(); var uv = new List<Vector2>(); var cols = new List<Color>();
			var subs = new List<int[]>();
			var parts = combine.Where(c => c.mesh != null).ToArray();
			bool hasN = parts.Any(c => c.mesh.m_Normals.Length > 0), hasUV = parts.Any(c => c.mesh.m_UV.Length > 0), hasC = parts.Any(c => c.mesh.m_Colors.Length > 0);
			foreach (var ci in parts)
			{
				var m = ci.mesh;
				var mat = useMatrices ? ci.transform : Matrix4x4.identity;
				var nmat = mat.inverse.transpose;
				int baseIndex = verts.Count, count = m.m_Vertices.Length;
				for (int i = 0; i < count; i++)
				{
					verts.Add(mat.MultiplyPoint3x4(m.m_Vertices[i]));
					if (hasN) norms.Add(i < m.m_Normals.Length ? nmat.MultiplyVector(m.m_Normals[i]).normalized : Vector3.zero);
					if (hasUV) uv.Add(i < m.m_UV.Length ? m.m_UV[i] : Vector2.zero);
					if (hasC) cols.Add(i < m.m_Colors.Length ? m.m_Colors[i] : Color.white);
				}
				int sub = Mathf.Clamp(ci.subMeshIndex, 0, m.m_SubMeshes.Count - 1);
				subs.Add(m.m_SubMeshes[sub].Select(x => x + baseIndex).ToArray());
			}
			m_Vertices = verts.ToArray(); m_Normals = norms.ToArray(); m_UV = uv.ToArray(); m_Colors = cols.ToArray();
			m_SubMeshes = mergeSubMeshes || subs.Count == 0 ? new List<int[]> { subs.SelectMany(s => s).ToArray() } : subs;
			RecalculateBounds();
		}

		internal Mesh Duplicate()
		{
			return new Mesh
			{
				name = name + " Instance", m_Vertices = Copy(m_Vertices), m_Normals = Copy(m_Normals), m_UV = Copy(m_UV), m_Colors = Copy(m_Colors),
				m_SubMeshes = m_SubMeshes.Select(s => Copy(s)).ToList(), m_Bounds = m_Bounds
			};
		}
	}

	internal static class RenderMath
	{
		// The world-space box around a local box carried by a matrix: the engine's renderer/collider bounds.
		internal static Bounds TransformBounds(Bounds local, Matrix4x4 m)
		{
			Vector3 c = m.MultiplyPoint3x4(local.center), e = local.extents;
			Vector3 ext = new Vector3(
				Mathf.Abs(m.m00) * e.x + Mathf.Abs(m.m01) * e.y + Mathf.Abs(m.m02) * e.z,
				Mathf.Abs(m.m10) * e.x + Mathf.Abs(m.m11) * e.y + Mathf.Abs(m.m12) * e.z,
				Mathf.Abs(m.m20) * e.x + Mathf.Abs(m.m21) * e.y + Mathf.Abs(m.m22) * e.z);
			return new Bounds(c, ext * 2f);
		}
	}
}
