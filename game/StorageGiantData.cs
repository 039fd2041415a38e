using UnityEngine;

/// <summary>
/// Names the storage giant asset whose settings apply, so a level asset can point at another one.
/// </summary>
[System.Serializable]
public class StorageGiantData
{
	[Tooltip("Resources name of the StorageGiantFunctionData that applies")]
	public string storageGiant;

	public StorageGiantFunctionData GetStorageGiant()
	{
		return Resources.Load<StorageGiantFunctionData>(storageGiant);
	}
}
