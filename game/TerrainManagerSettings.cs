using System.Collections.Generic;
using UnityEngine;

// The TerrainManager's inspector settings, handed to its properties on Awake, the chunks kept in
// step with the camera and with the entanglement field, and the hero tile placement along a radius.
public partial class TerrainManager : IEntanglementChangeListener
{
	[Header("World")]
	[Tooltip("Chunks along each side of the world")]
	public int worldSize = 3;
	[Tooltip("Chunks along each side of the view; a world at least this big keeps all its chunks")]
	public int terrainSize = 3;
	[Tooltip("Voxels along each side of a chunk")]
	public int chunkSize = 8;
	[Tooltip("Voxels up")]
	public int chunkHeight = 16;
	[Tooltip("World units along each side of a voxel")]
	public int voxelSize = 10;

	public HeroTileCollectionDefinitionData heroTileCollectionData;
	[Tooltip("Given to the ScatterManager")]
	public ScatterData scatterData;

	void Awake()
	{
		mInstance = this;
		WorldSize = worldSize;
		TerrainSize = terrainSize;
		ChunkSize = chunkSize;
		ChunkHeight = chunkHeight;
		VoxelSize = voxelSize;
		HeroTileCollectionData = heroTileCollectionData;

		TiledTerrainPainter = GetComponentInChildren<TiledTerrain>();
		noiseVisualizer = GetComponentInChildren<NoiseVisualizer>();
		GroundNoise = NoiseList.Find(noise => noise != null && noise.style == TerrainNoise.Style.Height);

		if (!parent)
		{
			parent = gameObject;
		}
		// the engine's serialiser gives every serialised list a value; these may come without one
		if (chunksNeedingHeroTileObjects == null) chunksNeedingHeroTileObjects = new List<TerrainChunk>();
		if (chunksNeedingColliders == null) chunksNeedingColliders = new List<TerrainChunk>();
		if (chunksNeedingScatter == null) chunksNeedingScatter = new List<TerrainChunk>();
		if (heroTileObjectsToBeAdded == null) heroTileObjectsToBeAdded = new List<GameObject>();

		ScatterManager scatterManager = GetComponentInChildren<ScatterManager>();
		if (!scatterManager)
		{
			scatterManager = ScatterManager.Instance();
		}
		if (scatterManager && scatterData)
		{
			scatterManager.ScatterDefinitionData = scatterData;
		}
		EntanglementField.Instance().AddListener(this);
	}

	/// <summary>
	/// A circle of the field changed: the chunks it reaches, with the brush's width of soggy ground
	/// about it, repaint their sludge and check their scatter.
	/// </summary>
	public void OnChange(IEntanglementGenerator generator)
	{
		if (terrainChunks == null)
		{
			return;
		}
		float reach = generator.Radius + EntanglementFieldTesterBehaviour.sBrushWidth;
		Vector3 centre = generator.Position;
		List<GameObject> chunks = GetTerrainChunks(new Rect(centre.x - reach, centre.z - reach, 2f * reach, 2f * reach));
		foreach (GameObject chunk in chunks)
		{
			VertexColourUtil.RefreshSludgeColour(EntanglementField.Instance(), chunk);
		}
		EntanglementChanged(chunks);
	}

	/// <summary>
	/// Once the world is made, the chunks follow the camera: those it sees are built and shown, the
	/// others hidden.
	/// </summary>
	void LateUpdate()
	{
		if (terrainChunks == null)
		{
			return;
		}
		if (!cam)
		{
			cam = Camera.main;
		}
		if (cam)
		{
			CheckFrustumChange(GeometryUtility.CalculateFrustumPlanes(cam));
		}
	}

	/// <summary>
	/// The voxel grid point for a hero tile: from data.start along data.dir (taken at unit length)
	/// at a distance picked between data.min and data.max voxels, the range widened by the
	/// tolerances that are switched on. False when the point falls off the world's voxel grid.
	/// </summary>
	private bool CalculateGridFromRadius(GridToRadiusData data, out Vector2 gridPos)
	{
		float minDistance = Mathf.Max(0f, data.min - (data.useMinTolerance ? data.minTolerance : 0f));
		float maxDistance = Mathf.Max(data.min, data.max) + (data.useMaxTolerance ? data.maxTolerance : 0f);
		float distance = maxDistance > minDistance ? UnityEngine.Random.Range(minDistance, maxDistance) : minDistance;

		// a random rotation's direction is not of unit length once flattened to the grid
		Vector2 dir = data.dir.sqrMagnitude > 0.0001f ? data.dir.normalized : Vector2.up;
		Vector2 point = data.start + dir * distance;
		gridPos = new Vector2(Mathf.Round(point.x), Mathf.Round(point.y));

		int worldVoxels = WorldSize * ChunkSize;
		return gridPos.x >= 0 && gridPos.y >= 0 && gridPos.x < worldVoxels && gridPos.y < worldVoxels;
	}
}
