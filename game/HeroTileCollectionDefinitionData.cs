/*
 * A serializable asset grouping hero tile definitions into one list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HeroTileCollectionDefinitionData : ScriptableObject {
	public List<HeroTileDefinitionData> HeroTileCollection;
}
