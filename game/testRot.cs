using UnityEngine;

public class testRot : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
       RectTransform rt = this.GetComponent<RectTransform> ();

		// Sets a fixed 90 degrees about Z once, replacing the rotation set in the editor.
		rt.transform.rotation = Quaternion.Euler ( 0f, 0f, 90f);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
