// Stand-in for MegaScatter's MegaScatterMesh (MegaFiers' scatter tool, as customised for the game):
// ReScatter drops each layer's instances at random points of a square of area (x by z) about this
// object, straight down onto the nearest surface below (the triangles of a MeshCollider's mesh, the
// box of another collider) when raycast is set, leaves out points over an ignored object and, by
// the layer's sludge tolerance, sludge-only points off the sludge (the ground outside the
// entanglement field) and the points of layers not allowed in it on the sludge, and builds one
// combined mesh object per layer (a child of this object) whose instance positions, object and
// sludge tolerance it lists in scatterMeshObj. The points come from seed and the
// object's position, so a scatter at the same place comes out the same. It is compiled into the
// game assembly (game/Game.csproj), not into Stubs, because scatterMeshObj holds the game's
// ScatterObjectData.
using System.Collections.Generic;
using UnityEngine;

public class MegaScatterMesh : MonoBehaviour
{
	public List<MegaScatterLayer> layers = new List<MegaScatterLayer>();
	public Vector2 area = new Vector2(10f, 10f);
	public int seed;

	public List<MegaScatterCollisionObj> surfaces = new List<MegaScatterCollisionObj>();
	public List<MegaScatterCollisionObj> ignoreobjs = new List<MegaScatterCollisionObj>();
	public bool raycast;

	public List<ScatterObjectData> scatterMeshObj = new List<ScatterObjectData>();

	public void ReScatter()
	{
		// The meshes of an earlier scatter that are still this object's go.
		foreach (var old in scatterMeshObj)
			if (old.scatterMeshObj != null && old.scatterMeshObj.transform.parent == transform) Destroy(old.scatterMeshObj);
		scatterMeshObj.Clear();

		Vector3 origin = transform.position;
		var random = new System.Random(seed ^ origin.x.GetHashCode() * 397 ^ origin.z.GetHashCode());
		var ground = new Ground(surfaces);

		foreach (var layer in layers)
		{
			if (layer == null || layer.obj == null || layer.count <= 0) continue;
			MeshFilter filter = layer.obj.GetComponentInChildren<MeshFilter>();
			MeshRenderer renderer = layer.obj.GetComponentInChildren<MeshRenderer>();
			Mesh mesh = filter == null ? null : filter.sharedMesh;

			var positions = new List<Vector3>();
			var parts = new List<CombineInstance>();
			for (int i = 0; i < layer.count; i++)
			{
				float x = origin.x + ((float)random.NextDouble() - 0.5f) * area.x;
				float z = origin.z + ((float)random.NextDouble() - 0.5f) * area.y;
				float yaw = (float)random.NextDouble() * 360f;

				Vector3 point = new Vector3(x, origin.y, z);
				if (raycast && !ground.Drop(x, z, out point)) continue;
				if (OverIgnoredObject(point) || !SuitsSludge(layer.tolerance, point)) continue;

				positions.Add(point);
				if (mesh != null)
					parts.Add(new CombineInstance { mesh = mesh, transform = Matrix4x4.TRS(point - origin, Quaternion.Euler(0f, yaw, 0f) * layer.obj.transform.localRotation, layer.obj.transform.localScale) });
			}
			if (positions.Count == 0) continue;

			var combined = new Mesh { name = layer.obj.name + " scatter" };
			combined.CombineMeshes(parts.ToArray(), true, true, false);
			var go = new GameObject(layer.obj.name);
			go.layer = layer.obj.layer;
			go.transform.position = origin;
			go.transform.SetParent(transform, true);
			go.AddComponent<MeshFilter>().sharedMesh = combined;
			go.AddComponent<MeshRenderer>().sharedMaterial = renderer == null ? null : renderer.sharedMaterial;

			scatterMeshObj.Add(new ScatterObjectData { scatterMeshObj = go, objectPositions = positions, tolerance = layer.tolerance });
		}
	}

	static bool SuitsSludge(MegaScatterLayer.sludgeTolerance tolerance, Vector3 point)
	{
		if (tolerance == MegaScatterLayer.sludgeTolerance.AllowedAnywhere) return true;
		bool inSludge = !EntanglementField.Instance().IsEntangled(point);
		return inSludge == (tolerance == MegaScatterLayer.sludgeTolerance.OnlyAllowedInSludge);
	}

	bool OverIgnoredObject(Vector3 point)
	{
		foreach (var ignore in ignoreobjs)
		{
			if (ignore == null || ignore.collider == null) continue;
			Bounds b = ignore.collider.bounds;
			if (point.x >= b.min.x && point.x <= b.max.x && point.z >= b.min.z && point.z <= b.max.z) return true;
		}
		return false;
	}

	// The surfaces as seen from above: a point's ground is the highest surface under it.
	class Ground
	{
		readonly List<Collider> others = new List<Collider>();
		readonly List<Vector3[]> triangles = new List<Vector3[]>();
		readonly float top = float.NegativeInfinity, bottom = float.PositiveInfinity;

		public Ground(List<MegaScatterCollisionObj> surfaces)
		{
			foreach (var s in surfaces)
			{
				Collider c = s == null ? null : s.collider;
				if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
				top = Mathf.Max(top, c.bounds.max.y);
				bottom = Mathf.Min(bottom, c.bounds.min.y);
				var meshCollider = c as MeshCollider;
				if (meshCollider == null || meshCollider.sharedMesh == null) { others.Add(c); continue; }
				Matrix4x4 toWorld = c.transform.localToWorldMatrix;
				Vector3[] v = meshCollider.sharedMesh.vertices;
				for (int i = 0; i < v.Length; i++) v[i] = toWorld.MultiplyPoint3x4(v[i]);
				int[] t = meshCollider.sharedMesh.triangles;
				for (int i = 0; i + 2 < t.Length; i += 3) triangles.Add(new[] { v[t[i]], v[t[i + 1]], v[t[i + 2]] });
			}
		}

		public bool Drop(float x, float z, out Vector3 point)
		{
			point = Vector3.zero;
			if (float.IsNegativeInfinity(top)) return false;
			float best = float.NegativeInfinity;
			foreach (var tri in triangles)
			{
				float y;
				if (HeightOnTriangle(tri, x, z, out y) && y > best) best = y;
			}
			foreach (var c in others)
			{
				Bounds box = c.bounds;
				if (x >= box.min.x && x <= box.max.x && z >= box.min.z && z <= box.max.z && box.max.y > best) best = box.max.y;
			}
			if (float.IsNegativeInfinity(best)) return false;
			point = new Vector3(x, best, z);
			return true;
		}

		// Where the vertical line through (x, z) meets the triangle, from its barycentric
		// coordinates in the XZ plane; a triangle seen edge-on from above is never met.
		static bool HeightOnTriangle(Vector3[] t, float x, float z, out float y)
		{
			y = 0f;
			float d = (t[1].z - t[2].z) * (t[0].x - t[2].x) + (t[2].x - t[1].x) * (t[0].z - t[2].z);
			if (Mathf.Abs(d) < 1e-12f) return false;
			float a = ((t[1].z - t[2].z) * (x - t[2].x) + (t[2].x - t[1].x) * (z - t[2].z)) / d;
			float b = ((t[2].z - t[0].z) * (x - t[2].x) + (t[0].x - t[2].x) * (z - t[2].z)) / d;
			float c = 1f - a - b;
			const float edge = -1e-5f;
			if (a < edge || b < edge || c < edge) return false;
			y = a * t[0].y + b * t[1].y + c * t[2].y;
			return true;
		}
	}
}
