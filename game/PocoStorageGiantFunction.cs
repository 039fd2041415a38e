/*
 * Gives a shrine the giant storage role, using a data asset that sets its gem limit. The function
 * is built either from that asset directly or from a saved JSON record that names it.
 * ToStorageString writes that record, and Upgrade grants the new asset's rewards before replacing
 * the asset.
 */
using UnityEngine;
using LitJson;

internal class PocoStorageGiantFunction : PocoShrineFunction
{
	public StorageGiantFunctionData functionData;

	public PocoStorageGiantFunction(PocoShrine parentShrine, StorageGiantFunctionData functionData) : base(parentShrine)
	{
		this.functionData = functionData;
		Validate();
	}

	public PocoStorageGiantFunction(PocoShrine parentShrine, StorageObject storageObject) : base(parentShrine)
	{
		// Loads the data asset from Resources by the name kept in the record, which is the name
		// ToStorageString saves.
		functionData = Resources.Load<StorageGiantFunctionData>(storageObject.data);

		Validate();
	}

	void Validate()
	{
		int test = PocoManager.Instance().GetPocoShrinesWithFunction<PocoStorageGiantFunction>().Count;
		test++;
	}

	public static PocoStorageGiantFunction GetCurrentGiant()
	{
		return PocoManager.Instance().GetPocoShrineFunction<PocoStorageGiantFunction>();
	}

	/// <summary>
	/// Goes through the stored asset's Data and GetStorageGiant instead of returning the field
	/// itself.
	/// </summary>
	public StorageGiantFunctionData FunctionData { get { return functionData.Data.GetStorageGiant(); } }

	public int MaxGems { get { return FunctionData.MaxGems; } }

	public override string ToStorageString()
	{
		StorageObject storageObject = new StorageObject()
		{
			data = functionData.name
		};
		return JsonMapper.ToJson(storageObject);

	}

	public void Upgrade(StorageGiantFunctionData upgrade)
	{
		CurrencyCost.AddToUser(upgrade.RewardsCurrency);
		functionData = upgrade;
	}

	public override string GetShrineFunctionAsString()
	{
		return "GIANT";
	}

	public override string GetDebugStatusText()
	{
		return string.Empty;
	}

	public override bool IsValidDragTarget(PocoFermion fermion)
	{
		return false;
	}

	public class StorageObject
	{
		public string data;
	}
}
