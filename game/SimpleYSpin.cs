using UnityEngine;

public class SimpleYSpin: MonoBehaviour {

	// Use this for initialization
	void Start () {
	    
	}

	// Update is called once per frame
	void Update () {
	    // 90 degrees per second about local up, one full turn every 4 seconds at any frame rate.
	    transform.Rotate(Vector3.up * Time.deltaTime * 90f);	
	}
}
