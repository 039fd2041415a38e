/*
 * Manages one square terrain chunk: showing and hiding it, building its collider and scatter,
 * playing burn and fade effects on scatter where the entanglement field reaches, and merging loose
 * objects into one combined mesh per material. Show puts the chunk on TerrainManager's collider
 * list, CalculateCollider then puts it on the scatter list, and Scatter rebuilds scatter only when
 * ReScatter is set. Setting CheckForScatterBurn opens a five-second window in which Update starts
 * the CheckScatterBurn coroutine, which queues effects. UpdateScatterEffect then advances those
 * effects each frame until each finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;


public class TerrainChunk : MonoBehaviour
{
	/// <summary>
	/// Inspector switch read only in Update; it is a separate flag from the ReScatter property that
	/// Scatter checks.
	/// </summary>
	public bool reScatter = true;

	public bool ReScatter { get; set; }

	/// <summary>
	/// Set by Show when a burned chunk returns while the entanglement field has no updates in
	/// progress; Update consumes it to force one rebuild of the scatter.
	/// </summary>
	private bool needToReScatter = false;
	bool burned = false;

	public int xGridPos;
	public int zGridPos;
	public float size;
	public int id;

	public Vector3 pos;


	/// <summary>
	/// Layer indices passed to ScatterManager.AddScatterToObject; Scatter overwrites all three from
	/// TerrainManager when forceScatterIndexSize is on.
	/// </summary>
	[HideInInspector]
	public int scatterListIndex = -1;

	[HideInInspector]
	public int sludgeListIndex = -1;

	[HideInInspector]
	public int objectListIndex = -1;

	// used when reloading the heroTile
	[HideInInspector]
	public int scatterPrefabIndex = -1;

	[HideInInspector]
	public int sludgePrefabIndex = -1;

	[HideInInspector]
	public int objectPrefabIndex = -1;

	public bool hasCollider;

	/// <summary>
	/// Keeps Show from adding the chunk to TerrainManager's collider list more than once.
	/// </summary>
	public bool onColliderList = false;

	public bool onScatterList = false;

	public List<GameObject> scatterPrefabRefs = new List<GameObject>();

	public List<ScatterObjectData> scatterObjectList = new List<ScatterObjectData>();

	public List<ScatterObjectData> updatingScatterObjectList = new List<ScatterObjectData>();

	private bool shouldUpdateScatter = false;

	public List<GameObject> genericObjects = new List<GameObject>();

	private readonly List<IPoco> pocoSpawnMarkers = new List<IPoco>();

	public List<GameObject> heroTileDefinedObjects = new List<GameObject>();

	public GameObject heroPrefab;

	public HeroTileDefinitionData heroTileRef;

	/// <summary>
	/// Cached by GetBounds; boundsSet stays false until a MeshFilter is found, so a chunk without a
	/// mesh keeps retrying.
	/// </summary>
	private Bounds bounds;

	private bool boundsSet;

	private void OnDisable()
	{
	}

	/// <summary>
	/// Builds a box from the mesh's X/Z footprint and a fixed 50-unit height starting at pos.y,
	/// e.g. a 64×64 mesh at pos (0,0,0) gives centre (0,25,0), size (64,50,64). Without a
	/// MeshFilter it returns an empty Bounds at the origin.
	/// </summary>
	public Bounds GetBounds()
	{
		if (!boundsSet)
		{
			MeshFilter mesh = GetComponentInChildren<MeshFilter>();
			if (mesh)
			{
				Vector3 boundsHeightOffset = new Vector3(0, 25f, 0);
				Vector3 size = new Vector3(mesh.sharedMesh.bounds.size.x, 50f, mesh.sharedMesh.bounds.size.z);
				bounds = new Bounds(pos + boundsHeightOffset, size);
				boundsSet = true;
			}
			else
			{
				bounds = new Bounds();
			}
		}
		return bounds;
	}

	/// <summary>
	/// Time left in the burn-check window, counted down in Update.
	/// </summary>
	private bool checkForScatterBurn = false;
	private float scatterCheckTimeOut = 0;

	[HideInInspector]
	public bool CheckForScatterBurn
	{
		get
		{ return checkForScatterBurn; }

		// Setting true re-arms the window to 5 seconds and lets Update start a new check; at a
		// 0.02 s frame time that is about 250 frames. Setting false ends it at once.
		set
		{
			if (value)
			{
				checkForScatterBurn = true;
				canKickOffScatterBurn = true;
				scatterCheckTimeOut = 5;
			}
			else
			{
				checkForScatterBurn = false;
				scatterCheckTimeOut = 0;
			}
		}
	}

	/// <summary>
	/// Returns only the markers whose GameObject currently exists, so hidden or unspawned markers
	/// are left out.
	/// </summary>
	public List<GameObject> GetLocalGameObjects()
	{
		List<GameObject> gos = new List<GameObject>();

		foreach (IPoco poco in pocoSpawnMarkers)
		{
			if (poco.GameObject)
			{
				gos.Add(poco.GameObject);
			}
		}

		return gos;
	}


	/// <summary>
	/// Show the GameObjects on this TerrainChunk
	/// </summary>
	public void Show()
	{
		gameObject.SetActive(true);
		ShowPoco();

		if (!onColliderList)
		{
			TerrainManager.Instance().chunksNeedingColliders.Add(this);
			onColliderList = true;
		}
		// Setting the property again while a check is running restarts the 5-second window and
		// re-enables kicking off a new check.
		if (CheckForScatterBurn)
		{
			CheckForScatterBurn = true;
		}
		Scatter();
		// A chunk that was burned gets its scatter rebuilt on the next Update, but only while the
		// field reports no updates in progress; otherwise burned stays set for a later Show.
		if (burned && EntanglementField.Instance().noUpdatesinProgress)
		{
			burned = false;
			needToReScatter = true;
		}
	}

	/// <summary>
	/// This process creates the scatter on the terrain
	/// each scatter object has a relevant index finding the relevant added data.
	/// </summary>
	public void Scatter()
	{
		// Runs only when the property is set and clears it afterwards, so repeated Show calls do
		// not rebuild scatter that already exists.
		if (ReScatter)
		{
			// destroy any scatter on this chunk
			DestroyScatter();
			// forcing scatter, index from state - i.e need to add quarry objects to all chunks on this iteration.
			if (TerrainManager.Instance().forceScatterIndexSize)
			{
				scatterListIndex = TerrainManager.Instance().ScatterIndex;
				sludgeListIndex = TerrainManager.Instance().SludgeIndex;
				objectListIndex = TerrainManager.Instance().ObjectIndex;
			}

			// Old scatter is destroyed first, because the manager adds fresh ScatterObjectData
			// entries to this chunk.
			ScatterManager.Instance().AddScatterToObject(gameObject, scatterListIndex, sludgeListIndex, objectListIndex);
			ReScatter = false;
		}

	}

	/// <summary>
	/// Adds to the Scatter List
	/// 
	/// A scatter object should be a combined mesh
	/// with a gameobject attached that represents the 
	/// Scatter light.
	/// </summary>
	/// <param name="scatterData"></param>
	public void AddScatterObject(ScatterObjectData scatterData)
	{
		scatterObjectList.Add(scatterData);
	}



	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	void UpdateStatus()
	{
	}

	// Update is called once per frame
	public void Update()
	{	
		// Both the inspector switch and the pending flag must be set; the flag is cleared first so
		// the rebuild happens once.
		if (reScatter && needToReScatter)
		{
			needToReScatter = false;
			ReScatter = true;
			Scatter();
		}

		// Read once so one frame's start and countdown use the same value even if the setter
		// changes it midway.
		bool checkScatter = CheckForScatterBurn;

		// canKickOffScatterBurn stays false while a coroutine runs, which keeps checks from
		// overlapping.
		if (canKickOffScatterBurn)
		{
			if (checkScatter)
			{
				canKickOffScatterBurn = false;
				StartCoroutine(CheckScatterBurn());
			}
		}

		if (checkScatter)
		{
			scatterCheckTimeOut -= Time.deltaTime;
			if (scatterCheckTimeOut <= 0)
			{
				CheckForScatterBurn = false;
			}
		}

		if (shouldUpdateScatter)
		{
			UpdateScatterEffect();
		}
	}



	/// <summary>
	/// Tests every position of every scatter entry against the entanglement field. It yields after
	/// each entry, spreading the work over frames, then allows the next check to start.
	/// </summary>
	IEnumerator CheckScatterBurn()
	{
		for (int i = 0; i < scatterObjectList.Count; i++)
		{
			ScatterObjectData scatterData = scatterObjectList[i];
			foreach (Vector3 objectPosition in scatterData.objectPositions)
			{
				if (EntanglementField.Instance().IsEntangled(objectPosition))
				{
					// Sludge-only scatter burns in where entangled, sludge-intolerant scatter
					// fades out, and fade-in entries fade regardless of entanglement.
					if (scatterData.tolerance == MegaScatterLayer.sludgeTolerance.OnlyAllowedInSludge && !scatterData.fadeIn)
					{
						// we have scatter that animates in with entanglement
						ActivateScatterBurn(scatterData, objectPosition);
					}
					else if (scatterData.tolerance == MegaScatterLayer.sludgeTolerance.NotAllowedInSludge)
					{
						// we have scatter that animates out with entanglement
						ActivateScatterFade(scatterData, objectPosition);
					}
				}
				if (scatterData.fadeIn)
				{
					// scatter fade in mode - this might have created when leaving war mode or rewound from restoring a cure.
					ActivateScatterFade(scatterData, objectPosition);
				}
			}
			yield return null;
		}
		canKickOffScatterBurn = true;
	}

	bool canKickOffScatterBurn = true;

	/// <summary>
	/// The effectActive guard gives each entry at most one running effect. The chunk is still
	/// marked burned even when the effect was already active.
	/// </summary>
	public void ActivateScatterBurn(ScatterObjectData scatterData, Vector3 objectPosition)
	{
		if (!scatterData.effectActive)
		{
			scatterData.effectActive = true;
			scatterData.effectComplete = false;

			MeshRenderer mesh = scatterData.scatterMeshObj.GetComponent<MeshRenderer>();
			if (mesh)
			{
				// Reading mesh.material gives this renderer its own material instance, so the
				// shader swap leaves other users of the shared material alone.
				Material material = mesh.material;
				material.shader = Shader.Find("Selvavik/BurningSludge");

				Texture2D ramp = (Texture2D)(Resources.Load("BurnColourRamp"));

				material.SetTexture("_texRamp", ramp);
				mesh.material = material;
			}
			PFXPoolManager.Instance().PlayPurpleSmoke(objectPosition);
			AddScatterToUpdate(scatterData);
		}
		burned = true;
	}

	private void AddScatterToUpdate(ScatterObjectData sData)
	{
		updatingScatterObjectList.Add(sData);
		shouldUpdateScatter = true;
	}

	/// <summary>
	/// The shared material is saved before mesh.material creates an instance, so
	/// UpdateScatterEffect can put the original back. Entries without a MeshRenderer are marked
	/// active but never queued.
	/// </summary>
	public void ActivateScatterFade(ScatterObjectData scatterData, Vector3 objectPosition)
	{
		if (!scatterData.effectActive)
		{
			scatterData.effectActive = true;
			scatterData.effectComplete = false;

			MeshRenderer mesh = scatterData.scatterMeshObj.GetComponent<MeshRenderer>();
			if (mesh)
			{
				scatterData.scatterMeshObj.SetActive(true);

				scatterData.backupSharedMaterial = mesh.sharedMaterial;

				Material material = mesh.material;
				material.shader = Shader.Find("Selvavik/AlphaInOut");

				mesh.material = material;
				AddScatterToUpdate(scatterData);
			}
		}
	}

	/// <summary>
	/// Advances each active effect by effectT = elapsed / totalEffectTime, e.g. 0.5 s of a 2 s
	/// effect gives 0.25, fed to the shader as _EffectAmount. At 1 the entry is finished and
	/// dropped from the update list.
	/// </summary>
	public void UpdateScatterEffect()
	{
		List<ScatterObjectData> removalList = null;
		for (int i = 0; i < updatingScatterObjectList.Count; i++)
		{
			ScatterObjectData sData = updatingScatterObjectList[i];
			if (sData.effectActive && !sData.effectComplete)
			{
				sData.elapsedEffectTime += Time.deltaTime;
				sData.effectT = sData.elapsedEffectTime / sData.totalEffectTime;
				MeshRenderer mesh = sData.scatterMeshObj.GetComponent<MeshRenderer>();
				if (mesh)
				{
					Material material = mesh.material;
					material.SetFloat("_EffectAmount", sData.effectT);
				}
				if (sData.effectT >= 1)
				{
					sData.effectComplete = true;                    

					// Burned-in sludge scatter ends hidden, while faded scatter gets its saved
					// shared material back.
					if (sData.tolerance == MegaScatterLayer.sludgeTolerance.OnlyAllowedInSludge && !sData.fadeIn)
					{
						sData.scatterMeshObj.SetActive(false);
					}
					else if (sData.tolerance == MegaScatterLayer.sludgeTolerance.NotAllowedInSludge)
					{
						if (mesh)
						{
							mesh.sharedMaterial = sData.backupSharedMaterial;
						}
					}
					// Fade-in entries are reset to their idle state so a later check can run them
					// again.
					if (sData.fadeIn)
					{
						if (mesh)
						{
							mesh.sharedMaterial = sData.backupSharedMaterial;
						}
						sData.effectActive = false;
						sData.effectComplete = false;
						sData.effectT = 0;
						sData.elapsedEffectTime = 0;
						sData.fadeIn = false;
					}
					if (removalList == null) removalList = new List<ScatterObjectData>();
					removalList.Add(sData);

				}
			}
		}
		// Removal happens after the loop so the list is not changed while it is walked; Except
		// also drops duplicate entries. Per-frame updates stop once the list is empty.
		if (removalList != null)
		{
			updatingScatterObjectList = updatingScatterObjectList.Except(removalList).ToList();
			if (updatingScatterObjectList.Count == 0)
			{
				shouldUpdateScatter = false;
			}
		}
	}

	/// <summary>
	/// Hides the local objects and deactivates this TerrainChunk.
	/// </summary>
	public void Hide()
	{
		DestroyLocalObjects();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Destroys every scatter mesh and empties both lists, which also drops any effect still
	/// running.
	/// </summary>
	private void DestroyScatter()
	{
		foreach (ScatterObjectData scatterData in scatterObjectList)
		{
			Destroy(scatterData.scatterMeshObj);
		}
		scatterObjectList.Clear();
		updatingScatterObjectList.Clear();
	}

	/// <summary>
	/// Each marker's object is moved into this chunk's scene after it is shown.
	/// </summary>
	public void ShowPoco()
	{
		foreach (IPoco poco in pocoSpawnMarkers)
		{
			poco.Show();
			if (poco.GameObject)
			{
				SceneManager.MoveGameObjectToScene(poco.GameObject, gameObject.scene);
			}
		}
	}

	public void DestroyLocalObjects()
	{

		foreach (IPoco poco in pocoSpawnMarkers)
		{
			poco.Hide();
		}
	}

	/// <summary>
	/// Copies the mesh from the TerrainCollider's object into the chunk's MeshCollider and removes
	/// the TerrainCollider. hasCollider makes this happen once, and the chunk then joins
	/// TerrainManager's scatter list.
	/// </summary>
	public void CalculateCollider()
	{
		if (!hasCollider)
		{
			TerrainCollider terrainCollider = GetComponentInChildren<TerrainCollider>(true);
			MeshFilter meshFilter = terrainCollider.GetComponent<MeshFilter>();
			MeshCollider meshCollider = GetComponentInChildren<MeshCollider>(true);
			SelvavikUtil.StartTrace();

			meshCollider.sharedMesh = meshFilter.sharedMesh;

			SelvavikUtil.EndTrace();

			Destroy(terrainCollider);

			hasCollider = true;

			TerrainManager.Instance().chunksNeedingScatter.Add(this);
		}
	}

	public bool showNormals = false;

	/// <summary>
	/// Sorts objects by material name and walks the sorted list in runs of equal names, each run
	/// becoming one combined, unlit-probe, shadowless object. Objects that carry a MeshCollider get
	/// their own collider object, and their run gets no LOD group. Every source object is destroyed
	/// and the list cleared. Objects whose materials only share a name land in one run with the
	/// first object's material.
	/// </summary>
	public void CombineGenericObjects()
	{
		if (genericObjects == null || genericObjects.Count == 0)
		{
			return;
		}

		genericObjects.Sort(GenObjMaterialSort);

		int genObjCount = 0;

		string materialName = genericObjects[0].GetComponentInSelfOrChildren<Renderer>().sharedMaterial.name;

		do // a loop through the genericObjects by material grouping
		{
			bool useLODGroup = true;
			float occlusionSize = 0.5f;
			bool materialChange = false;

			GameObject combinedGameObject = new GameObject();
			combinedGameObject.name = "GenGO_" + materialName;

			List<CombineInstance> combine = new List<CombineInstance>();
			Material sharedMaterial = genericObjects[genObjCount].GetComponentInSelfOrChildren<Renderer>().sharedMaterial;
			do // a loop through the genericObjects flipping into materialChange mode.
			{
				MeshFilter objectMeshFilter = genericObjects[genObjCount].GetComponentInSelfOrChildren<MeshFilter>();
				CombineInstance ci = new CombineInstance();
				ci.mesh = objectMeshFilter.sharedMesh;
				ci.transform = objectMeshFilter.transform.localToWorldMatrix;
				combine.Add(ci);

				// if the mesh on genericObjects also has a mesh collider - instance it under the extra child object container and resite it.
				if (genericObjects[genObjCount].GetComponentInSelfOrChildren<MeshCollider>())
				{
					GameObject meshColliderObject = new GameObject();
					meshColliderObject.name = combinedGameObject.name + "_COL" + genObjCount;
					MeshCollider fromCollider = genericObjects[genObjCount].GetComponentInSelfOrChildren<MeshCollider>();
					MeshCollider toCollider = meshColliderObject.AddComponent<MeshCollider>();
					toCollider.sharedMesh = fromCollider.sharedMesh;
					meshColliderObject.transform.position = objectMeshFilter.transform.position;
					meshColliderObject.transform.rotation = objectMeshFilter.transform.rotation;
					meshColliderObject.transform.localScale = objectMeshFilter.transform.localScale;
					meshColliderObject.transform.parent = transform;
					useLODGroup = false;
				}
				Destroy(genericObjects[genObjCount]);


				genObjCount++;

				// The sentinel name ends the final run when the list runs out.
				string nextMatName = (genObjCount < genericObjects.Count ? genericObjects[genObjCount].GetComponentInSelfOrChildren<Renderer>().sharedMaterial.name : "EndOfLine");

				if (materialName != nextMatName) // so we've hit the end of a cycle, materials have changed.
				{
					materialName = nextMatName;
					materialChange = true; // get us to break this loop and do the processing on this block.
					AddMeshRendererToCombinedGameObject(sharedMaterial, combinedGameObject);
					combinedGameObject.gameObject.AddComponent<MeshFilter>();
					combinedGameObject.transform.GetComponent<MeshFilter>().mesh = new Mesh();
					combinedGameObject.transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine.ToArray());
					combinedGameObject.transform.gameObject.SetActive(true);
					combinedGameObject.transform.parent = transform;
					if (useLODGroup)
					{
						OptimisationUtil.AddBasicLODGroupToObject(combinedGameObject, occlusionSize);
					}
				}

			} while (!materialChange);


		} while (genObjCount < genericObjects.Count);
		genericObjects.Clear();
	}


	/// <summary>
	/// Shadows and both probe types are switched off on every combined renderer.
	/// </summary>
	private static void AddMeshRendererToCombinedGameObject(Material sharedMaterial, GameObject combinedGameObject)
	{
		MeshRenderer mr = combinedGameObject.AddComponent<MeshRenderer>();
		mr.material = sharedMaterial;
		mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		mr.receiveShadows = false;
		mr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
		mr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
	}

	/// <summary>
	/// Orders by material name so equal materials sit next to each other for the run detection in
	/// CombineGenericObjects.
	/// </summary>
	private static int GenObjMaterialSort(GameObject g1, GameObject g2)
	{
		string g1Name = g1.GetComponentInSelfOrChildren<Renderer>().sharedMaterial.name;
		string g2Name = g2.GetComponentInSelfOrChildren<Renderer>().sharedMaterial.name;

		return string.Compare(g1Name, g2Name);
	}

	#region POCO

	/// <summary>
	/// The marker is told about its new chunk before it is listed; adding the same marker twice
	/// lists it twice.
	/// </summary>
	public void AddLocalPoco(IPoco poco)
	{
		poco.OnChunkChange(this);
		pocoSpawnMarkers.Add(poco);
	}

	/// <summary>
	/// Clears the marker's chunk and removes every listed occurrence of it.
	/// </summary>
	public void RemovePoco(IPoco poco)
	{
		poco.OnChunkChange(null);
		pocoSpawnMarkers.RemoveAll(p => p == poco);
	}

	public bool ContainsPoco(IPoco poco)
	{
		return pocoSpawnMarkers.FindAll(p => p == poco).Count > 0;
	}
	#endregion

	/// <summary>
	/// Parents the object under the chunk until CombineGenericObjects merges and destroys it.
	/// </summary>
	public void AddGenericObject(GameObject obj)
	{
		genericObjects.Add(obj);
		obj.transform.parent = transform;
	}

	/// <summary>
	/// Empties the marker list without calling OnChunkChange on the markers.
	/// </summary>
	public void FirstTimeSaveComplete()
	{
		pocoSpawnMarkers.Clear();
	}

	/// <summary>
	/// Calls compile only when TERRAIN_CHUNK_DEBUG is defined.
	/// </summary>
	[System.Diagnostics.Conditional("TERRAIN_CHUNK_DEBUG")]
	private void Log(string s)
	{
		Debug.Log("#chunk#" + s);
	}

	/// <summary>
	/// GetBounds is called first so the cached box exists before it is drawn.
	/// </summary>
	void OnDrawGizmos()
	{
		if (TerrainManager.Instance().showChunkBounds)
		{
			GetBounds();
			Gizmos.DrawWireCube(bounds.center, bounds.size);
		}
	}

	/// <summary>
	/// With showNormals on, draws each vertex normal in white, edge normals at twice length (top
	/// red, right green, bottom yellow, left blue) and one normal per corner at four times length.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		Mesh mesh = GetComponentInChildren<MeshFilter>().sharedMesh;
		Vector3[] verts = mesh.vertices;
		Vector3[] normals = mesh.normals;

		if (showNormals && verts != null)
		{
			Gizmos.color = Color.white;
			for (int i = 0; i < verts.Length; i++)
			{
				Gizmos.DrawRay(verts[i], normals[i]);
			}

			TerrainEdgeVerts terrainEdgeVerts = GetComponentInChildren<TerrainEdgeVerts>();
			//  Top
			Gizmos.color = Color.red;
			for (int i = 0; i < terrainEdgeVerts.Top.Count; i++)
			{
				Gizmos.DrawRay(terrainEdgeVerts.Top[i].vert, terrainEdgeVerts.Top[i].normal * 2);
			}

			//  Right
			Gizmos.color = Color.green;
			for (int i = 0; i < terrainEdgeVerts.Right.Count; i++)
			{
				Gizmos.DrawRay(terrainEdgeVerts.Right[i].vert, terrainEdgeVerts.Right[i].normal * 2);
			}

			//  Bottom
			Gizmos.color = Color.yellow;
			for (int i = 0; i < terrainEdgeVerts.Bottom.Count; i++)
			{
				Gizmos.DrawRay(terrainEdgeVerts.Bottom[i].vert, terrainEdgeVerts.Bottom[i].normal * 2);
			}

			//  Left
			Gizmos.color = Color.blue;
			for (int i = 0; i < terrainEdgeVerts.Left.Count; i++)
			{
				Gizmos.DrawRay(terrainEdgeVerts.Left[i].vert, terrainEdgeVerts.Left[i].normal * 2);
			}

			//  Corners
			Gizmos.color = Color.red;
			Gizmos.DrawRay(terrainEdgeVerts.TopLeftCorner[0].vert, terrainEdgeVerts.TopLeftCorner[0].normal * 4);

			Gizmos.color = Color.green;
			Gizmos.DrawRay(terrainEdgeVerts.TopRightCorner[0].vert, terrainEdgeVerts.TopRightCorner[0].normal * 4);

			Gizmos.color = Color.yellow;
			Gizmos.DrawRay(terrainEdgeVerts.BottomRightCorner[0].vert, terrainEdgeVerts.BottomRightCorner[0].normal * 4);

			Gizmos.color = Color.blue;
			Gizmos.DrawRay(terrainEdgeVerts.BottomLeftCorner[0].vert, terrainEdgeVerts.BottomLeftCorner[0].normal * 4);
		}
	}

}
