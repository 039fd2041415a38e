using LitJson;
using UnityEngine;

/// <summary>
/// A flower gathers gems of its weather while that weather is about: flatRatePerMin gems a minute
/// at full intensity, in proportion to the weather's intensity, up to maxWeatherHarvested. A tap
/// collects the whole gems gathered; the gem to show sits on the flower while one is ready.
/// </summary>
public class PocoFlowerFunction : PocoShrineFunction
{
	public readonly FlowerData data;

	private float harvested;
	private GameObject readyGem;

	public PocoFlowerFunction(PocoShrine parentShrine, FlowerData data) : base(parentShrine)
	{
		this.data = data;
	}

	public PocoFlowerFunction(PocoShrine parentShrine, FlowerData data, StorageObject storageObject) : base(parentShrine)
	{
		this.data = data;
		harvested = storageObject.harvested;
	}

	public WeatherManager.Condition conditionToHarvest
	{
		get { return data.weatherType; }
	}

	public override void Update()
	{
		Gather(Time.deltaTime);
		UpdateReadyGem();
	}

	public override void SimTime(float deltaTime)
	{
		Gather(deltaTime);
	}

	private void Gather(float deltaTime)
	{
		if (!Shrine.IsFunctional() || harvested >= data.maxWeatherHarvested)
		{
			return;
		}
		float intensity = WeatherHelpers.GetWeatherIntensityPct(conditionToHarvest) / 100f;
		if (intensity <= 0f)
		{
			return;
		}
		harvested = Mathf.Min(data.maxWeatherHarvested, harvested + data.flatRatePerMin * intensity * deltaTime / 60f);
	}

	public override void HandleTouchTapOnRoot(GameObject whatWasActuallyTapped = null)
	{
		int gems = Mathf.FloorToInt(harvested);
		WeatherGemDefinitionData gem = WeatherManager.Instance().GetWeatherGemDataForCondition(conditionToHarvest);
		if (gems <= 0 || gem == null)
		{
			return;
		}
		harvested -= gems;
		gem.AddToUser(gems);
		if (data.lootShooter)
		{
			Object.Instantiate(data.lootShooter, Position, Quaternion.identity);
		}
		if (QuestManager.Instance())
		{
			QuestManager.Instance().SomethingHappened(BrasarixEvent.Collect, Shrine.Descriptor, gem.name, gems);
		}
		UpdateReadyGem();
		CoreController.Instance().QueueSaveLevel();
	}

	/// <summary>
	/// Shows the gem while a whole one is ready, on the shown flower only.
	/// </summary>
	private void UpdateReadyGem()
	{
		bool show = harvested >= 1f && data.gemToShow && GameObject;
		if (show && !readyGem)
		{
			readyGem = Object.Instantiate(data.gemToShow, Position, Quaternion.identity);
			global::ShrineBehaviour.AttachEffectToGameObject(readyGem, GameObject, Vector3.up);
		}
		else if (!show && readyGem)
		{
			Object.Destroy(readyGem);
			readyGem = null;
		}
	}

	public override void OnHide()
	{
		if (readyGem)
		{
			Object.Destroy(readyGem);
		}
		readyGem = null;
	}

	public override string GetShrineFunctionAsString()
	{
		return "FLOWER";
	}

	public override string GetDebugStatusText()
	{
		return "FLOWER " + conditionToHarvest + " " + harvested.ToString("0.0") + "/" + data.maxWeatherHarvested;
	}

	public override string ToStorageString()
	{
		StorageObject storageObject = new StorageObject
		{
			harvested = harvested
		};
		return JsonMapper.ToJson(storageObject);
	}

	public class StorageObject
	{
		public float harvested;
	}
}
