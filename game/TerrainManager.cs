#define TRACE_ENABLED  // enables trace statments. Do not remove.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

/// <Summary>
/// This manages chunks of terrain that are placed around the player
/// </Summary>
public partial class TerrainManager : MonoBehaviour
{
  //private member variables
  private const int PLACEMENT_ATTEMPTS = 10;

  private static TerrainManager mInstance = null;
  private GameObject[,]       terrainChunks;
  private Vector3             worldStartPosition;
  private Vector2             currentGridPos;

  //public member variables:
  public List<TerrainNoise> NoiseList;
  public List<TerrainNoise> NoiseListV1;  //  this is the original noise.

  public bool useNoiseV1 ;
  public bool visualizeNoise;
  public bool superFlatWorld;
  public bool StartChunksEnabled;

  //for creating perlin noise from heights:
  //
  PerlinNoise groundNoise;
  PerlinNoise textureBlendNoise;

  public GameObject parent;

  private Camera cam;

  private bool keepGameObjects;

  public bool initComplete;

  private bool checkForPlaceholderHeroTileObjects;

  public List<HeroObjectPlacementData>  heroObjectPlacmentList; 

  //public properties
	public TiledTerrain TiledTerrainPainter { get; set; }
	public int WorldSize { get; set; }
	public int TerrainSize { get; set; }
	public int ChunkSize { get; set; }
	public int ChunkHeight { get; set; }
	public int VoxelSize { get; set; }
	public int ChunkWorldSize { get; set; }
	public TerrainNoise GroundNoise { get; set; }
	public TerrainNoise MountainNoise { get; set; }
	public TerrainNoise CaveNoise { get; set; }
	public NoiseVisualizer noiseVisualizer { get; set; }
	public int Seed { get; set; }
	public HeroTileCollectionDefinitionData HeroTileCollectionData { get; set; }
  public bool showChunkBounds = true;
  public int WaitCount = 100;
  public int ScatterIndex;
  public int SludgeIndex;
  public int ObjectIndex;
  public float TerrainComplete {
    get { return terrainPercentComplete;}
  }
  private float terrainPercentComplete;
  public int StartingTiles;
  private int startingTilesDone;
  private TerrainManager () {
    NoiseList = new List<TerrainNoise>();
    NoiseListV1 = new List<TerrainNoise>();
    chunkPlaceholdersToBeSeen = new List<ChunkPlaceholder>();
    chunkPlaceholdersToBeInitialized = new List<ChunkPlaceholder>();
    chunklessPocos = new List<IPoco>();
    chunklessEnvironmentalObjects = new List<GameObject>();
  }

  public static TerrainManager Instance() {
      return mInstance ? mInstance : ( mInstance = FindObjectOfType<TerrainManager>() );
  }

  void OnDrawGizmos() {
    if(showChunkBounds) {
      for(int i = 0; i < chunkPlaceholdersToBeSeen.Count; ++i) {
        ChunkPlaceholder ph = chunkPlaceholdersToBeSeen[i];
        if(ph != null) {
          Bounds b = ph.GetBounds();
          Gizmos.DrawWireCube(b.center, ph.GetBounds().size);
        }
      }
    }
  }

  public void Init(int seed)
  {
#if TRACE_ENABLED
    SelvavikUtil.Trace();
#endif
    heroObjectPlacmentList = new List<HeroObjectPlacementData>();
    initComplete = false;
    //get camera position - could use listener if they arn't always the same...
    cam = Camera.main;

    if(BaaSManager.Instance() && BaaSManager.Instance().gameWasWiped) {
      useNoiseV1 = true;
    }
    if(CoreController.Instance() && CoreController.Instance().persistence) {
      if(CoreController.Instance().persistence.CheevoStorageObject != null) {
        if(CoreController.Instance().persistence.CheevoStorageObject.worldSeed >= 0) {
          seed = CoreController.Instance().persistence.CheevoStorageObject.worldSeed;
        }
        useNoiseV1 = CoreController.Instance().persistence.CheevoStorageObject.useNoiseV1;
      } else {
        if(!BaaSManager.Instance()) {
          // older stream users might not have noise data settings saved in storageObject.  Force noise v1 in this case
          useNoiseV1 = true;
        }
      }
    } else {
      useNoiseV1 = true;
    }

    Seed = seed;

    textureBlendNoise = new PerlinNoise(Seed);
    TiledTerrainPainter.textureBlendNoise = textureBlendNoise;
      
    groundNoise = new PerlinNoise(Seed);

    TiledTerrainPainter.chunkSize = ChunkSize;

    ChunkWorldSize = ChunkSize * VoxelSize;

    if(WorldSize < TerrainSize)
      WorldSize = TerrainSize;//world has to at least cover the "view distance"
    else
      keepGameObjects = true;

    worldStartPosition = GetWorldStartPos();

    terrainChunks = new GameObject[WorldSize, WorldSize];

    if(keepGameObjects) {
      PreCreateChunks();
      CreateChunks();
    }
    else {
      for(int z = 0; z < WorldSize; z++)
      {
        for(int x = 0; x < WorldSize; x++)
        {
            terrainChunks[x, z] = CreateNewChunk(x, z, 0);
            if(terrainChunks[x,z] != null) {
              terrainChunks[x,z].layer = Constants.LAYERID_TERRAIN;
            }
        }
      }
    }
  }

  private Vector3 ConvertCamPos()
	{
    return ConvertCamPos(cam.transform.position);
	}

  private Vector3 ConvertCamPos(Vector3 worldPos) {
    return new Vector3(Mathf.Round(worldPos.x / ChunkWorldSize) * ChunkWorldSize,
                       0,
                       Mathf.Round(worldPos.z / ChunkWorldSize) * ChunkWorldSize);    
  }

  private Vector3 WorldToGrid3d(Vector3 worldPos) {
    Vector2 pos = WorldToGrid2d(new Vector2(worldPos.x, worldPos.z));
    return new Vector3(pos.x, 0.0f, pos.y);
  }

  //converts world position to chunk grid position
  public Vector2 WorldToGrid2d(Vector2 worldPos) {
    int halfWorld = WorldSize * ChunkWorldSize / 2;
    Vector2 worldOffset = new Vector2(halfWorld, halfWorld);
    // flip z from world to grid (grids are top left, world is botom left):
    worldPos.y *= -1;

    worldPos += worldOffset;
    
    return new Vector2((int)(worldPos.x / ChunkWorldSize), (int)(worldPos.y / ChunkWorldSize));
  }

  public List<GameObject> GetTerrainChunks(Rect rect) {
    Vector2 gridMin = WorldToGrid2d(rect.min);
    Vector2 gridMax = WorldToGrid2d(rect.max);

    MathUtil.Order(ref gridMin.x, ref gridMax.x);
    MathUtil.Order(ref gridMin.y, ref gridMax.y);

    return GetChunksInBounds(gridMin, gridMax);
  }

  private List<GameObject> GetChunksInBounds(Vector2 gridMin, Vector2 gridMax) {
    ClipChunkBounds(ref gridMin, ref gridMax);
    return GetChunksInBoundsUnchecked(gridMin, gridMax);
  }

  private List<GameObject> GetChunksInBoundsUnchecked(Vector2 gridMin, Vector2 gridMax) {
    var list = new List<GameObject>();
    for (int x = (int)gridMin.x; x <= gridMax.x; ++x) {
      for (int y = (int)gridMin.y; y <= gridMax.y; ++y) {
        if (terrainChunks[x,y]) {
          list.Add(terrainChunks[x,y]);
        }
      }
    }
    return list;
  }

  private void ClipChunkBounds(ref Vector2 gridMin, ref Vector2 gridMax) {
    gridMin.x = Math.Max(gridMin.x, 0);
    gridMin.y = Math.Max(gridMin.y, 0);
    gridMax.x = Math.Min(gridMax.x, terrainChunks.GetLength(0)-1);
    gridMax.y = Math.Min(gridMax.y, terrainChunks.GetLength(1)-1);
  }

  /// <summary>
  /// This is the world position for the top left of the world. When we re-create the world 
  /// we don't want the camera to hit an "edge", so we have to shift the grid so it's in the center
  /// of the current camera position
  /// </summary>
  /// <returns></returns>
  private Vector3 GetPotentialStartPos()
  {
    Vector3 camPos = ConvertCamPos();
    Vector3 startPos = new Vector3(camPos.x - TerrainSize * ChunkWorldSize/2f,
                                   0,
                                   -camPos.z - TerrainSize * ChunkWorldSize/2f);
    return startPos;
  }

  private Vector3 GetWorldStartPos()
  {
    Vector3 startPos = new Vector3(-(WorldSize*ChunkWorldSize)/2f,
                                   0,
                                   -(WorldSize*ChunkWorldSize)/2f);
    return startPos;    
  }

  GameObject CreateNewChunk(int x, int z, int index, bool useChunking=false)
  {
    GameObject go = null;
    if(useChunking) {
      go = InitChunkFromLargeData(worldStartPosition.x + ((float)x * ChunkWorldSize), 0, 
                           worldStartPosition.z + ((float)z * ChunkWorldSize), 
                           x, z, index);
    } else {
      go = InitChunk(x, z);
    }

    return go;

  }

	public GameObject InitChunk( int x, int z)
	{
    Vector3 pos = new Vector3(worldStartPosition.x + ((float)x * ChunkWorldSize), 0, 
                              -(worldStartPosition.z + ((float)z * ChunkWorldSize)) );

		var map = new int[ChunkSize + 1, ChunkHeight, ChunkSize + 1];
    FillIntData(pos.x, pos.y, pos.z, ref map);
    if(visualizeNoise) {
      noiseVisualizer.SetToArray(map);
      return null;
    } else {
      var go = TiledTerrainPainter.PaintMap3d(map);
		  SetTerrainObject(ref go, pos, x, z, 0);
      map = null;
      return go;
    }
	}

    //use prebuild world
	public GameObject InitChunkFromLargeData(float fX, float fY, float fZ, 
                                          int x, int z, int index)
	{
    Vector3 pos = new Vector3(worldStartPosition.x + ((float)x * ChunkWorldSize) + ChunkWorldSize / 2, 0, 
                              -(worldStartPosition.z + ((float)z*ChunkWorldSize) + ChunkWorldSize/2) );

      if(visualizeNoise) {
        return null;
      } else {
        GameObject go = TiledTerrainPainter.TerrainChunkUpdater(index);
        SetTerrainObject(ref go, pos, x, z, index, false);
        return go;
      }
	}
	

	private void SetTerrainObject(ref GameObject go, Vector3 pos, int xGrid, int zGrid, int index, bool setPos=true)
	{
		TerrainChunk script = go.AddComponent<TerrainChunk>();
		script.xGridPos = xGrid;
		script.zGridPos = zGrid;
		script.pos = pos;
    script.size = ChunkWorldSize;
    script.id = index;
    foreach(var heroObj in heroObjectPlacmentList) {
      if(heroObj.x == xGrid && heroObj.z == zGrid ) {
        script.heroTileRef = heroObj.heroTileRef;
      }
    }

		go.name = "Chunk: (" + xGrid + "," + zGrid + ")" + ((int)pos.x) + "," + ((int)pos.z);
    
    if(setPos)
		  go.transform.position = pos;
		go.transform.parent = parent.transform;
	}

  public void PreCreateChunks(bool forceVisualization = false)
  {
#if  TRACE_ENABLED
    SelvavikUtil.TraceWithPostfix("Enter");
#endif
    int worldSizeVoxels = WorldSize * ChunkSize;
    worldData = new int[worldSizeVoxels, ChunkHeight, worldSizeVoxels];
    worldDataDirtyCopy = new int[worldData.GetLength(0), worldData.GetLength(1), worldData.GetLength(2)]; 

    PreFillData(ref worldData, (useNoiseV1 ? NoiseListV1 : NoiseList));

    MergeHeroTiles(ref worldData, ref worldDataDirtyCopy);

    if(visualizeNoise || forceVisualization) {
      noiseVisualizer.SetToArray(worldData, worldDataDirtyCopy);
    }

    TiledTerrainPainter.Map3d = worldData;
#if  TRACE_ENABLED
    SelvavikUtil.TraceWithPostfix("Exit");
#endif
  }

  public void PreFillData(ref int[,,] data, List<TerrainNoise> noiseList)
  {
    int xWorldLen = data.GetLength(0);
    int yWorldLen = data.GetLength(1);
    int zWorldLen = data.GetLength(2);

    int xWorldOrigin = xWorldLen/2;
    int yWorldOrigin = yWorldLen/2;
    int zWorldOrigin = zWorldLen/2;


    for(int world_z = 0; world_z < zWorldLen; ++world_z)
    {
      for(int world_x = 0; world_x < xWorldLen; ++world_x)
      {
        float noise_x = Seed + (-xWorldOrigin + world_x);
        float noise_z = Seed + (-zWorldOrigin + world_z);
        float totalHeight = 0;
        float totalErosion = 0;
        bool useErosion = false;
        float relative_world_x = -xWorldOrigin+world_x;
        float relative_world_z = -zWorldOrigin+world_z;
        float distanceFromCenterOfWorld = Vector3.Distance( new Vector3(relative_world_x, 0, relative_world_z),
                                                            Vector3.zero);

        foreach(TerrainNoise noise in noiseList)
        {
          if(noise != null && noise.enabled)
          {
            if(noise.useDistanceFromCenterOfWorld) {
              if(distanceFromCenterOfWorld <= noise.distance || distanceFromCenterOfWorld >= noise.maxDistance) {
                continue;
              }
            }
            float fNoise = 0;
            if (noise.style == TerrainNoise.Style.Height) {
              fNoise = noise.GetNoise(noise_x, noise_z, groundNoise);
              fNoise = fNoise * 10 + (ChunkHeight * noise.offset);
              totalHeight += fNoise;
            } else if (noise.style == TerrainNoise.Style.Erosion) {
              fNoise = noise.GetNoise(noise_x, noise_z, groundNoise);
              fNoise = fNoise * 10 + (ChunkHeight * noise.offset);
              if (fNoise < (ChunkHeight * noise.offset)) {
                totalErosion = fNoise;
                useErosion = true;
              }
            } else if (noise.style == TerrainNoise.Style.TestNoise2D) {
              // generic 2D profile for plotting
              totalHeight += noise.GetNoise (noise_x, noise_z, groundNoise);
            }
          }
        }
        for(int world_y = 0; world_y < yWorldLen; ++world_y) {
          float noise_y = Seed + (-yWorldOrigin + world_y);
          float rockHeight = totalHeight;
          foreach(TerrainNoise noise in noiseList)
          {
            if(noise != null && noise.enabled)
            {
              if(noise.useDistanceFromCenterOfWorld) {
                if(distanceFromCenterOfWorld <= noise.distance || distanceFromCenterOfWorld >= noise.maxDistance) {
                  continue;
                }
              }
              if(noise.style == TerrainNoise.Style.Mountain) {
                float tempHeight = noise.GetNoise(noise_x, noise_y, noise_z, groundNoise);
                tempHeight = tempHeight * 10 + (ChunkHeight * noise.offset);
                if(tempHeight > (ChunkHeight * noise.offset)) {
                  if(tempHeight > rockHeight ) {
                    rockHeight = tempHeight;
                  }
                }
              } else if (noise.style == TerrainNoise.Style.TestNoise3D) {
                // generic 3D profile for plotting
                rockHeight += noise.GetNoise (noise_x, noise_y, noise_z, groundNoise);
              }
            }
          }

          // this makes "slivers" float, but over time... those go away as that data gets recycled.
          if(world_y < rockHeight && world_y < ChunkHeight-1  ) { // stay away from max height to allowing flying up on mesh
            data[world_x, world_y, world_z] = 1;
          } else {
            data[world_x, world_y, world_z] = 0;
          }
          if(useErosion) {
            if(world_y > totalErosion) {
              data[world_x, world_y, world_z] = 0;
            }
          }
          if(superFlatWorld) {
            data[world_x, world_y, world_z] = 0;
          }

          // keeps terrain inside the world radius unless the original noise is used
          if(distanceFromCenterOfWorld > ((float)xWorldOrigin-2) && !useNoiseV1) {
            data[world_x, world_y, world_z] = 0;
          }
        }
      }
    }
  }

  public void AddHeroPrefabToTilePlacementData(GameObject heroPrefab, HeroTileDefinitionData tile ) {
    for(int i = 0; i < heroObjectPlacmentList.Count; i ++ ) {
      if(heroObjectPlacmentList[i].heroTileRef == tile) {
        HeroObjectPlacementData temp = heroObjectPlacmentList[i];
        temp.heroPrefab = heroPrefab;
        heroObjectPlacmentList[i] = temp;
      }
    }
  }

  private void AddHeroTileRefToHeroObjectList(int x, float y, int z, float rotationAngle, HeroTileDefinitionData tile ) {
      HeroObjectPlacementData temp = new HeroObjectPlacementData();

      temp.heroTileRef = tile;
      temp.x = x;
      temp.y = y;
      temp.z = z;
      temp.rotationAngle = rotationAngle;

      heroObjectPlacmentList.Add(temp);
  }

  public TerrainChunk GetChunkWithHeroTileRef (HeroTileDefinitionData tile) {
    
    GameObject go;
    GameObject[,] chunks = terrainChunks;
    int x, chunkGridX = chunks.GetLength(0);
    int z, chunkGridZ = chunks.GetLength(1);

    for(x = 0; x < chunkGridX; ++x) {
      for(z = 0; z < chunkGridZ; ++z) {
        go = chunks[x,z];
        if(!go) continue;
        TerrainChunk chunk = go.GetComponent<TerrainChunk>();
        if (chunk.heroTileRef == tile) {
          return chunk;
        }
      }
    }
    return null;
  }

  public TerrainChunk GetChunkWithID (int id) {
    GameObject go;
    GameObject[,] chunks = terrainChunks;
    int x, chunkGridX = chunks.GetLength(0);
    int z, chunkGridZ = chunks.GetLength(1);

    for(x = 0; x < chunkGridX; ++x) {
      for(z = 0; z < chunkGridZ; ++z) {
        go = chunks[x,z];
        if(!go) continue;
        TerrainChunk chunk = go.GetComponent<TerrainChunk>();
        if (chunk.id == id) {
          return chunk;
        }
      }
    }
    return null;
  }

  public TerrainChunk GetChunkAtPosition(Vector3 pos) {
    Vector3 gPos = WorldToGrid3d(pos);
    // The grid place is truncated toward zero, so the low sides are checked on the world position.
    int halfWorld = WorldSize * ChunkWorldSize / 2;
    if(pos.x < -halfWorld || pos.z > halfWorld || gPos.x >= terrainChunks.GetLength(0) || gPos.z >= terrainChunks.GetLength(1)) {
        return null;
    }
    GameObject chunkRef = terrainChunks[(int)gPos.x, (int)gPos.z];
    if(chunkRef != null) {
      return chunkRef.GetComponent<TerrainChunk>();
    }
    return null;
  }

  public List<TerrainChunk> DEBUG_GetChunksContainingPoco(IPoco poco) {
    List<TerrainChunk> chunks = new List<TerrainChunk>();
    GameObject go;
    GameObject[,] tc = terrainChunks;
    int x, chunkGridX = tc.GetLength(0);
    int z, chunkGridZ = tc.GetLength(1);

    for(x = 0; x < chunkGridX; ++x) {
      for(z = 0; z < chunkGridZ; ++z) {
        go = tc[x,z];
        if(go) {
          TerrainChunk chunk = go.GetComponent<TerrainChunk>();
          if (chunk.ContainsPoco(poco)) {
            chunks.Add(chunk);
          }
        }
      }
    }
    return chunks;
  }

  public bool ChunkEnabled(Vector3 pos) {
    TerrainChunk chunk = GetChunkAtPosition(pos);
    return chunk && chunk.gameObject.activeSelf;
  }

  public void CheckMoveChunk(IPoco poco, TerrainChunk currentChunk) {
    TerrainChunk chunk = GetChunkAtPosition(poco.Position);
    if(chunk != currentChunk) {
      if(currentChunk != null) {
        currentChunk.RemovePoco(poco);
      }

      AddPoco(poco);
    }
  }

  public void AddPoco(IPoco poco) {
    TerrainChunk chunk = GetChunkAtPosition(poco.Position);
    if(chunk) {
      chunk.AddLocalPoco(poco);
    } else {
      chunklessPocos.Add(poco);
    }
  }

  public void RemovePoco(IPoco poco) {
    TerrainChunk chunk = GetChunkAtPosition(poco.Position);
    if(chunk) {
      chunk.RemovePoco(poco);
    }
  }

  IEnumerator ScatterToChunks() {
    int X = terrainChunks.GetLength(0);
    int Y = terrainChunks.GetLength(1);
    
    int xOffset = (X - 1)/2;
    int yOffset = (Y - 1)/2;
    
    int dx, dy;
    int x, y;
    
    dx = 0;
    y = x = 0;
    dy = -1;
    
    int t = Mathf.Max(X, Y);
    int maxI = t * t;

    for (var i = 0; i < maxI; ++i) {
      if ((-X / 2) <= x && x <= (X / 2) && (-Y / 2) <= y && y <= (Y / 2)) {
        // target chunk
        // scatter
        TerrainChunk chunk = terrainChunks[x + xOffset, y + yOffset].GetComponent<TerrainChunk>();
        chunk.ReScatter = true;
        chunk.Scatter();
        yield return null;
      }
      
      if ((x == y) || (x < 0 && x == -y) || (x > 0 && x == 1-y)) {
        t = dx;
        dx = -dy;
        dy = t;
      }
      
      x += dx;
      y += dy;
    }
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
  }

  IEnumerator CreateChunksCoRoutineVersion() {
#if  TRACE_ENABLED
    SelvavikUtil.TraceWithPostfix("1");
#endif
    int X = terrainChunks.GetLength(0);
    int Y = terrainChunks.GetLength(1);
    
    int xOffset = (X - 1)/2;
    int yOffset = (Y - 1)/2;
    
    int dx, dy;
    int x, y;
    
    dx = 0;
    y = x = 0;
    dy = -1;
    
    int t = Mathf.Max(X, Y);
    int maxI = t * t;

    bool initDone = false;
    Vector3 offset = new Vector3(-5,25,5);
    for (var i = 0; i < maxI; ++i) {
      if ((-X / 2) <= x && x <= (X / 2) && (-Y / 2) <= y && y <= (Y / 2)) {
        ChunkPlaceholder placeholder = new ChunkPlaceholder();
        placeholder.x = x + xOffset;
        placeholder.y = y + yOffset;
        placeholder.position = new Vector3(worldStartPosition.x + ((float)placeholder.x * ChunkWorldSize) + ChunkWorldSize/2, 0, 
                              -(worldStartPosition.z + ((float)placeholder.y*ChunkWorldSize) + ChunkWorldSize/2)) + offset;
        placeholder.index = x + xOffset + (y + yOffset) * X;
        if(startingTilesDone < StartingTiles) {
          CreateChunk(placeholder);
        } else {
          chunkPlaceholdersToBeSeen.Add(placeholder);
        }

        if(startingTilesDone >= StartingTiles) {
          if(!initDone) {
            worldStartPosition = GetPotentialStartPos();
            initComplete = true;
            Debug.Log("TerrainManager.Init - Done:" + Time.realtimeSinceStartup);
            if(CoreController.Instance()) {
              CoreController.Instance().StartingTerrainIsReady();
            }
            initDone = true;
          }
          yield return null;
        }
      }
      
      if ((x == y) || (x < 0 && x == -y) || (x > 0 && x == 1-y)) {
        t = dx;
        dx = -dy;
        dy = t;
      }
      
      x += dx;
      y += dy;
    }
  }


  void CreateChunks() {
#if TRACE_ENABLED
    SelvavikUtil.TraceWithPostfix("1");
#endif
    int X = terrainChunks.GetLength(0);
    int Y = terrainChunks.GetLength(1);
    
    int xOffset = (X - 1)/2;
    int yOffset = (Y - 1)/2;
    
    int dx, dy;
    int x, y;
    
    dx = 0;
    y = x = 0;
    dy = -1;
    
    int t = Mathf.Max(X, Y);
    int maxI = t * t;

    Vector3 offset = new Vector3(-5,25,5);
    for (var i = 0; i < maxI; ++i) {
      if ((-X / 2) <= x && x <= (X / 2) && (-Y / 2) <= y && y <= (Y / 2)) {
        ChunkPlaceholder placeholder = new ChunkPlaceholder();
        placeholder.x = x + xOffset;
        placeholder.y = y + yOffset;
        placeholder.position = new Vector3(worldStartPosition.x + ((float)placeholder.x * ChunkWorldSize) + ChunkWorldSize/2, 0, 
                              -(worldStartPosition.z + ((float)placeholder.y*ChunkWorldSize) + ChunkWorldSize/2)) + offset;
        placeholder.index = x + xOffset + (y + yOffset) * X;
        if(startingTilesDone < StartingTiles) {
          CreateChunk(placeholder);
        } else {
          chunkPlaceholdersToBeSeen.Add(placeholder);
        }
      }
      
      if ((x == y) || (x < 0 && x == -y) || (x > 0 && x == 1-y)) {
        t = dx;
        dx = -dy;
        dy = t;
      }
      
      x += dx;
      y += dy;
    }

        worldStartPosition = GetPotentialStartPos();
        initComplete = true;
        Debug.Log("TerrainManager.Init - Done:" + Time.realtimeSinceStartup);
        if(CoreController.Instance()) {
          CoreController.Instance().StartingTerrainIsReady();
        }
  }

    public List<ChunkPlaceholder> chunkPlaceholdersToBeSeen;
    public List<ChunkPlaceholder> chunkPlaceholdersToBeInitialized;
    public List<TerrainChunk> chunksNeedingHeroTileObjects;
    public List<TerrainChunk> chunksNeedingColliders;
    public List<TerrainChunk> chunksNeedingScatter;

    public bool forceScatterIndexSize;

    void CreateChunk(ChunkPlaceholder placeholder) {
      TerrainChunk chunk;

      GameObject go = terrainChunks[placeholder.x, placeholder.y] = CreateNewChunk(placeholder.x, placeholder.y, placeholder.index, true);

      if(go != null) {
        go.layer = Constants.LAYERID_TERRAIN;
        chunk = go.GetComponent<TerrainChunk>();
        if(chunk != null) {
          chunksNeedingHeroTileObjects.Add(chunk);
        }
        VertexColourUtil.RefreshSludgeColour( EntanglementField.Instance(), go);
        AverageOutChunkEdgeNormals(go);
        go.SetActive(false);
        startingTilesDone++;
      }
    }

    public void AverageOutChunkEdgeNormals(GameObject chunkGO) {
      TerrainChunk thisChunkComp = chunkGO.GetComponent<TerrainChunk>();
      Vector2 grid = new Vector2(thisChunkComp.xGridPos, thisChunkComp.zGridPos);
      List<GameObject> neighborGOs = GetChunksInBounds(grid - Vector2.one, grid + Vector2.one);

      for(int i = 0; i < neighborGOs.Count; ++i) {
        if(neighborGOs[i] == chunkGO) {
          continue;
        }
        TerrainChunk nChunk = neighborGOs[i].GetComponent<TerrainChunk>();
        var neighborEdges = nChunk.GetComponentInChildren<TerrainEdgeVerts>(true);
        var edges = thisChunkComp.GetComponentInChildren<TerrainEdgeVerts>();
        List<TerrainEdgeVerts.VertData> nChunkVerts = null;
        List<TerrainEdgeVerts.VertData> verts = null;

        // relative direction from this to n
        if(nChunk.xGridPos == thisChunkComp.xGridPos) {
          if(nChunk.zGridPos < thisChunkComp.zGridPos) {
            nChunkVerts = neighborEdges.Bottom;
            verts = edges.Top;
          } else {
            nChunkVerts = neighborEdges.Top;
            verts = edges.Bottom;
          }
        } else if(nChunk.zGridPos == thisChunkComp.zGridPos) {
          if(nChunk.xGridPos < thisChunkComp.xGridPos) {
            nChunkVerts = neighborEdges.Right;
            verts = edges.Left;
          } else {
            nChunkVerts = neighborEdges.Left;
            verts = edges.Right;
          }
        } else if(nChunk.xGridPos > thisChunkComp.xGridPos) {
          if(nChunk.zGridPos < thisChunkComp.zGridPos) {
            nChunkVerts = neighborEdges.BottomLeftCorner;
            verts = edges.TopRightCorner;
          } else {
            nChunkVerts = neighborEdges.TopLeftCorner;
            verts = edges.BottomRightCorner;
          }
        } else if(nChunk.xGridPos < thisChunkComp.xGridPos) {
          if(nChunk.zGridPos < thisChunkComp.zGridPos) {
            nChunkVerts = neighborEdges.BottomRightCorner;
            verts = edges.TopLeftCorner;
          } else {
            nChunkVerts = neighborEdges.TopRightCorner;
            verts = edges.BottomLeftCorner;
          }
        }

        if(verts == null) {
          continue;
        }

        var mesh = thisChunkComp.GetComponentInChildren<MeshFilter>().mesh;
        var normals = mesh.normals;

        var nMesh = nChunk.GetComponentInChildren<MeshFilter>(true).mesh;
        var nNormals = nMesh.normals;

        for(int vertIdx = 0; vertIdx < verts.Count; ++vertIdx) {
          var thisVert = verts[vertIdx];
          for(int nVertIdx = 0; nVertIdx < nChunkVerts.Count; ++nVertIdx) {
            var nVert = nChunkVerts[nVertIdx];
            if(CoincidentVector(thisVert.vert, nVert.vert)) {
              var normal = (thisVert.normal + nVert.normal) * 0.5f;
              thisVert.normal = normal.normalized;
              nVert.normal = normal.normalized;
              normals[thisVert.index] = normal.normalized;
              nNormals[nVert.index] = normal.normalized;
            }
          }
        }

        mesh.normals = normals;
        nMesh.normals = nNormals;
      }
    }

  private bool CoincidentVector(Vector3 vec1, Vector3 vec2) {
    if(vec1.x > vec2.x - 0.01f && vec1.x < vec2.x + 0.01f &&
       vec1.y > vec2.y - 0.01f && vec1.y < vec2.y + 0.01f &&
       vec1.z > vec2.z - 0.01f && vec1.z < vec2.z + 0.01f) {
        return true;
      }
    return false;
  }

  public void EntanglementChanged(List<GameObject> list) {
    foreach(var go in list) {
      var chunk = go.GetComponent<TerrainChunk>();
      chunk.CheckForScatterBurn = true;
    }
  }

  void MergeHeroTiles(ref int[,,] worldData, ref int[,,] worldDataDirtyCopy ) {

    if(!HeroTileCollectionData) {
      return;
    }
    for(int index = 0; index < HeroTileCollectionData.HeroTileCollection.Count; ++index) {
      HeroTileDefinitionData tileData = HeroTileCollectionData.HeroTileCollection[index];
      if(!tileData) {
        continue;
      }
      int totalToInit = tileData.numberToSpawn;
      int actualPlaced = 0;
      for(int i = 0; i < totalToInit; ++i) {
        bool valid = true;
        int[,,] voxelData = TiledTerrain.Convert1Dto3D((int)tileData.dataDimensions.x, (int)tileData.dataDimensions.y, (int)tileData.dataDimensions.z
                                          , ref tileData.tileVoxelData, out valid);
        if(voxelData != null) {
          if(tileData.voxelMinRange >= (WorldSize * ChunkSize)) {
            continue;
          }
          //planes face z axis.
          Vector2 tileLocGridCoords = new Vector2((WorldSize * ChunkSize/2) + (int)tileData.tileLocation.x,
                                                  (WorldSize * ChunkSize/2) + (int)tileData.tileLocation.y);
          GridToRadiusData gridToRadius = new GridToRadiusData();
          gridToRadius.dir = Vector2.up;
          gridToRadius.start = tileLocGridCoords;
          gridToRadius.min = tileData.voxelMinRange;
          gridToRadius.max = tileData.voxelMaxRange;

          int[,,] originalPlacementVoxelData = (int[,,])voxelData.Clone();

          if(gridToRadius.max != 0) {
            gridToRadius.dir = UnityEngine.Random.rotation * Vector2.up;
            RotateVoxelData(ref voxelData, GetAngleForDirection(gridToRadius.dir));
          }

          gridToRadius.useMinTolerance = tileData.voxelUseMinTolerance;
          gridToRadius.minTolerance = tileData.voxelMinTolerance;
          gridToRadius.useMaxTolerance = tileData.voxelUseMaxTolerance;
          gridToRadius.maxTolerance = tileData.voxelMaxTolerance;

          Vector2 gridResult;
          int testWorldXLocation = 0;
          int testWorldZLocation = 0;
          bool successFullCast = false;
          int attemptsLeft = tileData.essentialTile ? 1000 : PLACEMENT_ATTEMPTS;
          do {
            successFullCast = CalculateGridFromRadius(gridToRadius, out gridResult);
            testWorldXLocation = (int)gridResult.x-((int)tileData.dataDimensions.x/2);
            testWorldZLocation = (int)gridResult.y-((int)tileData.dataDimensions.z/2);
            if(successFullCast) {
              successFullCast = CheckTileCanFit(ref voxelData, ref worldDataDirtyCopy, testWorldXLocation, testWorldZLocation,
                                                tileData.zeroHeightIsExistingNoise, tileData.notAllowedInAnyDirtyVoxels);
            }
            attemptsLeft--;
            if(successFullCast) {//break loop
              attemptsLeft = 0;
            } else if(gridToRadius.max != 0) { // attempt rotation
              gridToRadius.dir = UnityEngine.Random.rotation * Vector2.up;
              voxelData = (int[,,])originalPlacementVoxelData.Clone();
              RotateVoxelData(ref voxelData, GetAngleForDirection(gridToRadius.dir));
            }
          }while(attemptsLeft > 0);

          if(!successFullCast) {
            continue;
          }

          int startingVoxelHeight = ChunkHeight/2;
          if(tileData.useStaticY) {
            startingVoxelHeight = tileData.staticYHeight;
          }

          if(tileData.useAverageHeight) {
            startingVoxelHeight = CalcAverageHeight(ref voxelData, ref worldData, testWorldXLocation, testWorldZLocation);
          }

          if(tileData.useCentralHeight) {
            startingVoxelHeight = CalcCentralHeight(ref voxelData, ref worldData, testWorldXLocation, testWorldZLocation);
          }

          PlaceVoxelData(ref voxelData, ref worldData, ref worldDataDirtyCopy, 
                          startingVoxelHeight, testWorldXLocation, testWorldZLocation,
                          tileData.fillBase,
                          tileData.zeroHeightIsExistingNoise,
                          tileData.lockMyVoxels,
                          tileData.lockEvenMyZeroHeightVoxels);

          ++actualPlaced;

          if(tileData.objectPrefabName.Length > 0) {
            // add item to the list.
            int objectGridX = ((int)gridResult.x - ((WorldSize * ChunkSize)/2)) * VoxelSize;
            float objectY = startingVoxelHeight * 2.5f;
            int objectGridZ = ((int)gridResult.y - ((WorldSize * ChunkSize)/2)) * VoxelSize;

            float xGridCrossing = tileData.dataDimensions.x % 2;
            float zGridCrossing = tileData.dataDimensions.z % 2;

            float angle = GetAngleForDirection(gridToRadius.dir);

            if(angle == 90 ) {
              if(xGridCrossing > 0.0f ) {
                objectGridX += VoxelSize + VoxelSize/2;
              } else if(xGridCrossing == 0.0f ) {
                objectGridX += VoxelSize;
              }

              if(zGridCrossing > 0.0f ) {
                objectGridZ += VoxelSize/2;
              }
            } else if(angle == 180) {
              if(xGridCrossing > 0.0f ) {
                objectGridX += VoxelSize + VoxelSize/2;
              } else if(xGridCrossing == 0.0f ) {
                objectGridX += VoxelSize;
              }
              if(zGridCrossing > 0.0f ) {
                objectGridZ += VoxelSize + VoxelSize/2;
              } else if(zGridCrossing == 0.0f ) {
                objectGridZ += VoxelSize;
              }
            } else if(angle == 270) {
              if(xGridCrossing > 0.0f ) {
                objectGridX += VoxelSize/2;
              }
              if(zGridCrossing > 0.0f ) {
                objectGridZ += VoxelSize + VoxelSize/2;
              } else if(zGridCrossing == 0.0f ) {
                objectGridZ += VoxelSize;
              }
            }  else {
              if(xGridCrossing > 0.0f ) {
                  objectGridX += VoxelSize/2;
              }
              if(zGridCrossing > 0.0f ) {
                  objectGridZ += VoxelSize/2;
              }
            }
            AddHeroTileRefToHeroObjectList(objectGridX, objectY, -objectGridZ, angle, tileData);
          }
        }
      }
      Debug.Log("" + __FUNCTION_._ + " - Tile: " + tileData.name + "number spawned = " + actualPlaced );
    }
  }

  private int CalcCentralHeight(ref int[,,] tileData, ref int[,,] worldData, int voxelStartX, int voxelStartZ) {
    for(int i = tileData.GetLength(1)-1; i >= 0; i-- ) {
      if(worldData[tileData.GetLength(0)/2 + voxelStartX, i, tileData.GetLength(2)/2 + voxelStartZ] > 0) {
        return i;
      }
    }

    return 0; //no terrain data?!
  }

  private int CalcAverageHeight(ref int[,,] tileData, ref int[,,] worldData, int voxelStartX, int voxelStartZ) {
    int totalData = 0;
    int totalPoints = 0;
    for(int z = 0; z < tileData.GetLength(2); z++ ) {
      for(int x = 0; x < tileData.GetLength(0); x++ ) {
        // from top down!!!
        for(int y = tileData.GetLength(1)-1; y >= 0; --y ) {
          if(worldData[x + voxelStartX, y, z + voxelStartZ] > 0) {
            totalData += y;
            break;
          }
        }
        totalPoints++;
      }
    }
    if(totalPoints == 0 ) {
      return 0;
    }
    return totalData/totalPoints;
  }
  
  private float GetAngleForDirection(Vector2 dir) {
    float fAngle = Vector2.Angle(Vector2.up, dir);
    if(Vector3.Cross(Vector3.up, dir).z > 0) {
      fAngle = 360 - fAngle;
    }
    fAngle = ClampAngleToRightAngles(fAngle);
    return fAngle;
  }

  private int ClampAngleToRightAngles(float angle ) {
    //anglesToConsider = 0, 90, 180, 270
    int result = 0;
    if(angle >= 45 && angle < 135) {
      result = 90;
    } else if(angle >= 135 && angle < 225 ) {
      result = 180;
    } else if(angle >= 225 && angle < 315 ) {
      result = 270;
    }
    return result;
  }

  // the hard way
	private void RotateVoxelData(ref int[,,] tileData, float angle) {
    int[,,] tempTile = (int[,,])tileData.Clone();
    int rotations = 0;
    int widthDepth = tileData.GetLength(0);
    if( angle == 90) {
      rotations = 3;
    } else if(angle == 180 ) {
      rotations = 2;
    } else if(angle == 270 ) {
      rotations = 1;
    } 

    for(int index = 0; index < rotations; ++index) {
      for(int width = 0; width < widthDepth; ++width) {
        for(int depth = 0; depth < widthDepth; ++depth) {
          for(int height = 0; height < tileData.GetLength(1); ++height) {
            tempTile[width, height, depth] = tileData[widthDepth-depth-1, height, width];
          }
        }
      }
      tileData = (int[,,])tempTile.Clone();
    }
  }

  private void PlaceVoxelData(ref int[,,] tileData, ref int[,,] worldData, ref int[,,] worldDataDirtyCopy,
                              int StartYHeight, int voxelStartX, int voxelStartZ, bool fillBase, 
                              bool zeroHeightIsExistingNoise, 
                              bool lockMyVoxels,
                              bool lockMyVoxelsEvenOnZeroHeight) {
    int tilesXYHit = 0;
    for(int orthoIndex = 0; orthoIndex < tileData.GetLength(2); ++orthoIndex) {//z
      for(int i = 0; i < tileData.GetLength(0); ++i) { //x
        for(int targetYIndex = 0; targetYIndex < tileData.GetLength(1); ++targetYIndex) { //height
          if(targetYIndex < ChunkHeight-1) {
            if(targetYIndex >= StartYHeight) {
              if(tileData[i, 0, orthoIndex] > 0)
              {
                  worldData[i+voxelStartX, targetYIndex, orthoIndex+voxelStartZ] = tileData[i, tilesXYHit, orthoIndex ] ;
                if(lockMyVoxels) {
                    worldDataDirtyCopy[i+voxelStartX, targetYIndex, orthoIndex+voxelStartZ] = 1;

                }
                tilesXYHit++;
              } else if(tileData[i, 0, orthoIndex] == 0 && !zeroHeightIsExistingNoise ) { //if existing noise is unflagged, 0s should remove noise
                worldData[i+voxelStartX, targetYIndex, orthoIndex+voxelStartZ] = 0;
                if(lockMyVoxels) {
                    worldDataDirtyCopy[i+voxelStartX, targetYIndex, orthoIndex+voxelStartZ] = 1;
                }
              } else if(tileData[i, 0, orthoIndex] == 0) {
                if(zeroHeightIsExistingNoise) {
                  if(lockMyVoxelsEvenOnZeroHeight) {
                    worldDataDirtyCopy[i+voxelStartX, targetYIndex, orthoIndex+voxelStartZ] = 1;
                  }
                }
              }

            } else {//targetVoxelY is less than (below) offset
              if(tileData[i, 0, orthoIndex] == 0 && !zeroHeightIsExistingNoise) {  // build to minimize the possibility of X stranding and going down a long way
                worldData[i+voxelStartX, targetYIndex, orthoIndex+voxelStartZ] = 1;
                if(lockMyVoxels) {
                  worldDataDirtyCopy[i+voxelStartX, targetYIndex, orthoIndex+voxelStartZ] = 1;
                }
              } else if(tileData[i, 0, orthoIndex] > 0 && fillBase != false) { // if tile data is +, fillbase extends the tile voxels down in case the
                                                                               // tile is on const/uneven terrain
                 worldData[i+voxelStartX, targetYIndex, orthoIndex+voxelStartZ] = 1;
                 if(lockMyVoxels) {
                   worldDataDirtyCopy[i+voxelStartX, targetYIndex, orthoIndex+voxelStartZ] = 1;
                 }
               } else if(zeroHeightIsExistingNoise) {
                 if(lockMyVoxelsEvenOnZeroHeight) {
                   worldDataDirtyCopy[i+voxelStartX, targetYIndex, orthoIndex+voxelStartZ] = 1;
                 }
               }
            }    
          } 
        }
        tilesXYHit = 0;
      }
    }
  }

  private bool CheckTileCanFit (ref int[,,] proposedVoxels, ref int[,,] checkVoxels,
                                  int voxelStartX, int voxelStartZ, bool zeroHeightIsExistingNoise, 
                                  bool notAllowedInAnyDirtyVoxels ) {
    bool result = true;
    int tileXWidth = proposedVoxels.GetLength(0);
    int tileYHeight = proposedVoxels.GetLength(1);
    int tileZDepth = proposedVoxels.GetLength(2);
    if(voxelStartX < 0 || voxelStartX + tileXWidth >= checkVoxels.GetLength(0) || 
        voxelStartZ < 0 || voxelStartZ + tileZDepth >= checkVoxels.GetLength(2) ) {
      Debug.LogError("" + __FUNCTION_._ + " - Tile position and tile size voxels take it out of world voxels: " + voxelStartX + ", " +  (voxelStartX + tileXWidth) + "(" +checkVoxels.GetLength(0)+ ") : " +
                    voxelStartZ + ", " +  (voxelStartZ + tileZDepth) + "(" +checkVoxels.GetLength(2)+ ")"    );
      return false;
    }

    for(int orthoIndex = 0; orthoIndex < tileZDepth; ++orthoIndex) {//z
      for(int i = 0; i < tileXWidth; ++i) { //x
        int worldX = i + voxelStartX;
        int worldZ = orthoIndex + voxelStartZ;
        if(notAllowedInAnyDirtyVoxels) {
          for(int verticalChecker = 0; verticalChecker < tileYHeight; ++verticalChecker) {
            if(checkVoxels[worldX, verticalChecker, worldZ ] > 0) {
              return false;
            }
          }
        } else {
          if(proposedVoxels[i, 0, orthoIndex] > 0 || !zeroHeightIsExistingNoise) {
            if(checkVoxels[worldX, 0, worldZ ] > 0) {//first voxel
              return false;
            }
          }
        }
      }
    }
    return result;
  }

  public void FirstTimeInitTiles () {
      heroTileStuff = new GameObject();
      for(int heroIndex = 0; heroIndex < heroObjectPlacmentList.Count; heroIndex++ ) {
        HeroObjectPlacementData heroTile = heroObjectPlacmentList[heroIndex];
        GameObject tempCreation = Instantiate(heroTile.heroPrefab, Vector3.zero, Quaternion.identity);
        tempCreation.transform.Rotate(new Vector3(0,heroTile.rotationAngle,0));
        List<Transform> tempList = new List<Transform>();
        foreach(Transform child in tempCreation.transform) {
          tempList.Add(child);
        }
        int childCount = 0;
        foreach(Transform child in tempList) {
          Vector3 offset = new Vector3(heroTile.x, heroTile.y, heroTile.z);
          child.position += offset;
          child.parent = heroTileStuff.transform;
          child.gameObject.name = string.Format(heroTile.heroPrefab.ToString()+child.name +
                                                "("+ heroTile.x + ",{0:F2}," + heroTile.z  + ")" + childCount, heroTile.y);
          child.gameObject.name = child.gameObject.name.Replace(" (UnityEngine.GameObject)", "");
          heroTileObjectsToBeAdded.Add(child.gameObject);
          childCount++;
        }
        tempList.Clear();
        tempCreation.SetActive(false);
        GameObject.DestroyImmediate(tempCreation); 
      }
      heroObjectPlacmentList.Clear();
  }

  public void PopulateHeroObjectListWithObjectsNotInSaveData() {
    CoreController.Instance().ReLoadHeroTilePlacementObjects();
    heroTileStuff = new GameObject();
    heroTileStuff.name = "HeroTileStuffRePopulate";
    for(int heroIndex = 0; heroIndex < heroObjectPlacmentList.Count; heroIndex++ ) {
      HeroObjectPlacementData heroTile = heroObjectPlacmentList[heroIndex];
      GameObject tempCreation = Instantiate(heroTile.heroPrefab, Vector3.zero, Quaternion.identity);
      tempCreation.transform.Rotate(new Vector3(0,heroTile.rotationAngle,0));
      List<Transform> tempList = new List<Transform>();
      int childCount = 0;
      foreach(Transform child in tempCreation.transform) {
          child.gameObject.name = string.Format(heroTile.heroPrefab.ToString()+child.name +
                                                "("+ heroTile.x + ",{0:F2}," + heroTile.z  + ")" + childCount, heroTile.y);
          child.gameObject.name = child.gameObject.name.Replace(" (UnityEngine.GameObject)", "");
        tempList.Add(child);
        childCount++;
      }
      foreach(Transform child in tempList) {
        Vector3 offset = new Vector3(heroTile.x, heroTile.y, heroTile.z);
        child.position += offset;
        child.parent = heroTileStuff.transform;

        bool objectWithSameGameObjectNameFound = true;
        PocoManager manager = PocoManager.Instance();
        List<IPoco> pocoList = manager.GetPocoOfType<IPoco>();
        for(int pocoIndex = 0; pocoIndex < pocoList.Count; pocoIndex++) {
          var poco = pocoList[pocoIndex];
          if(poco.HeroTileUniqueName != null) {
            if(poco.HeroTileUniqueName == child.gameObject.name) {
              objectWithSameGameObjectNameFound = false;
              break;
            }
          }
        }
        if(objectWithSameGameObjectNameFound) {
          heroTileObjectsToBeAdded.Add(child.gameObject);
        } else {
          GameObject.DestroyImmediate(child.gameObject); // already in the save: the marker is not needed
        }
      }
      tempList.Clear();
      tempCreation.SetActive(false);
      GameObject.DestroyImmediate(tempCreation); 
    }
    heroObjectPlacmentList.Clear();
  }

  public void CheckForChunkPlaceholderStillNotSaved () {
    checkForPlaceholderHeroTileObjects = true;
    Debug.Log("#DEV#  - Setting flag!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
  }

  private void UpdateHeroTileObjectsAndPocosToBeAdded(TerrainChunk chunk) {
    for(int htIndex = 0; htIndex < heroTileObjectsToBeAdded.Count; ++htIndex ) {
      GameObject go = heroTileObjectsToBeAdded[htIndex];
      if(chunk.Equals(GetChunkAtPosition( go.transform.position))) {

        AddHeroObjectToChunk(go, chunk);
        heroTileObjectsToBeAdded.RemoveAt(htIndex);
        htIndex--;
        if(heroTileObjectsToBeAdded.Count == 0 ) {
          heroTileStuff.SetActive(false);
          GameObject.DestroyImmediate(heroTileStuff);
        }
      }
    }

    int i = 0;
    while(i < chunklessPocos.Count) {
      IPoco poco = chunklessPocos[i];
      Vector3 posInGrid = WorldToGrid3d(poco.Position);

      if((int)posInGrid.x == chunk.xGridPos && (int)posInGrid.z == chunk.zGridPos) {
        chunk.AddLocalPoco(poco);
        chunklessPocos.RemoveAt(i);
      } else {
        i++;
      }
    }
    i = 0;
    while(i < chunklessEnvironmentalObjects.Count) {
      GameObject go = chunklessEnvironmentalObjects[i];
      Vector3 posInGrid = WorldToGrid3d(go.transform.position);

      if((int)posInGrid.x == chunk.xGridPos && (int)posInGrid.z == chunk.zGridPos) {
        chunk.AddGenericObject(go);
        chunklessEnvironmentalObjects.RemoveAt(i);
      } else {
        i++;
      }
    }


    chunk.CombineGenericObjects();
  }

  private void AddHeroObjectToChunk(GameObject obj, TerrainChunk chunk) {
    
    HeroObjectLite lite = obj.GetComponent<HeroObjectLite>();
    GenericObjectLite genericObjectLite = obj.GetComponent<GenericObjectLite>();
    if(lite) {
      Debug.Log("Add hero tile lite:" + lite.name);
      ScriptableObject data = lite.data;

      if(data is FermionDefinitionData) {
        FermionData fermData = ScriptableObject.CreateInstance<FermionData>();
        fermData.name = "fermion" + lite.index;
        fermData.fermionDefinitionIndex = lite.index;
        data = fermData;
      }
      if(data is RandomFactoryDefinitionData) {
        RandomFactoryDefinitionData randomFactoryData = (RandomFactoryDefinitionData)data;
        int index;
        if(randomFactoryData.RandomExhaustive) {
          index = randomFactoryData.currentIndex;
          randomFactoryData.currentIndex++;
          if(randomFactoryData.currentIndex >= randomFactoryData.randomList.Count) {
            randomFactoryData.currentIndex = 0;
          }
        } else {
          index = UnityEngine.Random.Range(0,randomFactoryData.randomList.Count);
        }
        data = randomFactoryData.randomList[index];
      }
      IPoco poco;
      if(lite.norrozo.HasValue() && data is ShrineData) {
        PocoShrine.StorageObject so = LitJson.JsonMapper.ToObject<PocoShrine.StorageObject>(lite.norrozo);
        so.id = System.Guid.NewGuid().ToString();    
        so.locationX = lite.transform.position.x;
        so.locationY = lite.transform.position.y;
        so.locationZ = lite.transform.position.z;
        so.yAngle = lite.transform.eulerAngles.y;
        poco = Poco.Factory.CreateFromStorageObject(so);
      } else {
        poco = Poco.Factory.CreateFromData(data, lite.transform.position, lite.transform.eulerAngles.y);
      }
      poco.HeroTileUniqueName = obj.name;

      DestroyImmediate(obj.gameObject);
      return;
    }
    if(genericObjectLite) {
      GameObject go = (GameObject) GameObject.Instantiate( genericObjectLite.model );
      go.transform.position = genericObjectLite.transform.position;
      go.transform.rotation = genericObjectLite.transform.rotation;
      go.transform.localScale = genericObjectLite.transform.localScale;
      MeshRenderer renderer = go.GetComponentInSelfOrChildren<MeshRenderer>();
      if(renderer) {
        renderer.shadowCastingMode = ShadowCastingMode.Off;
        renderer.receiveShadows = true;
      }
      chunk.AddGenericObject(go);
      DestroyImmediate(obj.gameObject);
      return;
    }
    Debug.Log("No lite data found in " + obj.name);
  }

  public void FirstTimeSaveComplete() {
		GameObject go;
		GameObject[,] tc = terrainChunks;
    int x, chunkGridX = tc.GetLength(0);
    int z, chunkGridZ = tc.GetLength(1);

    for(x = 0; x < chunkGridX; ++x) {
      for(z = 0; z < chunkGridZ; ++z) {
        go = tc[x,z];
        if(!go) continue;
        TerrainChunk tChunk = go.GetComponent<TerrainChunk>();
        tChunk.FirstTimeSaveComplete();
      }
    }
  }

  private void FillIntData(float xOrigin, float yOrigin, float zOrigin, ref int[ , , ] map3D)
  {
    for (int x = 1; x < ChunkSize + 1; x++)
    {
      for (int z = 1; z < ChunkSize + 1; z++)
      {
        //the simple way
        float fX = xOrigin + (x - 1);
        float fZ = zOrigin + (z - 1);

        float noise = GroundNoise.MakeNoise(fX, 0, fZ);
        noise *= 10;
        for (int y = 0; y < ChunkHeight; y++)
        {
          if (y <= noise)
          {
            map3D[x, y, z] = 1;
          }
          else
          {
            map3D[x, y, z] = 0;
          }
        }
      }
    }

    //back wall +z
    for (int x = 1; x < ChunkSize + 1; x++)
    {
      int z = 0;
      float fX = xOrigin + (x - 1);
      float fZ = zOrigin + ChunkWorldSize + ChunkSize - 1;

      float noise = GroundNoise.MakeNoise(fX, 0, fZ);
      noise *= 10;
      for (int y = 0; y < ChunkHeight; y++)
      {
        if (y <= noise)
        {
          map3D[x, y, z] = 1;
        }
        else
        {
          map3D[x, y, z] = 0;
        }
      }
    }

    //left wall +x
    for (int z = 1; z < ChunkSize + 1; z++)
    {
      int x = 0;
      float fX = xOrigin - ChunkWorldSize + ChunkSize - 1;
      float fZ = zOrigin + (z - 1);

      float noise = GroundNoise.MakeNoise(fX, 0, fZ);
      noise *= 10;
      for (int y = 0; y < ChunkHeight; y++)
      {
        if (y <= noise)
        {
          map3D[x, y, z] = 1;
        }
        else
        {
          map3D[x, y, z] = 0;
        }
      }
    }

    //corner:
    {
      int x = 0;
      int z = 0;
      float fX = xOrigin - ChunkWorldSize + ChunkSize - 1;
      float fZ = zOrigin + ChunkWorldSize + ChunkSize - 1;

      float noise = GroundNoise.MakeNoise(fX, 0, fZ);
      noise *= 10;
      for (int y = 0; y < ChunkHeight; y++)
      {
        if (y <= noise)
        {
          map3D[x, y, z] = 1;
        }
        else
        {
          map3D[x, y, z] = 0;
        }
      }
    }
  }

  public void Update()
  {
    if(checkForPlaceholderHeroTileObjects) {
      Debug.Log("#DEV#  - Update() - flag noticed calling PopulateHeroObjectListWithObjectsNotInSaveData()");
      PopulateHeroObjectListWithObjectsNotInSaveData();
      checkForPlaceholderHeroTileObjects = false;
    }

    int initCount = chunkPlaceholdersToBeInitialized.Count;
    if(initCount > 0) {
      int amt = initCount > 1 ? 1 : initCount;
      for(int i = 0; i < amt; ++i) {
        CreateChunk(chunkPlaceholdersToBeInitialized[0]);
        chunkPlaceholdersToBeInitialized.RemoveAt(0);
      }
    }

    if(!initComplete) {
      return;
    }

    if(!startingTilesAllDone) {
      if(startingTilesHeroObjectsDone < StartingTiles) {
        UpdateHeroTileObjectsAndPocosToBeAdded(chunksNeedingHeroTileObjects[0] );
        chunksNeedingHeroTileObjects.RemoveAt(0);
        startingTilesHeroObjectsDone++;
      } else if(startingTilesCollidersDone < StartingTiles) {
        if(chunksNeedingColliders.Count > 0) {
          chunksNeedingColliders[0].CalculateCollider();
          chunksNeedingColliders.RemoveAt(0);
        } 
        startingTilesCollidersDone++;
      } else if(startingTileScattersDone < StartingTiles && ScatterManager.Instance().readyToScatter ) {
        if(chunksNeedingScatter.Count > 0) {
          chunksNeedingScatter[0].ReScatter = true;
          chunksNeedingScatter[0].Scatter();
          chunksNeedingScatter.RemoveAt(0);
        }
        startingTileScattersDone++;
        if(startingTileScattersDone >= StartingTiles) {
          startingTilesAllDone = true;
          if(SceneLoadManager.Instance()) {
            SceneLoadManager.Instance().FinalizeLoad();
          } else {
            CoreController.Instance().FinalizeLoad();
          }
        }
      }
    } else {
      if(chunksNeedingHeroTileObjects.Count > 0) {
        UpdateHeroTileObjectsAndPocosToBeAdded(chunksNeedingHeroTileObjects[0] );
        chunksNeedingHeroTileObjects.RemoveAt(0);
      } else if(chunksNeedingColliders.Count > 0) {
          chunksNeedingColliders[0].CalculateCollider();
          chunksNeedingColliders.RemoveAt(0);
      } else if(chunksNeedingScatter.Count > 0 && ScatterManager.Instance().readyToScatter) {
        chunksNeedingScatter[0].ReScatter = true;
        chunksNeedingScatter[0].Scatter();
        chunksNeedingScatter.RemoveAt(0);
      }
    }
  }

  public void CheckFrustumChange (Plane[] planes) {
    for(int i = 0; i < chunkPlaceholdersToBeSeen.Count;) {
      ChunkPlaceholder ph = chunkPlaceholdersToBeSeen[i];
      Bounds b = ph.GetBounds();
      if(GeometryUtility.TestPlanesAABB(planes, b)) {
        chunkPlaceholdersToBeSeen.RemoveAt(i);
        chunkPlaceholdersToBeInitialized.Add(ph);
      } else {
        i++;
      }
    }

    if(!initComplete) {
      return;
    }

		GameObject go;
		GameObject[,] tc = terrainChunks;
    int x, chunkGridX = tc.GetLength(0);
    int z, chunkGridZ = tc.GetLength(1);

    // hide and seek 
    for(x = 0; x < chunkGridX; ++x) {
      for(z = 0; z < chunkGridZ; ++z) {
        go = tc[x,z];
        if(go) {
          TerrainChunk chunk = go.GetComponent<TerrainChunk>();
          Bounds b = chunk.GetBounds();
          if(GeometryUtility.TestPlanesAABB(planes, b)) {
            if(!(chunk).isActiveAndEnabled) {
              chunk.Show();
            }
          } else if(chunk.isActiveAndEnabled) {
            chunk.Hide();
          }
        }
      }
    }
  }
  public List<IPoco>          chunklessPocos;
  public List<GameObject>     chunklessEnvironmentalObjects;

  private GameObject          heroTileStuff;
  public  List<GameObject>    heroTileObjectsToBeAdded;

  public int[,,] worldData;
  public int[,,] worldDataDirtyCopy;

  public class ChunkPlaceholder {
    public Vector3 position;
    public int x;
    public int y;
    public int index;

    public ChunkPlaceholder() {
    }
    private Bounds bounds;
    private bool boundsSet;
    public Bounds GetBounds() {
      if(!boundsSet) {
        TerrainManager man = TerrainManager.Instance();
        float size = man.ChunkSize * man.VoxelSize;
        Vector3 padding = new Vector3(5, 0, -5); // hack to deal w/ asymetric noise
        Vector3 gridsize = new Vector3(size, size, size);
        bounds = new Bounds(position + padding, gridsize);
        boundsSet = true;
      }
      return bounds;
    }
  }

	private struct GridToRadiusData
	{
		public Vector2 start;
		public Vector2 dir;
    public int     min;
    public int     max;
    public bool    useMinTolerance;
    public float   minTolerance;
    public bool    useMaxTolerance;
    public float   maxTolerance;
	}

	public struct HeroObjectPlacementData
	{ 
    public HeroTileDefinitionData heroTileRef; 
    public GameObject heroPrefab;
    public int  x; 
    public float y; 
    public int  z; 
    public float rotationAngle; 
	}

  private int startingTilesHeroObjectsDone;
  private int startingTilesCollidersDone;
  private int startingTileScattersDone;
  private bool startingTilesAllDone;

}
