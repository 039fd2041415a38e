// Stand-in for the MeshE draft builders used with ProceduralToolkit (not part of its public
// releases): a closed band of quads between two rings of points, and a flat cap over a ring.
// Rings are expected clockwise seen from above (as PTUtils.PointOnCircle3 gives them with a
// falling angle); faces then point outwards and upwards.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ProceduralToolkit
{
	public static class MeshE
	{
		/// <summary>
		/// A band wrapped all the way round from the ring lower to the ring upper (point i of one
		/// faces point i of the other; the last points join the first). The seam column is doubled
		/// so the texture wraps: U runs along the band from 0 to 2*PI*radius / textureScale, V is
		/// vLower / textureScale on the lower ring and vUpper / textureScale on the upper one.
		/// </summary>
		public static MeshDraft BandWrapUvDraft(List<Vector3> lower, List<Vector3> upper, float vLower, float vUpper, float radius, float textureScale)
		{
			if (lower.Count != upper.Count || lower.Count < 2)
				throw new ArgumentException("A band needs two rings of the same length, of at least two points: " + lower.Count + " and " + upper.Count);
			int n = lower.Count;
			float uLength = 2f * Mathf.PI * radius / textureScale;
			var draft = new MeshDraft();
			for (int i = 0; i <= n; i++)
			{
				int k = i % n;
				Vector3 around = lower[(k + 1) % n] - lower[(k + n - 1) % n];
				Vector3 along = upper[k] - lower[k];
				Vector3 normal = Vector3.Cross(around, along).normalized;
				float u = uLength * i / n;

				draft.vertices.Add(lower[k]);
				draft.normals.Add(normal);
				draft.uv.Add(new Vector2(u, vLower / textureScale));
				draft.vertices.Add(upper[k]);
				draft.normals.Add(normal);
				draft.uv.Add(new Vector2(u, vUpper / textureScale));
			}
			for (int i = 0; i < n; i++)
			{
				int l0 = 2 * i, u0 = l0 + 1, l1 = l0 + 2, u1 = l0 + 3;
				draft.triangles.AddRange(new[] { l0, l1, u1, l0, u1, u0 });
			}
			return draft;
		}

		/// <summary>
		/// A flat cap over a ring: a fan of triangles from the ring's centre, with UVs laid flat
		/// over it (0..1 across the ring in X and Z).
		/// </summary>
		public static MeshDraft HexCapDraft(List<Vector3> ring)
		{
			if (ring.Count < 3) throw new ArgumentException("A cap needs a ring of at least three points: " + ring.Count);
			int n = ring.Count;
			Vector3 centre = Vector3.zero;
			foreach (var p in ring) centre += p;
			centre /= n;
			float reach = 0f;
			foreach (var p in ring) reach = Mathf.Max(reach, new Vector2(p.x - centre.x, p.z - centre.z).magnitude);
			if (reach <= 0f) reach = 1f;
			Vector3 normal = Vector3.Cross(ring[0] - centre, ring[1] - centre).normalized;

			var draft = new MeshDraft();
			draft.vertices.Add(centre);
			draft.vertices.AddRange(ring);
			foreach (var p in draft.vertices)
			{
				draft.normals.Add(normal);
				draft.uv.Add(new Vector2(0.5f + (p.x - centre.x) / (2f * reach), 0.5f + (p.z - centre.z) / (2f * reach)));
			}
			for (int i = 0; i < n; i++) draft.triangles.AddRange(new[] { 0, 1 + i, 1 + (i + 1) % n });
			return draft;
		}
	}
}
