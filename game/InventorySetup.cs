/*
 * On start, logs an error-level message, then has the storage runtime singleton set up the
 * inventory template with zero counts.
 */
using UnityEngine;

public class InventorySetup : MonoBehaviour {
	
	public InventoryDefinitionData inventoryData;
	
	// Use this for initialization
	void Start () {
		Debug.LogError ("does this happen?") ;
		SetupInventoryTemplateWithZeroCount ();
	}
	
	private void SetupInventoryTemplateWithZeroCount() 
	{
		StorageRuntimeManager.Instance().SetupInventoryTemplateWithZeroCount();
	}
}
