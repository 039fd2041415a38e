/*
 * A component whose Start and Update do nothing.
 */
using UnityEngine;
public class Mushrooms : MonoBehaviour {
    void Start () {
	
	}
	
	void Update () {
	
	}
}
