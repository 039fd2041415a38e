using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One scatter set: how many scatters a chunk gets (a grid of half that many cells a side) and the
/// MegaScatter prefabs for its objects, its ground cover and its sludge cover.
/// </summary>
[System.Serializable]
public class ScatterList
{
	public int numberOfScatters;
	public List<GameObject> objectScatterPrefabRefs = new List<GameObject>();
	public List<GameObject> scatterPrefabRefs = new List<GameObject>();
	public List<GameObject> sludgeScatterPrefabRefs = new List<GameObject>();
}
