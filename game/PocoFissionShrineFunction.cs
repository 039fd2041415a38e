/*
 * Turns items into stardust at a shrine. An inventory item dropped on the shrine, or a world
 * object passed to FissionWorldObject, is removed and its yield is added to the global stardust
 * score. A loot shooter prefab is then spawned at the shrine's position. Both paths do nothing
 * while the shrine is not functional.
 */
using UnityEngine;

using LitJson;

public class PocoFissionShrineFunction : PocoShrineFunction
{
	public FissionFunctionData data;
	
	public PocoFissionShrineFunction(PocoShrine parentShrine, FissionFunctionData data) : base(parentShrine)
	{
		this.data = data;
	}

	public override string GetDebugStatusText()
	{
		return "DOIN FISSION STUFFS I GUESS";
	}

	public override string GetShrineFunctionAsString()
	{
		return "FISSION";
	}

	public string ToStorageObject()
	{
		return string.Empty;
	}

	public void InitialiseFromStorageObject(string s)
	{
	}
	
	public override void InventoryObjectDraggingOnYou (UIManager.InventoryItemOnYou item)
	{
	}

	public override void InventoryObjectDroppedOnYou(UIManager.InventoryItemOnYou itemDrag)
	{
		if(!Shrine.IsFunctional())
		{	
			return;
		}
		
		Debug.Log("I'm thinking about fusioning this: " + itemDrag.item.displayName);
		// Items whose yield is zero or below stay in storage untouched.
		if(itemDrag.item.stardustFissionYield > 0 )
		{
			// Takes one unit out of the stored stack before the score is credited.
			StorageRuntimeManager.Instance().AddItemCount(itemDrag.item, -1);
			Debug.Log("Bam! Item was turned into stardust");
			CoreController.Instance().stardustScore += itemDrag.item.stardustFissionYield;
			AudioManager.Instance().MissingAudio(string.Empty);
		
			Object.Instantiate(data.lootShooter, Shrine.Position, Quaternion.identity);
		}else
			Debug.Log("Nope - item can't be turned into stardust");
	}

	public bool FissionWorldObject(IPoco poco, int stardustYield)
	{
		if(!Shrine.IsFunctional())
		{		
			return false;
		}
		
		// Only a yield of exactly zero is rejected here, and the poco is then left in place.
		if (stardustYield == 0)
			return false;
		
		Debug.Log("Bam! Item <" + poco + "> was turned into stardust");
		Poco.Factory.DestroyPoco(poco);
		CoreController.Instance().stardustScore += stardustYield;
		AudioManager.Instance().MissingAudio(string.Empty);

		Object.Instantiate(data.lootShooter, Shrine.Position, Quaternion.identity);	

		// True means the poco was destroyed and the score was credited.
		return true;
	}

	public override string ToStorageString()
	{
		// Serializes an empty StorageObject, so none of the function data is written out.
		return LitJson.JsonMapper.ToJson(new StorageObject());
	}
	
	public class StorageObject
	{
		public StorageObject()
		{
		}
	}
}
