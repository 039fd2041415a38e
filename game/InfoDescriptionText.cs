using UnityEngine;

/// <summary>
/// Placeholder behaviour with empty Unity callbacks.
/// </summary>
public class InfoDescriptionText : MonoBehaviour {
	
	public InfoDescriptionText()
	{
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
