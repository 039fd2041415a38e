// Stand-in for ProceduralToolkit's MeshDraft (the old API): a mesh under construction, as lists
// of vertices, triangles, normals and UVs that drafts can be appended to, then turned into a Mesh.
using System.Collections.Generic;
using UnityEngine;

namespace ProceduralToolkit
{
	public class MeshDraft
	{
		public string name = "";
		internal readonly List<Vector3> vertices = new List<Vector3>();
		internal readonly List<int> triangles = new List<int>();
		internal readonly List<Vector3> normals = new List<Vector3>();
		internal readonly List<Vector2> uv = new List<Vector2>();

		/// <summary>Appends another draft: its vertices follow these, its triangles are renumbered to match.</summary>
		public void Add(MeshDraft draft)
		{
			int offset = vertices.Count;
			vertices.AddRange(draft.vertices);
			normals.AddRange(draft.normals);
			uv.AddRange(draft.uv);
			foreach (var t in draft.triangles) triangles.Add(t + offset);
		}

		public Mesh ToMesh()
		{
			var mesh = new Mesh { name = name };
			mesh.vertices = vertices.ToArray();
			mesh.triangles = triangles.ToArray();
			if (normals.Count == vertices.Count) mesh.normals = normals.ToArray();
			else mesh.RecalculateNormals();
			if (uv.Count == vertices.Count) mesh.uv = uv.ToArray();
			return mesh;
		}
	}
}
