/*
 * Drives a ProceduralMeshNode under ProceduralMeshNodeTree from inspector toggles that LateUpdate
 * polls each frame. Create builds the node's factory with randomSeed; regen does the same if not
 * yet built, then applies the growth style chosen in mainStyle. Each toggle is cleared once
 * handled, acting as a one-shot button, and created stops the factory from being built twice.
 */
using UnityEngine;
using System;

public class ProceduralMeshNodeTester : MonoBehaviour
{
    public GameObject ProceduralMeshNodeTree;

    public enum style { Default, Baby, Dormant, Adult }
    public style mainStyle;

    //REGEN
    public int randomSeed = 12345;
    public bool regen;
    public bool create;

    public bool SaveMesh;
	public bool ExportMeshOBJ;

    /// <summary>
    /// Set by Go, then replaced in rebuild, which also searches inactive children, so the two may
    /// pick different nodes.
    /// </summary>
    private ProceduralMeshNode testProceduralMeshNode;
    private bool created;


    private void Start() { }

	void Awake ()
	{
        // Clears toggles saved ticked in the scene so none fires on the first frame.
        regen = false;
        create = false;

        SaveMesh = false;
        ExportMeshOBJ = false;
    }

    private void Go()
    {
       testProceduralMeshNode = ProceduralMeshNodeTree.GetComponentInChildren<ProceduralMeshNode>();

        // Unity's object test: false when no active node exists, so createFactory is skipped.
        if(testProceduralMeshNode)
        {
            testProceduralMeshNode.createFactory(randomSeed,FactoryStageDefinition.GrowthStage.Default, true);
        }
    }

    private void rebuild(int seed)
    {
        ProceduralMeshNode[] pmnArray = ProceduralMeshNodeTree.GetComponentsInChildren<ProceduralMeshNode>(true);
        testProceduralMeshNode = pmnArray[0];

        switch (mainStyle)
        {
            case style.Default:
                testProceduralMeshNode.SetToDefault(false, true);
                break;
            case style.Baby:
                testProceduralMeshNode.SetToBaby(false, true);
                break;
            case style.Dormant:
                testProceduralMeshNode.SetToDormant(false, true);
                break;
            case style.Adult:
                testProceduralMeshNode.SetToAdult(false, true);
                break;
        }

    }

    //================================================================

    private void saveOBJ(String assetName)
    {
    }

    //================================================================

    private void saveMesh(String assetName)
    {}
	//================================================================



	// Update is called once per frame
	void LateUpdate ()
    {
        if (create)
        {
            if (!created)
            {
                Go();
                created = true;
            }
            create = false;
        }

        if(regen)
        {
            // Ticking regen alone still builds the factory once before restyling.
            if (!created)
            {
                Go();
                created = true;
            }
            rebuild(randomSeed);
            regen = false;
        }

        if (SaveMesh)
        {
            saveMesh("TempProcMesh");
            SaveMesh = false;
        }
		if (ExportMeshOBJ)
		{
			saveOBJ("TempProcMesh");
			ExportMeshOBJ = false;
		}

	}
}
