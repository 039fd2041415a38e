/*
 * Fills a terrain chunk with generated scatter in three stages: objects, then normal scatter, then
 * sludge. Each stage lays a square grid of prefab instances over the chunk. For every instance,
 * the MegaScatterMesh components inside it are re-scattered onto the chunk's mesh collider. Their
 * output is moved under the chunk and registered with it, and the instance itself is then
 * destroyed. The three coroutines all start in the same call and run in order by sharing
 * scatterStage. readyToScatter blocks new requests until the sludge stage finishes.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;



public class ScatterManager : MonoBehaviour
{
	/// <summary>
	/// Cached by Instance(); every grid cell goes back through Instance() to process its spawned
	/// prefab.
	/// </summary>
	private static ScatterManager mInstance;



	/// <summary>
	/// Multiplies half of a list's numberOfScatters to give the number of grid cells per side.
	/// </summary>
	public float divisionsFactor = 1;



	public bool addLOD = true;

	/// <summary>
	/// Passed to OptimisationUtil.AddBasicLODGroupToObject for each generated mesh, but only while
	/// addLOD is true.
	/// </summary>
	public float scatterLODpercentage = .5f;


	/// <summary>
	/// Cleared when a chunk request starts and set again only at the end of ScatterSludge. Requests
	/// made in between are dropped, not queued.
	/// </summary>
	[HideInInspector]
	public bool readyToScatter = true;

	/// <summary>
	/// 0 while objects are placed, 1 once they are done, and 2 once normal scatter is done. The
	/// later coroutines spin on this value.
	/// </summary>
	int scatterStage;

	/// <summary>
	/// Grid layout for one stage. xPos and zPos are the centre of the current cell and are advanced
	/// as the coroutine walks the grid.
	/// </summary>
	public struct DivisionData
	{
		public int divisions;

		public float offset;

		public float halfOffset;

		public float xPos;

		public float zPos;

		public ScatterList list;

		public TerrainChunk chunk;

		public GameObject go;
	}

	public static ScatterManager Instance()
	{
		// Caches the first ScatterManager found in the scene; the lookup only runs again while the
		// cached reference is null or destroyed.
		return mInstance ? mInstance : (mInstance = FindObjectOfType<ScatterManager>());
	}

	public ScatterData ScatterDefinitionData { get; set; }

	/// <summary>
	/// A negative index picks a random entry of ScatterDefinitionData.scatterList for that stage.
	/// The chosen index is stored on the chunk.
	/// </summary>
	public void AddScatterToObject(GameObject go, int p_scatterIndex = -1, int p_sludgeIndex = -1, int p_objectIndex = -1)
	{
		if (!readyToScatter)
		{
			return;
		}

		readyToScatter = false;
		scatterStage = 0;

		TerrainChunk chunk = go.GetComponent<TerrainChunk>();
		// Read before the chunk is forced active, so ScatterSludge can put the chunk back into its
		// earlier state at the very end.
		var wasChunkActiveAndEnabled = chunk.isActiveAndEnabled;

		chunk.gameObject.SetActive(true);


		DivisionData divData = new DivisionData();






		/*
		 * OBJECTS
		 */

		int objectIndex = p_objectIndex <= -1 ? Random.Range(0, ScatterDefinitionData.scatterList.Count) : p_objectIndex;
		chunk.objectListIndex = objectIndex;
		ScatterList objectList = ScatterDefinitionData.scatterList[objectIndex];

		// Example: numberOfScatters 10 and divisionsFactor 1 give CeilToInt(5) = 5 cells per side.
		// With size 100 and pos.x = 0, the offset is 20 and the first cell centre is x = -50 + 10
		// = -40, z = pos.z + 40. With zero scatters, divisions is 0, so the loops are skipped and
		// the stage still advances.
		int objectDivisions = Mathf.CeilToInt((objectList.numberOfScatters * .5f) * divisionsFactor);
		float objectOffset = chunk.size / objectDivisions;
		float objectHalfOffset = objectOffset / 2f;
		float objectXPos = (chunk.pos.x - chunk.size / 2) + objectHalfOffset;
		float objectZPos = (chunk.pos.z + chunk.size / 2) - objectHalfOffset;

		divData.divisions = objectDivisions;
		divData.offset = objectOffset;
		divData.halfOffset = objectHalfOffset;
		divData.xPos = objectXPos;
		divData.zPos = objectZPos;
		divData.list = objectList;
		divData.chunk = chunk;
		divData.go = go;

		// DivisionData is a struct passed by value, so reusing divData for the next stages does
		// not change the grid this coroutine already holds.
		StartScatterObjects(divData, wasChunkActiveAndEnabled);






		/*
		 * SCATTER
		 */

		int index = p_scatterIndex <= -1 ? Random.Range(0, ScatterDefinitionData.scatterList.Count) : p_scatterIndex;
		chunk.scatterListIndex = index;
		ScatterList scatterList = ScatterDefinitionData.scatterList[index];

		int scatterDivisions = Mathf.CeilToInt((scatterList.numberOfScatters * .5f) * divisionsFactor);
		float scatterOffset = chunk.size / scatterDivisions;
		float scatterHalfOffset = scatterOffset / 2f;
		float scatterXPos = (chunk.pos.x - chunk.size / 2) + scatterHalfOffset;
		float scatterZPos = (chunk.pos.z + chunk.size / 2) - scatterHalfOffset;

		divData.divisions = scatterDivisions;
		divData.offset = scatterOffset;
		divData.halfOffset = scatterHalfOffset;
		divData.xPos = scatterXPos;
		divData.zPos = scatterZPos;
		divData.list = scatterList;
		divData.chunk = chunk;
		divData.go = go;

		StartScatterNormal(divData, wasChunkActiveAndEnabled);







		/*
		 * SLUDGE
		 */

		int sludgeIndex = p_sludgeIndex <= -1 ? Random.Range(0, ScatterDefinitionData.scatterList.Count) : p_sludgeIndex;
		chunk.sludgeListIndex = sludgeIndex;
		ScatterList sludgeList = ScatterDefinitionData.scatterList[sludgeIndex];

		int sludgeDivisions = Mathf.CeilToInt((sludgeList.numberOfScatters * .5f) * divisionsFactor);
		float sludgeOffset = chunk.size / sludgeDivisions;
		float sludgeHalfOffset = sludgeOffset / 2f;
		float sludgeXPos = (chunk.pos.x - chunk.size / 2) + sludgeHalfOffset;
		float sludgeZPos = (chunk.pos.z + chunk.size / 2) - sludgeHalfOffset;

		divData.divisions = sludgeDivisions;
		divData.offset = sludgeOffset;
		divData.halfOffset = sludgeHalfOffset;
		divData.xPos = sludgeXPos;
		divData.zPos = sludgeZPos;
		divData.list = sludgeList;
		divData.chunk = chunk;
		divData.go = go;

		StartScatterSludge(divData, wasChunkActiveAndEnabled);
	}



	public void StartScatterObjects(DivisionData div, bool wasChunkActiveAndEnabled)
	{
		StartCoroutine(ScatterObjects(div, wasChunkActiveAndEnabled));
	}

	/// <summary>
	/// Places at most one object prefab per cell and yields a frame after every cell and every row.
	/// The grid therefore spreads over several frames.
	/// </summary>
	IEnumerator ScatterObjects(DivisionData div, bool wasChunkActiveAndEnabled)
	{
		for (var x = 0; x < div.divisions; x++)
		{
			for (var z = 0; z < div.divisions; z++)
			{
				// Set active again before every cell, so the chunk stays active across the frames
				// between yields.
				div.chunk.gameObject.SetActive(true);

				if (div.list.objectScatterPrefabRefs.Count > 0)
				{
					int objectIndex = Random.Range(0, div.list.objectScatterPrefabRefs.Count);

					// This value is overwritten in each cell, so the chunk keeps the last pick.
					// The prefab asset, not the instance, is added to scatterPrefabRefs.
					div.chunk.objectPrefabIndex = objectIndex;
					GameObject objectPrefab = div.list.objectScatterPrefabRefs[objectIndex];
					GameObject scatterObject = Instantiate(objectPrefab);
					div.chunk.scatterPrefabRefs.Add(objectPrefab);
					scatterObject.transform.parent = div.go.transform;

					Vector3 pos = new Vector3(div.xPos, 0, div.zPos);
					scatterObject.transform.position = pos;

					// The inner loop moves along +x. xPos only advances when a prefab was placed,
					// so an empty prefab list leaves the grid unwalked.
					div.xPos += div.offset;


					ScatterManager.Instance().AddScatterToObject(div.go, scatterObject);
				}

				yield return null;
			}
			// At the end of a row, x goes back to the left cell centre and z steps down one cell.
			// The grid fills from the max-z edge toward min z.
			div.xPos = div.chunk.pos.x - div.chunk.size / 2f + div.halfOffset;
			div.zPos -= div.offset;

			yield return null;
		}

		// Releases ScatterNormal.
		scatterStage = 1;
	}

	public void StartScatterNormal(DivisionData div, bool wasChunkActiveAndEnabled)
	{
		StartCoroutine(ScatterNormal(div, wasChunkActiveAndEnabled));
	}

	IEnumerator ScatterNormal(DivisionData div, bool wasChunkActiveAndEnabled)
	{
		// Waits each frame until ScatterObjects reports stage 1.
		while (scatterStage != 1)
		{
			yield return null;
		}


		for (var x = 0; x < div.divisions; x++)
		{
			for (var z = 0; z < div.divisions; z++)
			{
				div.chunk.gameObject.SetActive(true);

				if (div.list.scatterPrefabRefs.Count > 0)
				{
					int index = Random.Range(0, div.list.scatterPrefabRefs.Count);

					div.chunk.scatterPrefabIndex = index;
					GameObject scatterPrefab = div.list.scatterPrefabRefs[index];
					GameObject scatter = Instantiate(scatterPrefab);
					div.chunk.scatterPrefabRefs.Add(scatterPrefab);
					scatter.transform.parent = div.go.transform;

					Vector3 pos = new Vector3(div.xPos, 0, div.zPos);
					scatter.transform.position = pos;

					div.xPos += div.offset;


					ScatterManager.Instance().AddScatterToObject(div.go, scatter);
				}

				yield return null;
			}
			div.xPos = div.chunk.pos.x - div.chunk.size / 2f + div.halfOffset;
			div.zPos -= div.offset;

			yield return null;
		}

		// Releases ScatterSludge.
		scatterStage = 2;
	}



	public void StartScatterSludge(DivisionData div, bool wasChunkActiveAndEnabled)
	{
		StartCoroutine(ScatterSludge(div, wasChunkActiveAndEnabled));
	}



	IEnumerator ScatterSludge(DivisionData div, bool wasChunkActiveAndEnabled)
	{
		// Waits for ScatterNormal to finish, so sludge is always placed last.
		while (scatterStage != 2)
		{
			yield return null;
		}

		for (var x = 0; x < div.divisions; x++)
		{
			for (var z = 0; z < div.divisions; z++)
			{
				div.chunk.gameObject.SetActive(true);

				if (div.list.sludgeScatterPrefabRefs.Count > 0)
				{
					int sludgeIndex = Random.Range(0, div.list.sludgeScatterPrefabRefs.Count);

					div.chunk.sludgePrefabIndex = sludgeIndex;
					GameObject sludgePrefab = div.list.sludgeScatterPrefabRefs[sludgeIndex];
					GameObject sludge = Instantiate(sludgePrefab);
					div.chunk.scatterPrefabRefs.Add(sludgePrefab);
					sludge.transform.parent = div.go.transform;

					Vector3 pos = new Vector3(div.xPos, 0, div.zPos);
					sludge.transform.position = pos;

					div.xPos += div.offset;

					ScatterManager.Instance().AddScatterToObject(div.go, sludge);
				}

				yield return null;
			}
			div.xPos = div.chunk.pos.x - div.chunk.size / 2f + div.halfOffset;
			div.zPos -= div.offset;

			yield return null;
		}

		// Restores the chunk's prior active state and reopens the manager for the next request.
		div.chunk.gameObject.SetActive(wasChunkActiveAndEnabled);
		readyToScatter = true;
	}

	/// <summary>
	/// Turns one spawned prefab into final scatter meshes on the chunk. Each MegaScatterMesh inside
	/// it targets the chunk's MeshCollider as its surface.
	/// </summary>
	public void AddScatterToObject(GameObject go, GameObject scatter)
	{
		MegaScatterMesh[] scat = scatter.GetComponentsInChildren<MegaScatterMesh>();
		foreach (MegaScatterMesh s in scat)
		{
			if (s)
			{
				MeshCollider chunkCollider = go.GetComponentInChildren<MeshCollider>();
				MegaScatterCollisionObj sco = new MegaScatterCollisionObj();
				sco.collider = chunkCollider;
				s.surfaces.Add(sco);

				TerrainChunk t = go.GetComponent<TerrainChunk>();



				// Each local object of the chunk is added as an ignore collider: its
				// CapsuleCollider if it has one, otherwise its MeshCollider. Objects with neither
				// are skipped.
				foreach (GameObject d in t.GetLocalGameObjects())
				{
					CapsuleCollider charController = d.GetComponentInChildren<CapsuleCollider>();
					if (charController)
					{
						MegaScatterCollisionObj scoIgnore = new MegaScatterCollisionObj();
						scoIgnore.collider = charController;
						s.ignoreobjs.Add(scoIgnore);
					}
					else
					{
						MeshCollider charMesh = d.GetComponentInChildren<MeshCollider>();
						if (charMesh)
						{
							MegaScatterCollisionObj scoIgnore = new MegaScatterCollisionObj();
							scoIgnore.collider = charMesh;
							s.ignoreobjs.Add(scoIgnore);
						}
					}
				}

				// Raycast mode and the surface and ignore lists must be set before ReScatter
				// regenerates scatterMeshObj.
				s.raycast = true;
				s.ReScatter();

				foreach (ScatterObjectData data in s.scatterMeshObj)
				{
					MeshRenderer rend = data.scatterMeshObj.GetComponent<MeshRenderer>();
					if (rend)
					{
						rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
						rend.receiveShadows = true;
					}

					// Sludge-only meshes start hidden and marked to fade in, and the chunk is told
					// to check for scatter burn. Meshes not allowed in sludge are also hidden.
					if (data.tolerance == MegaScatterLayer.sludgeTolerance.OnlyAllowedInSludge)
					{
						data.scatterMeshObj.name = "SludgeMesh";
						data.scatterMeshObj.tag = "SludgeMesh";
						data.fadeIn = true;
						data.scatterMeshObj.SetActive(false);
						t.CheckForScatterBurn = true;
					}
					else if (data.tolerance == MegaScatterLayer.sludgeTolerance.NotAllowedInSludge)
					{
						data.scatterMeshObj.SetActive(false);
					}

					// Reparented under the chunk so they remain after the prefab instance is
					// destroyed below.
					data.scatterMeshObj.transform.parent = go.transform;

					if (addLOD)
					{
						OptimisationUtil.AddBasicLODGroupToObject(data.scatterMeshObj, scatterLODpercentage);
					}

					t.AddScatterObject(data);
				}
			}
		}
		Destroy(scatter);
	}
}
