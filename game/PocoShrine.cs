using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// A placed shrine: its definition (ShrineData), where it stands, and the functions its definition
/// lists (one per asset in ShrineData.shrineFunctions, in that order). The poco holds the state and
/// saves it; the ShrineBehaviour on the shown prefab only proxies for it, and is made on Show and
/// destroyed on Hide.
/// </summary>
public class PocoShrine : IPoco
{
	/// <summary>
	/// The saved shrine: the ShrineData asset name, the place, and one storage string per function
	/// in the order of ShrineData.shrineFunctions.
	/// </summary>
	public class StorageObject : IStorageObject
	{
		public string id;
		public string data;
		public float locationX;
		public float locationY;
		public float locationZ;
		public float yAngle;
		public string heroTileUniqueName;
		public List<string> functions;
	}

	/// <summary>
	/// Function for each entry of Data.shrineFunctions, null where the asset made none.
	/// </summary>
	private readonly List<IPocoShrineFunction> functionsByDataIndex = new List<IPocoShrineFunction>();
	private TerrainChunk currentChunk;
	private bool awaitingUpgradeConfirmation;

	public readonly List<IPocoShrineFunction> shrineFunctions = new List<IPocoShrineFunction>();

	public ShrineData Data { get; private set; }
	public Guid Id { get; private set; }
	public Vector3 Position { get; private set; }
	public float Angle { get; private set; }
	public string HeroTileUniqueName { get; set; }

	/// <summary>
	/// The behaviour of the shown prefab; null (or destroyed) while the shrine is hidden.
	/// </summary>
	public ShrineBehaviour ShrineBehaviour { get; internal set; }

	public GameObject GameObject
	{
		get { return ShrineBehaviour ? ShrineBehaviour.gameObject : null; }
	}

	public PocoShrine(ShrineData data, Vector3 position, float angle)
	{
		Data = data;
		Id = Guid.NewGuid();
		Position = position;
		Angle = angle;
		InitFunctions(null);
	}

	public PocoShrine(StorageObject storageObject)
	{
		Data = LoadShrineData(storageObject.data);
		Guid id;
		Id = Guid.TryParse(storageObject.id, out id) ? id : Guid.NewGuid();
		Position = new Vector3(storageObject.locationX, storageObject.locationY, storageObject.locationZ);
		Angle = storageObject.yAngle;
		HeroTileUniqueName = storageObject.heroTileUniqueName;
		InitFunctions(storageObject.functions);
	}

	/// <summary>
	/// Where ShrineData assets live in Resources; a save names one by its asset name.
	/// </summary>
	private const string SHRINE_DATA_FOLDER = "Shrines/";

	private static ShrineData LoadShrineData(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		return Resources.Load<ShrineData>(SHRINE_DATA_FOLDER + name) ?? Resources.Load<ShrineData>(name);
	}

	#region functions

	private void InitFunctions(List<string> stored)
	{
		if (Data == null || Data.shrineFunctions == null)
		{
			return;
		}
		for (int i = 0; i < Data.shrineFunctions.Count; i++)
		{
			string storage = stored != null && i < stored.Count ? stored[i] : null;
			IPocoShrineFunction function = CreateFunction(Data.shrineFunctions[i], storage);
			functionsByDataIndex.Add(function);
			if (function != null)
			{
				shrineFunctions.Add(function);
			}
		}
	}

	/// <summary>
	/// The function for one function asset, restored from its storage string when there is one.
	/// </summary>
	private IPocoShrineFunction CreateFunction(ScriptableObject functionData, string storage)
	{
		bool restore = !string.IsNullOrEmpty(storage);

		if (functionData is LevelUpData)
		{
			var d = (LevelUpData)functionData;
			return restore ? new PocoLevelUpProperty(this, d, JsonMapper.ToObject<PocoLevelUpProperty.StorageObject>(storage)) : new PocoLevelUpProperty(this, d);
		}
		if (functionData is EntanglementFunctionData)
		{
			return new PocoEntanglementShrineFunction(this, (EntanglementFunctionData)functionData);
		}
		if (functionData is ShelterShrineFunctionData)
		{
			var d = (ShelterShrineFunctionData)functionData;
			return restore ? new PocoShelterShrineFunction(this, d, JsonMapper.ToObject<PocoShelterShrineFunction.StorageObject>(storage)) : new PocoShelterShrineFunction(this, d);
		}
		if (functionData is MillFunctionData)
		{
			var d = (MillFunctionData)functionData;
			return restore ? new PocoMillFunction(this, d, JsonMapper.ToObject<PocoMillFunction.StorageObject>(storage)) : new PocoMillFunction(this, d);
		}
		if (functionData is TreeData)
		{
			var d = (TreeData)functionData;
			return restore ? new PocoTreeFunction(this, d, JsonMapper.ToObject<PocoTreeFunction.StorageObject>(storage)) : new PocoTreeFunction(this, d);
		}
		if (functionData is FlowerData)
		{
			var d = (FlowerData)functionData;
			return restore ? new PocoFlowerFunction(this, d, JsonMapper.ToObject<PocoFlowerFunction.StorageObject>(storage)) : new PocoFlowerFunction(this, d);
		}
		if (functionData is WeatherHarvesterData)
		{
			return new PocoWeatherHarvester(this, (WeatherHarvesterData)functionData);
		}
		if (functionData is WeatherTotemData)
		{
			var d = (WeatherTotemData)functionData;
			return d.dataSource ? new PocoDataSource(this, d) : new PocoDataTransmitter(this, d);
		}
		if (functionData is WeatherPortalPropertyData)
		{
			return restore ? new PocoWeatherPortalProperty(this, JsonMapper.ToObject<PocoWeatherPortalProperty.StorageObject>(storage)) : new PocoWeatherPortalProperty(this, (WeatherPortalPropertyData)functionData);
		}
		if (functionData is StorageGiantFunctionData)
		{
			return restore ? new PocoStorageGiantFunction(this, JsonMapper.ToObject<PocoStorageGiantFunction.StorageObject>(storage)) : new PocoStorageGiantFunction(this, (StorageGiantFunctionData)functionData);
		}
		if (functionData is FissionFunctionData)
		{
			return new PocoFissionShrineFunction(this, (FissionFunctionData)functionData);
		}
		if (functionData is DecorationShrineFunctionData)
		{
			return restore ? new PocoDecorationShrineFunction(this, JsonMapper.ToObject<PocoDecorationShrineFunction.StorageObject>(storage)) : new PocoDecorationShrineFunction(this, (DecorationShrineFunctionData)functionData);
		}
		if (functionData is CapsuleDispenserFunctionData)
		{
			return restore ? new CapsuleDispenserFunction(this, JsonMapper.ToObject<CapsuleDispenserFunction.StorageObject>(storage)) : new CapsuleDispenserFunction(this, (CapsuleDispenserFunctionData)functionData);
		}

		Debug.LogWarning("Shrine " + Data.name + ": no shrine function for " + (functionData ? functionData.GetType().Name : "a missing asset"));
		return null;
	}

	/// <summary>
	/// The first function of type T, or null.
	/// </summary>
	public T GetFunction<T>() where T : class, IPocoShrineFunction
	{
		foreach (IPocoShrineFunction function in shrineFunctions)
		{
			T t = function as T;
			if (t != null)
			{
				return t;
			}
		}
		return null;
	}

	/// <summary>
	/// The shrine's main function: the first one that is not its level.
	/// </summary>
	public IPocoShrineFunction shrineFunction
	{
		get
		{
			foreach (IPocoShrineFunction function in shrineFunctions)
			{
				if (!(function is PocoLevelUpProperty))
				{
					return function;
				}
			}
			return shrineFunctions.Count > 0 ? shrineFunctions[0] : null;
		}
	}

	/// <summary>
	/// The growing part of a tree shrine, or null for other shrines.
	/// </summary>
	public PocoTreeFunction growthFunction
	{
		get { return GetFunction<PocoTreeFunction>(); }
	}

	#endregion

	#region level

	/// <summary>
	/// Null for a shrine without LevelUpData among its functions.
	/// </summary>
	public PocoLevelUpProperty LevelUpProperty
	{
		get { return GetFunction<PocoLevelUpProperty>(); }
	}

	public bool isBuilding()
	{
		PocoLevelUpProperty levelUp = LevelUpProperty;
		return levelUp != null && levelUp.State == PocoLevelUpProperty.LevelUpState.Building;
	}

	public bool isUpgrading()
	{
		PocoLevelUpProperty levelUp = LevelUpProperty;
		return levelUp != null && levelUp.State == PocoLevelUpProperty.LevelUpState.Upgrading;
	}

	/// <summary>
	/// True when the shrine is idle and has a next level.
	/// </summary>
	public bool isUpgradable()
	{
		PocoLevelUpProperty levelUp = LevelUpProperty;
		return levelUp != null && !levelUp.IsBusy && levelUp.GetNextLevelData() != null;
	}

	/// <summary>
	/// A shrine works once it is built.
	/// </summary>
	public bool IsFunctional()
	{
		return !isBuilding();
	}

	/// <summary>
	/// Starts the timed upgrade to the next level (its cost is paid by the caller). False when the
	/// shrine cannot be upgraded now.
	/// </summary>
	public bool StartUpgrade()
	{
		if (!isUpgradable() || !LevelUpProperty.StartLevelUp())
		{
			return false;
		}
		QueueSave();
		return true;
	}

	/// <summary>
	/// Called by the level property when a level is reached: the functions are told, and unless
	/// one of them rebuilds a procedural mesh (and confirms when done) the shrine confirms at once.
	/// </summary>
	internal void OnLevelReached()
	{
		awaitingUpgradeConfirmation = true;
		ReceiveOnLevelUpBroadcast(true);
		if (awaitingUpgradeConfirmation && !(ShrineBehaviour && ShrineBehaviour.ProceduralMeshNode))
		{
			ConfirmUpgradeSuccess(true);
		}
	}

	/// <summary>
	/// Ends a level-up: on success the shown shrine plays its level-up effect and the game is
	/// saved. Later confirmations of the same level-up are ignored.
	/// </summary>
	public void ConfirmUpgradeSuccess(bool success)
	{
		if (!awaitingUpgradeConfirmation)
		{
			return;
		}
		awaitingUpgradeConfirmation = false;
		if (!success)
		{
			return;
		}
		if (ShrineBehaviour)
		{
			ShrineLevelUp levelUpEffect = ShrineBehaviour.GetComponentInChildren<ShrineLevelUp>();
			if (levelUpEffect)
			{
				levelUpEffect.TriggerLevelUp(LevelUpProperty != null ? LevelUpProperty.Level : 0);
			}
		}
		QueueSave();
	}

	public void ReceiveOnLevelUpBroadcast(bool success = true)
	{
		foreach (IPocoShrineFunction function in shrineFunctions.ToArray())
		{
			function.OnLevelUp(success);
		}
	}

	#endregion

	#region IPoco

	public bool Draggable
	{
		get { return Data && Data.draggable; }
	}

	/// <summary>
	/// Outside the entangled area, unless the shrine ignores sludge.
	/// </summary>
	public bool Sludged
	{
		get { return !(Data && Data.ignoresSludge) && !EntanglementField.Instance().IsEntangled(Position); }
	}

	/// <summary>
	/// The main function's name and the shrine asset's name, e.g. "TREE:OakTreeShrine".
	/// </summary>
	public string Descriptor
	{
		get
		{
			IPocoShrineFunction main = shrineFunction;
			string function = main != null ? main.GetShrineFunctionAsString() : "SHRINE";
			return function + BrasarixLangConstants.DESCRIPTOR_SEPERATOR + (Data ? Data.name : string.Empty);
		}
	}

	public void Start()
	{
		foreach (IPocoShrineFunction function in shrineFunctions.ToArray())
		{
			function.Start();
			function.PostInitSetup();
		}
		CountObject(true);
	}

	public void Update()
	{
		foreach (IPocoShrineFunction function in shrineFunctions.ToArray())
		{
			function.Update();
		}
	}

	/// <summary>
	/// Spawns the prefab (through PocoShrineFactory) unless it is already shown.
	/// </summary>
	public void Show()
	{
		if (ShrineBehaviour || !Data)
		{
			return;
		}
		string prefab = Data.BasePrefab.Length != 0 ? Data.BasePrefab : Data.MainPrefab;
		if (prefab.Length == 0 || Resources.Load(prefab) == null)
		{
			Debug.LogWarning("Shrine " + Data.name + ": no prefab " + prefab);
			return;
		}
		new Poco.PocoShrineFactory().InstantiateFromIPoco(this);
	}

	public void Hide()
	{
		if (!ShrineBehaviour)
		{
			ShrineBehaviour = null;
			return;
		}
		foreach (IPocoShrineFunction function in shrineFunctions.ToArray())
		{
			function.OnHide();
		}
		UnityEngine.Object.Destroy(ShrineBehaviour.gameObject);
		ShrineBehaviour = null;
	}

	/// <summary>
	/// The shrine leaves the world: network nodes leave the network, and the shown object goes.
	/// </summary>
	public void OnRemove()
	{
		foreach (IPocoShrineFunction function in shrineFunctions.ToArray())
		{
			PocoDataNode node = function as PocoDataNode;
			if (node != null)
			{
				node.OnDisable();
			}
		}
		Hide();
		CountObject(false);
	}

	public void OnMove(Vector3 position)
	{
		Position = position;
		if (ShrineBehaviour)
		{
			ShrineBehaviour.transform.position = position;
		}
		foreach (IPocoShrineFunction function in shrineFunctions.ToArray())
		{
			function.OnMove();
		}
		TerrainManager terrain = TerrainManager.Instance();
		if (terrain)
		{
			terrain.CheckMoveChunk(this, currentChunk);
		}
		QueueSave();
	}

	/// <summary>
	/// Shown while its chunk is active; nothing changes while it is between chunks.
	/// </summary>
	public void OnChunkChange(TerrainChunk chunk)
	{
		currentChunk = chunk;
		if (chunk == null)
		{
			return;
		}
		if (chunk.isActiveAndEnabled)
		{
			Show();
		}
		else
		{
			Hide();
		}
	}

	/// <summary>
	/// Counts the shrine against the Knowledge Tree caps by its function.
	/// </summary>
	private void CountObject(bool add)
	{
		CoreController core = CoreController.Instance();
		if (!core || core.ObjectCounter == null)
		{
			return;
		}
		ObjectCounter counter = core.ObjectCounter;
		ObjectCounter.ObjectType type;
		if (GetFunction<PocoTreeFunction>() != null)
		{
			type = ObjectCounter.ObjectType.Tree;
		}
		else if (GetFunction<PocoShelterShrineFunction>() != null)
		{
			type = ObjectCounter.ObjectType.House;
		}
		else if (GetFunction<PocoMillFunction>() != null)
		{
			type = ObjectCounter.ObjectType.Plaza;
		}
		else if (GetFunction<PocoWeatherHarvester>() != null)
		{
			type = ObjectCounter.ObjectType.ShrinePad;
		}
		else
		{
			return;
		}
		if (add)
		{
			counter.AddType(type);
		}
		else
		{
			counter.RemoveType(type);
		}
	}

	private static void QueueSave()
	{
		CoreController core = CoreController.Instance();
		if (core)
		{
			core.QueueSaveLevel();
		}
	}

	#endregion

	#region ITimeSimable

	/// <summary>
	/// Functions that put themselves on the CoreController's sim list (the meteor crater) are
	/// simulated there, not here.
	/// </summary>
	public void StartSim()
	{
		foreach (IPocoShrineFunction function in SimulatedFunctions())
		{
			function.StartSim();
		}
	}

	public void SimTime(float deltaTime)
	{
		foreach (IPocoShrineFunction function in SimulatedFunctions())
		{
			function.SimTime(deltaTime);
		}
	}

	public void EndSim()
	{
		foreach (IPocoShrineFunction function in SimulatedFunctions())
		{
			function.EndSim();
		}
	}

	private List<IPocoShrineFunction> SimulatedFunctions()
	{
		return shrineFunctions.FindAll(f => !(f is CapsuleDispenserFunction));
	}

	#endregion

	#region storage

	public StorageObject ToStorageObject()
	{
		List<string> functions = new List<string>();
		foreach (IPocoShrineFunction function in functionsByDataIndex)
		{
			functions.Add(function != null ? function.ToStorageString() : string.Empty);
		}
		return new StorageObject
		{
			id = Id.ToString(),
			data = Data ? Data.name : null,
			locationX = Position.x,
			locationY = Position.y,
			locationZ = Position.z,
			yAngle = Angle,
			heroTileUniqueName = HeroTileUniqueName,
			functions = functions
		};
	}

	public string ToStorageString()
	{
		return JsonMapper.ToJson(ToStorageObject());
	}

	#endregion
}
