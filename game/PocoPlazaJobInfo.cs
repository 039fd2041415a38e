using UnityEngine;

[System.Serializable]
public class PocoPlazaJobInfo {
	public class StorageObject {
		public int stardustReward;
		public int experienceReward;
		public string inputRecipeObject;
		public int inputRecipeCount;
		public float jobTime;
	 }

	[TimeString]
	public float jobTime;
	public CurrencyCost inputRecipe;
	public int stardustReward = 100;
	public int experienceReward = 100;

	/// <summary>
	/// The recipe item is looked up by the name saved in ToStorageObject. That name must still
	/// resolve through StorageRuntimeManager when loading.
	/// </summary>
	public PocoPlazaJobInfo(StorageObject norrozo)
	{
		stardustReward = norrozo.stardustReward;
		experienceReward = norrozo.experienceReward;
		jobTime = norrozo.jobTime;
		inputRecipe = new CurrencyCost(StorageRuntimeManager.Instance().GetItemBaseInfo(norrozo.inputRecipeObject), norrozo.inputRecipeCount);
	}

	public StorageObject ToStorageObject()
	{
		StorageObject norrozo = new StorageObject();

		norrozo.stardustReward = stardustReward;
		norrozo.experienceReward = experienceReward;
		// Only the item's name is stored. The item itself is looked up again when the object is
		// rebuilt.
		norrozo.inputRecipeObject = inputRecipe.item.name;
		norrozo.inputRecipeCount = inputRecipe.amount;
		norrozo.jobTime = jobTime;

		return norrozo;
	}
}
