/*
 * Runs the game's start-up and save cycle. Awake creates the shared managers and finds the data
 * asset, and Start sets the clock, creates the optional prefabs and calls LoadWorld. Loading goes
 * from the persistence load to ApplySavedProgress, StartTerrain, StartingTerrainIsReady and then
 * FinalizeLoad; the terrain calls the last two back, or they are called at once when there is no
 * terrain. worldPlaced and loadFinalized make each of those steps run once and in that order.
 * Nothing is saved before FinalizeLoad: QueueSaveLevel sets a flag that LateUpdate turns into one
 * SaveLevel per frame, while pause and quit save at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's main object: it loads its CoreControllerData from Resources, builds the scene's core
/// objects from it, keeps the game clock anchored to the server time and owns the game-wide event
/// manager. At start it loads the saved world through the Persistence prefab (or begins a new one),
/// builds the terrain from the world's seed and places the world's objects on it; QueueSaveLevel
/// saves the world.
/// </summary>
public class CoreController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; Instance() only falls back to a scene search when it is called before that
	/// Awake has run.
	/// </summary>
	static CoreController instance;

	public CoreControllerData coreControllerData;

	/// <summary>
	/// Names of the two currencies in the inventory data.
	/// </summary>
	public const string StardustItemName = "Stardust";
	public const string PremiumCurrencyItemName = "Beebons";

	ShopDefinitionData _shopData;

	/// <summary>
	/// Set from the wall clock in Start and from the saved save time in ApplySavedProgress;
	/// CurrentSeconds and the time-away simulation both read it.
	/// </summary>
	readonly GameTime gameTime = new GameTime();

	public EventManager EventManager { get; private set; }

	/// <summary>
	/// Places of each kind in the world, held against the Knowledge Tree's caps.
	/// </summary>
	public ObjectCounter ObjectCounter { get; private set; }

	/// <summary>
	/// The world's save, from the Persistence prefab; null when CoreControllerData names none.
	/// </summary>
	public BrasarixWorldPersistence persistence;

	public int playerLevel = 1;
	public int xpScore;

	[Tooltip("Seed of a new world (a saved world keeps its own); below zero picks one at random")]
	public int newWorldSeed = -1;
	[Tooltip("Seconds a quanta packet takes from a data source to a totem")]
	public float sourceToTotemDataFlowTime = 30f;
	[Tooltip("Seconds a quanta packet takes from one totem to the next")]
	public float betweenTotemsDataFlowTime = 15f;
	[Tooltip("Seconds of time away simulated in one step when the world catches up at start")]
	public float simStepSeconds = 60f;

	public bool dataSourceTransmitterDebugDrawVisible;
	public bool fermionDebugTextVisible;

	/// <summary>
	/// What catches up on the time the game was away, once the world has loaded.
	/// </summary>
	readonly List<ITimeSimable> simList = new List<ITimeSimable>();
	/// <summary>
	/// worldPlaced and loadFinalized only ever go from false to true; they make
	/// StartingTerrainIsReady and FinalizeLoad one-shot and keep any save from running before the
	/// world is complete.
	/// </summary>
	bool worldPlaced;
	bool loadFinalized;
	/// <summary>
	/// Set by QueueSaveLevel and cleared by LateUpdate, so any number of requests in one frame give
	/// a single save.
	/// </summary>
	bool saveQueued;

	public static CoreController Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<CoreController>();
		}
		return instance;
	}

	void Awake()
	{
		// Assigned before the Start methods of objects loaded with the scene run, so their
		// Instance() calls find this object without a search.
		instance = this;
		EventManager = new EventManager();
		ObjectCounter = new ObjectCounter();
		// A reference set in the inspector wins; otherwise the asset is loaded by name from
		// Resources, and Start relies on it not being null.
		if (!coreControllerData)
		{
			coreControllerData = Resources.Load<CoreControllerData>("CoreControllerData");
		}
	}

	void Start()
	{
		// Offline the local clock stands in for the server's.
		gameTime.SetTimeFromServer((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		// Each prefab is optional: an empty name in the data skips it.
		if (!string.IsNullOrEmpty(coreControllerData.QuestManagerPrefab))
		{
			coreControllerData.InstantiateQuestManagerPrefab();
		}
		if (!string.IsNullOrEmpty(coreControllerData.MainCanvasPrefab))
		{
			coreControllerData.InstantiateMainCanvasPrefab();
		}
		if (!string.IsNullOrEmpty(coreControllerData.StoryCanvasPrefab))
		{
			GetUiManager().storyCanvas = coreControllerData.InstantiateStoryCanvasPrefab().GetComponent<StoryCanvas>();
		}
		// Runs last, so the quest manager and UI already exist when saved progress and the load's
		// end reach them.
		LoadWorld();
	}

	/// <summary>
	/// The game clock runs, and the entanglement field's growing and shrinking circles with it.
	/// </summary>
	void Update()
	{
		gameTime.IncrementSeconds(Time.deltaTime);
		EntanglementField.Instance().Update(Time.deltaTime);
	}

	/// <summary>
	/// Saves queued during the frame are written once, at its end, and only once the world has
	/// loaded (before that the world is not whole).
	/// </summary>
	void LateUpdate()
	{
		if (saveQueued && loadFinalized)
		{
			saveQueued = false;
			SaveLevel();
		}
	}

	/// <summary>
	/// The world is saved when the game goes to the background or ends.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (paused && loadFinalized)
		{
			SaveLevel();
		}
	}

	void OnApplicationQuit()
	{
		if (loadFinalized)
		{
			SaveLevel();
		}
	}

	void LoadWorld()
	{
		// The entanglement field is always simulated, whether the world is saved or new.
		AddToSimList(EntanglementField.Instance());
		if (!string.IsNullOrEmpty(coreControllerData.PersistancePrefab))
		{
			persistence = coreControllerData.InstantiatePersistancePrefab().GetComponent<BrasarixWorldPersistence>();
		}
		// With no Persistence prefab, or one without the component, the world starts new and
		// SaveLevel later writes nothing.
		if (!persistence)
		{
			StartTerrain();
			return;
		}
		// Loading may finish on a later frame; ApplySavedProgress and StartTerrain run only inside
		// this callback.
		persistence.LoadWorld(loaded =>
		{
			ApplySavedProgress();
			StartTerrain();
		});
	}

	void ApplySavedProgress()
	{
		InternalCheevos cheevos = persistence.CheevoStorageObject;
		// Counts this start as one more play in the saved achievement data.
		cheevos.timesPlayed++;
		// A saved level of zero or below is read as level 1.
		playerLevel = Mathf.Max(1, cheevos.playerLevel);
		if (cheevos.eventData != null)
		{
			EventDatabase.Instance.FromServer(cheevos.eventData);
		}
		xpScore = persistence.Progress.xpScore;
		if (QuestManager.Instance())
		{
			QuestManager.Instance().InitFromStorageObject(persistence.Progress.quests);
		}
		// A zero save time counts as none recorded, so the clock keeps the value set in Start.
		if (persistence.Progress.saveSeconds > 0)
		{
			gameTime.SetLastUpdateTime(persistence.Progress.saveSeconds);
		}
		UserInfoStorageObject userInfo = persistence.UserInfo;
		if (userInfo != null)
		{
			AudioManager.Instance().musicVol = userInfo.musicVol;
			AudioManager.Instance().sfxVol = userInfo.sfxVol;
			if (Brasarix.EngagementManager.Instance)
			{
				Brasarix.EngagementManager.Instance.FromStorageObject(userInfo.inbox);
			}
		}
	}

	/// <summary>
	/// Builds the terrain from the world's seed (the saved one, else a new one); the terrain calls
	/// back StartingTerrainIsReady and, once its first chunks are done, FinalizeLoad. Without a
	/// terrain the world's objects are placed at once.
	/// </summary>
	void StartTerrain()
	{
		if (!string.IsNullOrEmpty(coreControllerData.TerrainPrefab))
		{
			coreControllerData.InstantiateTerrainPrefab();
		}
		TerrainManager terrain = TerrainManager.Instance();
		if (!terrain)
		{
			StartingTerrainIsReady();
			FinalizeLoad();
			return;
		}
		// The terrain samples its noise at the seed plus the voxel's place, held in a float: a seed
		// beyond a float's 24 bits loses the place and flattens the world.
		int seed = newWorldSeed >= 0 ? newWorldSeed : UnityEngine.Random.Range(0, 1 << 20);
		// A saved seed of zero or more always beats newWorldSeed, so the inspector value only
		// shapes worlds that have no seed yet.
		if (persistence && persistence.CheevoStorageObject.worldSeed >= 0)
		{
			seed = persistence.CheevoStorageObject.worldSeed;
		}
		// The same seed places the hero tiles the same way, so a saved world gets its own terrain back.
		UnityEngine.Random.InitState(seed);
		terrain.Init(seed);
		if (persistence)
		{
			// The seed is read back from the terrain, so the save holds the value Init used, along
			// with its noise choice.
			persistence.CheevoStorageObject.worldSeed = terrain.Seed;
			persistence.CheevoStorageObject.useNoiseV1 = terrain.useNoiseV1;
		}
	}

	/// <summary>
	/// The first chunks are built: a saved world's entanglement field, shrines and fermions are
	/// rebuilt from their records (the hero objects missing from the save follow), a new world gets
	/// its hero objects.
	/// </summary>
	public void StartingTerrainIsReady()
	{
		// The terrain may call this more than once; only the first call places objects.
		if (worldPlaced)
		{
			return;
		}
		worldPlaced = true;
		TerrainManager terrain = TerrainManager.Instance();
		// WorldWasLoaded tells a real save apart from a persistence object with nothing loaded,
		// which takes the new-world path.
		if (persistence && persistence.WorldWasLoaded)
		{
			EntanglementField.Instance().InitFromStorageObject(persistence.EntanglementStorageObject);
			foreach (IStorageObject shrine in persistence.ShrineStorageObjects)
			{
				Poco.Factory.CreateFromStorageObject(shrine);
			}
			foreach (IStorageObject fermion in persistence.FermionStorageObjects)
			{
				Poco.Factory.CreateFromStorageObject(fermion);
			}
			if (terrain)
			{
				terrain.CheckForChunkPlaceholderStillNotSaved();
			}
		}
		else if (terrain)
		{
			ReLoadHeroTilePlacementObjects();
			terrain.FirstTimeInitTiles();
		}
	}

	/// <summary>
	/// Gives each hero tile placed on the terrain the prefab of its object.
	/// </summary>
	public void ReLoadHeroTilePlacementObjects()
	{
		TerrainManager terrain = TerrainManager.Instance();
		if (!terrain.HeroTileCollectionData)
		{
			return;
		}
		foreach (HeroTileDefinitionData tile in terrain.HeroTileCollectionData.HeroTileCollection)
		{
			if (tile && !string.IsNullOrEmpty(tile.objectPrefabName))
			{
				terrain.AddHeroPrefabToTilePlacementData(Resources.Load<GameObject>(tile.objectPrefabName), tile);
			}
		}
	}

	/// <summary>
	/// The world has loaded: the camera settles on the ground, what was added to the sim list
	/// catches up on the time the game was away, the world is saved and the inbox asks for new
	/// mail. Only the first call after the world is placed counts.
	/// </summary>
	public void FinalizeLoad()
	{
		// Needs StartingTerrainIsReady to have run first; a call that comes earlier is dropped.
		if (!worldPlaced || loadFinalized)
		{
			return;
		}
		loadFinalized = true;
		if (FlatLandCam.Instance)
		{
			FlatLandCam.Instance.TerrainIsReady();
		}
		// The saved items come after InventorySetup's zero template, and the time away adds to them.
		if (persistence)
		{
			StorageRuntimeManager.Instance().InitFromStorageObject(persistence.Progress.items);
			if (GetUiManager())
			{
				GetUiManager().UpdatePremiumCurrencyDisplay();
			}
		}
		SimulateTimeAway();
		// Only queued: loadFinalized is already true, so LateUpdate writes it at the end of this
		// frame, after the catch-up.
		QueueSaveLevel();
		if (Brasarix.EngagementManager.Instance)
		{
			Brasarix.EngagementManager.Instance.CheckMail();
		}
		Debug.Log("#core#world loaded");
	}

	void SimulateTimeAway()
	{
		int seconds = gameTime.TimeToSim();
		if (seconds <= 0 || simList.Count == 0)
		{
			return;
		}
		// Iterates a copy, so a sim that calls AddToSimList during its steps changes simList
		// without breaking this loop; the new sim is not stepped this time.
		List<ITimeSimable> simulated = new List<ITimeSimable>(simList);
		foreach (ITimeSimable sim in simulated)
		{
			sim.StartSim();
		}
		// Whole steps and then the remainder: 150 seconds with 60-second steps gives 60, 60, 30.
		// Every sim takes each step before the next step begins, and StartSim and EndSim bracket
		// all the steps.
		for (float left = seconds; left > 0f; left -= simStepSeconds)
		{
			float step = Mathf.Min(simStepSeconds, left);
			foreach (ITimeSimable sim in simulated)
			{
				sim.SimTime(step);
			}
		}
		foreach (ITimeSimable sim in simulated)
		{
			sim.EndSim();
		}
	}

	/// <summary>
	/// Adds what catches up on the time away when the world loads.
	/// </summary>
	public void AddToSimList(ITimeSimable sim)
	{
		// Adding the same object twice is ignored, so it is never stepped twice in one slice.
		if (!simList.Contains(sim))
		{
			simList.Add(sim);
		}
	}

	/// <summary>
	/// Asks for the world to be saved at the end of the frame.
	/// </summary>
	public void QueueSaveLevel()
	{
		saveQueued = true;
	}

	void SaveLevel()
	{
		// Nothing is written without a save object and a PocoManager.
		if (persistence && PocoManager.Instance())
		{
			persistence.SaveWorld(playerLevel, xpScore, CurrentSeconds());
		}
	}

	public UIManager GetUiManager()
	{
		return UIManager.Instance();
	}

	public FermionDefinitionData fermionDefinitionData
	{
		get { return coreControllerData.fermionDefinitionData; }
	}

	public XpLevelDefinitionData xpLevelData
	{
		get { return coreControllerData.xpLevelData; }
	}

	/// <summary>
	/// Stardust is the Stardust item the player holds.
	/// </summary>
	public int stardustScore
	{
		get { return GetStardustItemInfo().GetUserAmount(); }
		// Setting adds the difference to the held amount: holding 40 and setting 100 calls
		// AddToUser(60); setting 10 calls AddToUser(-30).
		set { GetStardustItemInfo().AddToUser(value - GetStardustItemInfo().GetUserAmount()); }
	}

	/// <summary>
	/// The backend can be used once the device has signed in.
	/// </summary>
	public bool baasAvailable
	{
		get { return BaaSManager.Instance() && BaaSManager.Instance().IsSignedIn; }
	}

	public float GetSourceToTotemDataFlowTime()
	{
		return sourceToTotemDataFlowTime;
	}

	public float GetBetweenTotemsDataFlowTime()
	{
		return betweenTotemsDataFlowTime;
	}

	/// <summary>
	/// The shop catalogue named by CoreControllerData, loaded on first use.
	/// </summary>
	public ShopDefinitionData shopData
	{
		get
		{
			if (!_shopData)
			{
				// A failed load leaves the field null, so the load is tried again on the next
				// read.
				_shopData = Resources.Load<ShopDefinitionData>(coreControllerData.shopDataString);
			}
			return _shopData;
		}
	}

	public ItemBaseInfo GetStardustItemInfo()
	{
		return StorageRuntimeManager.Instance().GetItemBaseInfo(StardustItemName);
	}

	public CurrencyItemInfo GetPremiumCurrencyItemInfo()
	{
		return StorageRuntimeManager.Instance().GetItemBaseInfo(PremiumCurrencyItemName) as CurrencyItemInfo;
	}

	public long CurrentSeconds()
	{
		return gameTime.CurrentServerSeconds();
	}

	public DateTime GetCurrentDateTime()
	{
		// The same server seconds as CurrentSeconds, as a UTC DateTime.
		return DateTimeOffset.FromUnixTimeSeconds(CurrentSeconds()).UtcDateTime;
	}
}
