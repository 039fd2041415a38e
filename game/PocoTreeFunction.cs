using LitJson;
using UnityEngine;

/// <summary>
/// A tree: it grows from its planted size to full size over its GrowthData's maxTime, shows the
/// growth on its procedural plant (baby until full grown, then adult), and a tap opens the tree
/// menu.
/// </summary>
public class PocoTreeFunction : PocoShrineFunction
{
	public readonly TreeData data;

	public PocoTreeFunction(PocoShrine parentShrine, TreeData data) : base(parentShrine)
	{
		this.data = data;
		percentage = 0f;
	}

	public PocoTreeFunction(PocoShrine parentShrine, TreeData data, StorageObject storageObject) : base(parentShrine)
	{
		this.data = data;
		percentage = Mathf.Clamp01(storageObject.percentage);
	}

	/// <summary>
	/// Growth from 0 (just planted) to 1 (full grown).
	/// </summary>
	public float percentage { get; private set; }

	private bool FullGrown
	{
		get { return percentage >= 1f; }
	}

	public override void Update()
	{
		Grow(Time.deltaTime);
	}

	public override void SimTime(float deltaTime)
	{
		Grow(deltaTime);
	}

	private void Grow(float deltaTime)
	{
		if (FullGrown || !Shrine.IsFunctional())
		{
			return;
		}
		float maxTime = data.growthData ? data.growthData.maxTime : 0f;
		percentage = maxTime > 0f ? Mathf.Clamp01(percentage + deltaTime / maxTime) : 1f;
		if (FullGrown && ProceduralMeshNode)
		{
			ProceduralMeshNode.SetToAdult(true, false);
		}
	}

	/// <summary>
	/// The plant is built from the shrine's id, so the same tree always looks the same.
	/// </summary>
	public override void OnShow()
	{
		if (ProceduralMeshNode)
		{
			FactoryStageDefinition.GrowthStage stage = FullGrown ? FactoryStageDefinition.GrowthStage.Adult : FactoryStageDefinition.GrowthStage.Baby;
			ProceduralMeshNode.createFactory(Shrine.Id.GetHashCode(), stage, false);
		}
	}

	public override void HandleTouchTapOnRoot(GameObject whatWasActuallyTapped = null)
	{
		GenericMenuHandler.ShowTreeInfoMenu(this);
	}

	public override string GetShrineFunctionAsString()
	{
		return "TREE";
	}

	public override string GetDebugStatusText()
	{
		return "TREE " + Mathf.RoundToInt(percentage * 100f) + "%";
	}

	public override string ToStorageString()
	{
		StorageObject storageObject = new StorageObject
		{
			percentage = percentage
		};
		return JsonMapper.ToJson(storageObject);
	}

	public class StorageObject
	{
		public float percentage;
	}
}
