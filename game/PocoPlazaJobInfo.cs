/*
 * Converts a plaza job's settings to and from StorageObject, a flat form that keeps the input item
 * by name. ToStorageObject copies the rewards and job time and writes inputRecipe.item.name. The
 * constructor copies them back and rebuilds the CurrencyCost by looking that name up through
 * StorageRuntimeManager, so a round trip depends on the lookup finding the same item.
 */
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

	public PocoPlazaJobInfo(StorageObject storageObject)
	{
		stardustReward = storageObject.stardustReward;
		experienceReward = storageObject.experienceReward;
		jobTime = storageObject.jobTime;
		inputRecipe = new CurrencyCost(StorageRuntimeManager.Instance().GetItemBaseInfo(storageObject.inputRecipeObject), storageObject.inputRecipeCount);
	}

	public StorageObject ToStorageObject()
	{
		StorageObject storageObject = new StorageObject();

		storageObject.stardustReward = stardustReward;
		storageObject.experienceReward = experienceReward;
		storageObject.inputRecipeObject = inputRecipe.item.name;
		storageObject.inputRecipeCount = inputRecipe.amount;
		storageObject.jobTime = jobTime;

		return storageObject;
	}
}
