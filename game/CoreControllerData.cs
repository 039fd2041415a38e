/*
 * Holds the game's core setup as an asset: Resources paths of the main prefabs, direct prefab
 * references and the definition data objects. Each Instantiate method loads its prefab by path and
 * returns a new copy on every call. The debug shop data is loaded on first access and then cached.
 */
using UnityEngine;

public class CoreControllerData : ScriptableObject
{
	public string MainCanvasPrefab;
    public string StoryCanvasPrefab;
	public string QuestManagerPrefab;
	public string TerrainPrefab;
	public string PersistancePrefab;
	public GameObject fpsCounter;
	public GameObject fermionPrefab;

    public WeatherDefinitionData weatherDefinitionData;
	public FermionDefinitionData fermionDefinitionData;
	public InventoryDefinitionData inventoryData;
	public string shopDataString;
	public string debugShopDataString;
	ShopDefinitionData _debugShopData;

	public LootTableManifestData lootTableData;
	public XpLevelDefinitionData xpLevelData;

    public ShopDefinitionData debugShopData {
        get {
            // Unity's object check also treats a destroyed asset as missing. A failed load leaves
            // the field null, so the next access tries again.
            if (!_debugShopData) {
                _debugShopData = Resources.Load<ShopDefinitionData>(debugShopDataString);
            }
          return _debugShopData;
        }
    }

	/// <summary>
	/// If the path finds nothing, the load returns null and Instantiate throws.
	/// </summary>
	public GameObject InstantiateMainCanvasPrefab() {
		return Instantiate(Resources.Load<GameObject>(MainCanvasPrefab));
	}

	public GameObject InstantiateStoryCanvasPrefab() {
		return Instantiate(Resources.Load<GameObject>(StoryCanvasPrefab));
	}

	public GameObject InstantiateQuestManagerPrefab() {
		return Instantiate(Resources.Load<GameObject>(QuestManagerPrefab));
	}
	public GameObject InstantiateTerrainPrefab() {
		return Instantiate(Resources.Load<GameObject>(TerrainPrefab));
	}
	public GameObject InstantiatePersistancePrefab() {
		return Instantiate(Resources.Load<GameObject>(PersistancePrefab));
	}
}
