using System;
using UnityEngine;

/// <summary>
/// The game's main object: it loads its CoreControllerData from Resources, builds the scene's core
/// objects from it, keeps the game clock anchored to the server time and owns the game-wide event
/// manager.
/// </summary>
public class CoreController : MonoBehaviour
{
	static CoreController instance;

	public CoreControllerData coreControllerData;

	/// <summary>
	/// Names of the two currencies in the inventory data.
	/// </summary>
	public const string StardustItemName = "Stardust";
	public const string PremiumCurrencyItemName = "Beebons";

	ShopDefinitionData _shopData;

	readonly GameTime gameTime = new GameTime();

	public EventManager EventManager { get; private set; }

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
		instance = this;
		EventManager = new EventManager();
		if (!coreControllerData)
		{
			coreControllerData = Resources.Load<CoreControllerData>("CoreControllerData");
		}
	}

	void Start()
	{
		// Offline the local clock stands in for the server's.
		gameTime.SetTimeFromServer((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		if (!string.IsNullOrEmpty(coreControllerData.QuestManagerPrefab))
		{
			coreControllerData.InstantiateQuestManagerPrefab();
		}
		if (!string.IsNullOrEmpty(coreControllerData.MainCanvasPrefab))
		{
			coreControllerData.InstantiateMainCanvasPrefab();
		}
	}

	void Update()
	{
		gameTime.IncrementSeconds(Time.deltaTime);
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
		return DateTimeOffset.FromUnixTimeSeconds(CurrentSeconds()).UtcDateTime;
	}
}
