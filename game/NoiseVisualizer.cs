using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug view of the terrain noise: one flat tile a voxel column, at the height of the column's
/// highest solid voxel and shaded by that height; columns holding locked (dirty) voxels show red.
/// The columns are laid out as TiledTerrain lays out a map centred on the world origin.
/// </summary>
public class NoiseVisualizer : MonoBehaviour
{
	private const float VOXEL_WORLD_SCALE = 10f;
	private const float VOXEL_HEIGHT_SCALE = 2.5f;

	private GameObject visualization;

	public void SetToArray(int[,,] data)
	{
		SetToArray(data, null);
	}

	public void SetToArray(int[,,] data, int[,,] dirtyData)
	{
		int xLength = data.GetLength(0);
		int height = data.GetLength(1);
		int zLength = data.GetLength(2);
		float originX = -(xLength / 2) * VOXEL_WORLD_SCALE;
		float originZ = (zLength / 2) * VOXEL_WORLD_SCALE;

		var vertices = new List<Vector3>();
		var colours = new List<Color>();
		var triangles = new List<int>();
		for (int x = 0; x < xLength; x++)
		{
			for (int z = 0; z < zLength; z++)
			{
				int top = -1;
				bool dirty = false;
				for (int y = 0; y < height; y++)
				{
					if (data[x, y, z] > 0)
					{
						top = y;
					}
					if (dirtyData != null && dirtyData[x, y, z] > 0)
					{
						dirty = true;
					}
				}

				float y0 = (top + 1) * VOXEL_HEIGHT_SCALE;
				float left = originX + x * VOXEL_WORLD_SCALE;
				float north = originZ - z * VOXEL_WORLD_SCALE;
				float shade = height > 0 ? (top + 1) / (float)height : 0f;
				Color colour = dirty ? Color.red : new Color(shade, shade, shade, 1f);

				int start = vertices.Count;
				vertices.Add(new Vector3(left, y0, north - VOXEL_WORLD_SCALE));
				vertices.Add(new Vector3(left, y0, north));
				vertices.Add(new Vector3(left + VOXEL_WORLD_SCALE, y0, north));
				vertices.Add(new Vector3(left + VOXEL_WORLD_SCALE, y0, north - VOXEL_WORLD_SCALE));
				for (int i = 0; i < 4; i++)
				{
					colours.Add(colour);
				}
				triangles.AddRange(new[] { start, start + 1, start + 2, start, start + 2, start + 3 });
			}
		}

		Mesh mesh = new Mesh();
		mesh.name = "NoiseVisualization";
		mesh.vertices = vertices.ToArray();
		mesh.colors = colours.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();

		if (visualization)
		{
			Destroy(visualization);
		}
		visualization = new GameObject("NoiseVisualization");
		visualization.transform.parent = transform;
		visualization.AddComponent<MeshFilter>().sharedMesh = mesh;
		visualization.AddComponent<MeshRenderer>();
	}
}
