using UnityEngine;

/// <summary>
/// Placeholder behaviour with empty Unity callbacks.
/// </summary>
public class InventoryItemDropTarget : MonoBehaviour {
	
	public InventoryItemDropTarget()
	{
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
