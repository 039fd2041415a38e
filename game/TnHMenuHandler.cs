using UnityEngine;

public class TnHMenuHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Tree option; the handler has no body yet.
	/// </summary>
	public void GrowATree(){
	}

	public void GrowAShroom(){
	}

	public void Cancel(){
	}
}
