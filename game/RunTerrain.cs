using UnityEngine;

/// <summary>
/// Preview of a set of noises: on Start it fills a size x height x size voxel map from the enabled
/// TerrainNoise components whose terrain is this one (the Height style sets the ground, the
/// Mountain style raises it) and paints it with the painter, under this object.
/// </summary>
public class RunTerrain : MonoBehaviour
{
	public TiledTerrain painter;
	public int size = 16;
	public int height = 16;
	public int seed;

	void Start()
	{
		var perlin = new PerlinNoise(seed);
		var noises = FindObjectsOfType<TerrainNoise>();
		var map = new int[size, height, size];

		for (int x = 0; x < size; x++)
		{
			for (int z = 0; z < size; z++)
			{
				float noiseX = seed + x - size / 2;
				float noiseZ = seed + z - size / 2;
				float ground = 0;
				foreach (TerrainNoise noise in noises)
				{
					if (noise.terrain == this && noise.enabled && noise.style == TerrainNoise.Style.Height)
					{
						ground += noise.GetNoise(noiseX, noiseZ, perlin) * 10 + height * noise.offset;
					}
				}
				for (int y = 0; y < height; y++)
				{
					float rock = ground;
					foreach (TerrainNoise noise in noises)
					{
						if (noise.terrain == this && noise.enabled && noise.style == TerrainNoise.Style.Mountain)
						{
							rock = Mathf.Max(rock, noise.GetNoise(noiseX, seed + y - height / 2, noiseZ, perlin) * 10 + height * noise.offset);
						}
					}
					map[x, y, z] = y < rock ? 1 : 0;
				}
			}
		}

		painter.Map3d = map;
		int[] chunkCount = painter.getChunkCount();
		for (int i = 0; i < chunkCount[0] * chunkCount[1]; i++)
		{
			painter.TerrainChunkUpdater(i).transform.parent = transform;
		}
	}
}
