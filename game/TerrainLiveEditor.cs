using System;
using UnityEngine;
using Random=UnityEngine.Random;

public class TerrainLiveEditor : MonoBehaviour
{
    public bool newMap = false; //use this to create a new map instead of the current popedup one

    bool oldNewMap;

    private const float HALF_VOXEL_SIZE = 0.0f;
    private const float VOXEL_HEIGHT_SCALE = 2.5f;
    private const float VOXEL_WORLD_SCALE = 10;

    private static TerrainLiveEditor mInstance;

    public TiledTerrain tiledTerrain;

    public int terrainSize;
    public int terrainHeight;
    public int[,,] Map3d;

    public GameObject DebugBlock; //to check what is being clicked on

    public GameObject baseTile;
    public GameObject mainTile;

    private int tileSet = 1;
    

    [HideInInspector]
    public bool editMode = true;

    public GenericObjectsDirectory genericObjectsDirectory;

    private GameObject helperRoot;

    private GameObject mapRoot; //as a preparent for terrain chunk holders


    public static TerrainLiveEditor Instance()
    {
        return mInstance ? mInstance : (mInstance = FindObjectOfType<TerrainLiveEditor>());
    }

    void Start()
    {
        //define the terrian
        tiledTerrain.MakeCollider = false;

        Map3d = new int[terrainSize, terrainHeight, terrainSize];
        
        //create helper blocks
        UpdataHelperBlocks();

    }

    public void SetMap(int [,,] newMap)
    {
        Map3d = newMap;
        // Only the first axis sets terrainSize, and NewMap builds both x and z from it, so a later
        // NewMap always yields a square map.
        terrainSize = Map3d.GetLength(0);
        terrainHeight = Map3d.GetLength(1);

        // The chunk size only ever shrinks here; loading a larger map later does not raise it
        // again.
        if (terrainSize < tiledTerrain.chunkSize)
        {
            tiledTerrain.chunkSize = terrainSize;
        }

        UpdataHelperBlocks();
    }

    public void NewMap()
    {
        int[,,] newMap = new int[terrainSize, terrainHeight, terrainSize];
        SetMap(newMap);
    }


    /// <summary>
    /// Rebuilds every helper block from Map3d on each call, then rebuilds the terrain chunks.
    /// </summary>
    public void UpdataHelperBlocks()
    {

        
        //uses map data to create a representation of the floor

        //find and clean up prefious helper blocks
        foreach (Transform child in transform)
        {
            // Destroy takes effect at the end of the frame, so removing children here does not
            // disturb the loop.
            if (child.gameObject.name == "HelperRoot")
            {
                Destroy(child.gameObject);
            }
        }

        helperRoot = new GameObject();
        helperRoot.name = "HelperRoot";
        helperRoot.transform.parent = transform;


        int xLength = Map3d.GetLength(0);
        int yLength = Map3d.GetLength(1);
        int zLength = Map3d.GetLength(2);



        //loop though all blocks
        for (int z = 0; z < zLength; z++)
        {
            for (int y = 0; y < yLength; y++)
            {
                for (int x = 0; x < xLength; x++)
                {

                    //scale up tile lengths
                    var totalWidth = xLength * VOXEL_WORLD_SCALE;
                    var halfTotalWidth = totalWidth / 2;

                    //create base blocks
                    if (y == 0 && Map3d[x, y, z] == 0)
                    {
                        // With xLength 4 the total width is 40 and the half is 20, so x 0 sits at
                        // -10 and x 3 at 20, while z 0 sits at 10 and z 3 at -20.
                        Vector3 tempPos = new Vector3(
                            (x + 1) * VOXEL_WORLD_SCALE - halfTotalWidth,
                            0.1f,
                            (z + 1) * -VOXEL_WORLD_SCALE + halfTotalWidth
                            
                            );

                        var blockTest = Instantiate(baseTile, tempPos, Quaternion.identity);
                        blockTest.transform.parent = helperRoot.transform;
                        TilePlacementHelper placementHelper = blockTest.GetComponent<TilePlacementHelper>();
                        // The click handler reads this back to know which map cell was hit.
                        placementHelper.tilePostion = new int[3] { x, y, z };

                        //each block remembers its position

                    }


                    //create 3D blocks
                    if (y >= 0 && Map3d[x, y, z] >= 1)
                    {
                        // Each layer rises by 2.5; for example y 2 gives 2 * 2.5 + 1.25 = 6.25.
                        Vector3 tempPos = new Vector3(
                           (x + 1) * VOXEL_WORLD_SCALE - halfTotalWidth,
                           y * VOXEL_HEIGHT_SCALE + 1.25f,
                           (z + 1) * -VOXEL_WORLD_SCALE + halfTotalWidth
                            );


                        var blockTest = Instantiate(mainTile, tempPos, Quaternion.identity);
                        blockTest.transform.parent = helperRoot.transform;

                        TilePlacementHelper placementHelper = blockTest.GetComponent<TilePlacementHelper>();
                        placementHelper.tilePostion = new int[3] { x, y, z };


                    }


                }
            }


        }

        CreateChunks();

    }

    void CreateChunks()
    {
        ////second part of the chunk tile creation

        tiledTerrain.Map3d = Map3d;

        int[] chunkCount = tiledTerrain.getChunkCount();
        // For counts of 2 and 3 this gives 6 chunks, built with indices 0 to 5.
        int totalChunks = chunkCount[0] * chunkCount[1];

        Destroy(mapRoot);
        mapRoot = new GameObject();
        mapRoot.name = "MapRoot";



        //create all the needed chunks based on the translated map3d data
        for (int j = 0; j < totalChunks; j++)
        {
            var tempChunk = tiledTerrain.TerrainChunkUpdater(j);
            tempChunk.transform.parent = mapRoot.transform; 
        }



    }

    void GetClicks()
    {

        if (editMode)
        {

            bool placeRemove = false;
            bool hasClicked = false;

            // Keys are polled while held; if several are held, the last check wins, so 3 beats 2
            // beats 1.
            if (Input.GetKey(KeyCode.Alpha1))
            {
                tileSet = 1;
            }

            if (Input.GetKey(KeyCode.Alpha2))
            {
                tileSet = 2;
            }

            if (Input.GetKey(KeyCode.Alpha3))
            {
                tileSet = 3;
            }

            if (Input.GetMouseButtonDown(0))
            {
                //placeRemove true if LMB is clicked
                placeRemove = true;
                hasClicked = true;
            }

            // Checked after the left button, so if both buttons go down in the same frame the
            // click removes.
            if (Input.GetMouseButtonDown(1))
            {
                placeRemove = false;
                hasClicked = true;
            }


            //if we clicked somewhere (either right or left
            if (hasClicked)
            {
             
                //fire a ray from the camera position to the pointing position
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                {



                    GameObject hitObj = hit.collider.gameObject;

                    if (hitObj != null) //check if anything was clicked
                    {
                        TilePlacementHelper placeHelpParent = hitObj.GetComponentInParent<TilePlacementHelper>();
                        // Hits on anything without a TilePlacementHelper up its hierarchy are
                        // ignored.
                        if (!placeHelpParent)
                        {
                            //do nothing if clicked is not a placement parent
                            return;
                        }

                        //position of the clicked block
                        var clickedTile = placeHelpParent.tilePostion;

                        //check if we should place a block at an offset based on the side we hit

                        var hitDirector = hitObj.GetComponent<collisionDirectionHelper>();
                        var direction = hitDirector.hitDirection;

                        Debug.Log("Direction" + direction);

                        int x = clickedTile[0];
                        int y = clickedTile[1];
                        int z = clickedTile[2];

                        //depending on the direction, choose the position to place the new block


                        if (direction == collisionDirectionHelper.HitDirection.left && z >= 1)
                        {
                            z--;
                        }

                        if (direction == collisionDirectionHelper.HitDirection.right && z < Map3d.GetLength(2) - 1)
                        {
                            z++;
                        }

                        // A base helper sits on an empty ground cell, so its Map3d value is 0 and
                        // a top click places the block in that same cell instead of above it.
                        if (direction == collisionDirectionHelper.HitDirection.top && Map3d[x, y, z] >= 1 && y < Map3d.GetLength(1) - 1)
                        {
                            y++;
                        }

                        if (direction == collisionDirectionHelper.HitDirection.bottom && y >= 1)
                        {
                            y--;
                        }

                        if (direction == collisionDirectionHelper.HitDirection.back && x >= 1)
                        {
                            x--;
                        }

                        if (direction == collisionDirectionHelper.HitDirection.front && x < Map3d.GetLength(0) - 1)
                        {
                            x++;
                        }


                        //if mouse clicked LMB, then placeRemove == true and we place a block
                        if (placeRemove)
                        {                       

                            // When an edge check blocks the offset, the new tile goes into the
                            // clicked cell's coordinates.
                            Map3d[x, y, z] = tileSet;
                        }
                        else //else we remove a block
                        {
                            // Removal clears the clicked cell itself, never the neighbour the hit
                            // side would point to.
                            Map3d[clickedTile[0], clickedTile[1], clickedTile[2]] = 0;
                        }

                        //update map with new changes
                        UpdataHelperBlocks();

                        //create chunks based on translated map3d data
                        CreateChunks();

                      

                        Debug.Log("Clicked object is at: "
                           + clickedTile[0]
                           + "," + clickedTile[1]
                           + "," + clickedTile[2]
                                    );

                    }
                }

            }

        }
    }


    void Update()
    {

        // Any change of the flag in either direction starts a fresh map, so toggling it again
        // clears the map again; because oldNewMap starts false, a flag already true at start
        // clears the map on the first frame.
        if (oldNewMap != newMap)
        {
            NewMap();
            oldNewMap = newMap;
        }

        GetClicks();



    }
}
