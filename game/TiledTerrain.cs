using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The voxel terrain painter. A voxel map is an int[x, height, z]: 0 is air, a value above 0 is a
/// solid block of that tile set. A voxel is VOXEL_WORLD_SCALE wide and deep and VOXEL_HEIGHT_SCALE
/// tall; map x runs along world +x and map z along world -z, as TerrainManager lays its chunk grid.
/// Each painted chunk is one GameObject with a blocky mesh (the faces of solid voxels that touch
/// air), its TerrainEdgeVerts, a TerrainCollider marker and, when MakeCollider is set, a
/// MeshCollider.
/// </summary>
public class TiledTerrain : MonoBehaviour
{
	private const float VOXEL_WORLD_SCALE = 10f;
	private const float VOXEL_HEIGHT_SCALE = 2.5f;
	private const float EDGE_EPSILON = 0.01f;

	public bool MakeCollider = true;

	/// <summary>
	/// Voxels along x and z in one chunk.
	/// </summary>
	public int chunkSize = 8;

	/// <summary>
	/// The whole map that TerrainChunkUpdater cuts its chunks from.
	/// </summary>
	public int[,,] Map3d;

	/// <summary>
	/// Picks the blend between the two ground textures at each vertex; no blend without it.
	/// </summary>
	public PerlinNoise textureBlendNoise;

	public Material terrainMaterial;

	/// <summary>
	/// Chunks along x and along z that cover Map3d, the last ones partial when the map is not a
	/// multiple of chunkSize.
	/// </summary>
	public int[] getChunkCount()
	{
		int size = ChunkSizeOrWholeMap();
		return new int[] {
			(Map3d.GetLength(0) + size - 1) / size,
			(Map3d.GetLength(2) + size - 1) / size
		};
	}

	/// <summary>
	/// Paints chunk number index of Map3d (index = x + z * chunks along x) in world space: the map is
	/// centred on the world origin, and the chunk's GameObject stays at the origin.
	/// </summary>
	public GameObject TerrainChunkUpdater(int index)
	{
		int size = ChunkSizeOrWholeMap();
		int[] count = getChunkCount();
		int chunkX = index % count[0];
		int chunkZ = index / count[0];
		int xLength = Map3d.GetLength(0);
		int zLength = Map3d.GetLength(2);

		int x0 = chunkX * size;
		int z0 = chunkZ * size;
		int x1 = Mathf.Min(x0 + size, xLength);
		int z1 = Mathf.Min(z0 + size, zLength);

		// voxel x spans [(x - xLength/2) * scale, +scale]; voxel z spans [-(z - zLength/2 + 1) * scale, -(z - zLength/2) * scale]
		float originX = -(xLength / 2) * VOXEL_WORLD_SCALE;
		float originZ = (zLength / 2) * VOXEL_WORLD_SCALE;

		GameObject go = BuildChunk(Map3d, x0, x1, z0, z1, originX, originZ);
		go.name = "TerrainChunk " + index;
		return go;
	}

	/// <summary>
	/// Paints a whole map in local space, x from 0 along +x and z from 0 along -z. A map one voxel
	/// wider than chunkSize carries, at index 0 of x and z, a border of the neighbouring voxels (as
	/// TerrainManager.FillIntData fills it): that border only hides the faces against it.
	/// </summary>
	public GameObject PaintMap3d(int[,,] map)
	{
		int border = (map.GetLength(0) == chunkSize + 1 && map.GetLength(2) == chunkSize + 1) ? 1 : 0;
		GameObject go = BuildChunk(map, border, map.GetLength(0), border, map.GetLength(2),
		                           -border * VOXEL_WORLD_SCALE, border * VOXEL_WORLD_SCALE);
		go.name = "TerrainChunk";
		return go;
	}

	/// <summary>
	/// Unflattens voxel data stored x fastest, then height, then z: data[x + xLen * (y + yLen * z)].
	/// Null, and valid false, when the data does not hold xLen * yLen * zLen values.
	/// </summary>
	public static int[,,] Convert1Dto3D(int xLen, int yLen, int zLen, ref int[] data, out bool valid)
	{
		valid = data != null && xLen > 0 && yLen > 0 && zLen > 0 && data.Length == xLen * yLen * zLen;
		if (!valid)
		{
			return null;
		}

		int[,,] result = new int[xLen, yLen, zLen];
		int i = 0;
		for (int z = 0; z < zLen; z++)
		{
			for (int y = 0; y < yLen; y++)
			{
				for (int x = 0; x < xLen; x++)
				{
					result[x, y, z] = data[i++];
				}
			}
		}
		return result;
	}

	private int ChunkSizeOrWholeMap()
	{
		return chunkSize > 0 ? chunkSize : Mathf.Max(Map3d.GetLength(0), Map3d.GetLength(2));
	}

	private GameObject BuildChunk(int[,,] map, int x0, int x1, int z0, int z1, float originX, float originZ)
	{
		var vertices = new List<Vector3>();
		var normals = new List<Vector3>();
		var colours = new List<Color32>();
		var uvs = new List<Vector2>();
		var triangles = new List<int>();
		var shared = new Dictionary<Vertex, int>();

		int height = map.GetLength(1);
		for (int x = x0; x < x1; x++)
		{
			for (int z = z0; z < z1; z++)
			{
				for (int y = 0; y < height; y++)
				{
					int tile = map[x, y, z];
					if (tile <= 0)
					{
						continue;
					}

					float left = originX + x * VOXEL_WORLD_SCALE;
					float right = left + VOXEL_WORLD_SCALE;
					float north = originZ - z * VOXEL_WORLD_SCALE;
					float south = north - VOXEL_WORLD_SCALE;
					float bottom = y * VOXEL_HEIGHT_SCALE;
					float top = bottom + VOXEL_HEIGHT_SCALE;

					var quad = new Quad { vertices = vertices, normals = normals, colours = colours, uvs = uvs, triangles = triangles, shared = shared, tile = tile, painter = this };
					if (!Solid(map, x, y + 1, z))
					{
						quad.Add(new Vector3(left, top, south), new Vector3(left, top, north), new Vector3(right, top, north), new Vector3(right, top, south), Vector3.up);
					}
					// the floor of the map is never seen
					if (y > 0 && !Solid(map, x, y - 1, z))
					{
						quad.Add(new Vector3(left, bottom, south), new Vector3(right, bottom, south), new Vector3(right, bottom, north), new Vector3(left, bottom, north), Vector3.down);
					}
					if (!Solid(map, x - 1, y, z))
					{
						quad.Add(new Vector3(left, bottom, south), new Vector3(left, bottom, north), new Vector3(left, top, north), new Vector3(left, top, south), Vector3.left);
					}
					if (!Solid(map, x + 1, y, z))
					{
						quad.Add(new Vector3(right, bottom, north), new Vector3(right, bottom, south), new Vector3(right, top, south), new Vector3(right, top, north), Vector3.right);
					}
					// map z - 1 lies to the north (world +z)
					if (!Solid(map, x, y, z - 1))
					{
						quad.Add(new Vector3(left, bottom, north), new Vector3(right, bottom, north), new Vector3(right, top, north), new Vector3(left, top, north), Vector3.forward);
					}
					if (!Solid(map, x, y, z + 1))
					{
						quad.Add(new Vector3(right, bottom, south), new Vector3(left, bottom, south), new Vector3(left, top, south), new Vector3(right, top, south), Vector3.back);
					}
				}
			}
		}

		Mesh mesh = new Mesh();
		mesh.name = "TerrainChunkMesh";
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.colors32 = colours.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateBounds();

		GameObject go = new GameObject("TerrainChunk");
		go.layer = Constants.LAYERID_TERRAIN;
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		MeshRenderer meshRenderer = go.AddComponent<MeshRenderer>();
		meshRenderer.sharedMaterial = terrainMaterial;
		// the marker TerrainChunk.CalculateCollider looks for, and removes once the collider is built
		go.AddComponent<TerrainCollider>();
		if (MakeCollider)
		{
			go.AddComponent<MeshCollider>().sharedMesh = mesh;
		}

		TerrainEdgeVerts edges = go.AddComponent<TerrainEdgeVerts>();
		FillEdges(edges, vertices, normals,
		          originX + x0 * VOXEL_WORLD_SCALE, originX + x1 * VOXEL_WORLD_SCALE,
		          originZ - z1 * VOXEL_WORLD_SCALE, originZ - z0 * VOXEL_WORLD_SCALE);
		return go;
	}

	private static bool Solid(int[,,] map, int x, int y, int z)
	{
		if (x < 0 || y < 0 || z < 0 || x >= map.GetLength(0) || y >= map.GetLength(1) || z >= map.GetLength(2))
		{
			return false;
		}
		return map[x, y, z] > 0;
	}

	/// <summary>
	/// Vertex colour: r the ground texture blend from textureBlendNoise, g 255 on cliff sides, b the
	/// tile set, a 255 (the sludge alpha that VertexColourUtil paints later).
	/// </summary>
	private Color32 VertexColour(Vector3 vertex, Vector3 normal, int tile)
	{
		float blend = 0f;
		if (textureBlendNoise != null)
		{
			blend = Mathf.Clamp01(0.5f + textureBlendNoise.FractalNoise2D(vertex.x / VOXEL_WORLD_SCALE, vertex.z / VOXEL_WORLD_SCALE, 2, 0.1f, 0.5f));
		}
		byte side = (byte)(normal.y == 0f ? 255 : 0);
		byte tileSet = (byte)Mathf.Clamp((tile - 1) * 64, 0, 255);
		return new Color32((byte)(blend * 255f), side, tileSet, 255);
	}

	private static void FillEdges(TerrainEdgeVerts edges, List<Vector3> vertices, List<Vector3> normals,
	                              float minX, float maxX, float minZ, float maxZ)
	{
		for (int i = 0; i < vertices.Count; i++)
		{
			Vector3 v = vertices[i];
			bool left = Mathf.Abs(v.x - minX) < EDGE_EPSILON;
			bool right = Mathf.Abs(v.x - maxX) < EDGE_EPSILON;
			bool bottom = Mathf.Abs(v.z - minZ) < EDGE_EPSILON;
			bool top = Mathf.Abs(v.z - maxZ) < EDGE_EPSILON;

			// one entry a vertex, listed on each edge it lies on, so a normal averaged along one edge
			// is the one the corner starts from
			var data = new TerrainEdgeVerts.VertData(v, normals[i], i);
			if (left) edges.Left.Add(data);
			if (right) edges.Right.Add(data);
			if (bottom) edges.Bottom.Add(data);
			if (top) edges.Top.Add(data);

			if (top && left) edges.TopLeftCorner.Add(data);
			if (top && right) edges.TopRightCorner.Add(data);
			if (bottom && left) edges.BottomLeftCorner.Add(data);
			if (bottom && right) edges.BottomRightCorner.Add(data);
		}
	}

	/// <summary>
	/// What makes two corners one vertex: a place, the way the face looks and the tile set (the colour
	/// and the uv follow from them).
	/// </summary>
	private struct Vertex
	{
		public Vector3 position;
		public Vector3 normal;
		public int tile;
	}

	/// <summary>
	/// Appends one face of a voxel: four corners wound so the face looks along normal. Faces that
	/// look the same way share their common corners, so a flat stretch has one vertex at each place
	/// (and a seam with the next chunk one a side, for TerrainManager to average).
	/// </summary>
	private struct Quad
	{
		public List<Vector3> vertices;
		public List<Vector3> normals;
		public List<Color32> colours;
		public List<Vector2> uvs;
		public List<int> triangles;
		public Dictionary<Vertex, int> shared;
		public int tile;
		public TiledTerrain painter;

		public void Add(Vector3 a, Vector3 b, Vector3 c, Vector3 d, Vector3 normal)
		{
			// the engine's front faces are clockwise seen from the front: cross(b - a, c - a) points out
			if (Vector3.Dot(Vector3.Cross(b - a, c - a), normal) < 0f)
			{
				Vector3 swap = b;
				b = d;
				d = swap;
			}
			var index = new int[4];
			Vector3[] corners = { a, b, c, d };
			for (int i = 0; i < 4; i++)
			{
				Vector3 corner = corners[i];
				var key = new Vertex { position = corner, normal = normal, tile = tile };
				if (shared.TryGetValue(key, out index[i]))
				{
					continue;
				}
				index[i] = shared[key] = vertices.Count;
				vertices.Add(corner);
				normals.Add(normal);
				colours.Add(painter.VertexColour(corner, normal, tile));
				// top faces tile once a voxel; sides use the height for v
				uvs.Add(normal.y != 0f
				        ? new Vector2(corner.x / VOXEL_WORLD_SCALE, corner.z / VOXEL_WORLD_SCALE)
				        : new Vector2((corner.x + corner.z) / VOXEL_WORLD_SCALE, corner.y / VOXEL_HEIGHT_SCALE));
			}
			triangles.Add(index[0]);
			triangles.Add(index[1]);
			triangles.Add(index[2]);
			triangles.Add(index[0]);
			triangles.Add(index[2]);
			triangles.Add(index[3]);
		}
	}
}
