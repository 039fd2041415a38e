using UnityEngine;

public class VectorTest : MonoBehaviour {

	/*startPoint is the place where your branch will start fromm.
	endPoint is where the branch will stop. */
	public GameObject startPoint;
	public GameObject endPoint;
	/* positionOnVector is how far along the start of the vector to the end
	the branch is located. It is set as a slider here*/
	[Range(0f,1f)]
	public float positionOnVector;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	//Getting the position of the edge points (this wont be needed in your script
		/* We are getting the position of the start and end Points.
		 * using that we are drawing a line between them. This line
		 * represents a vector. We then RotateAround 0,0,0 which is the
		 * origen with the axis of rotation set at Vector3.up. The angle that it will
		 * rotate is then multiplied by the positionOnVector. Since the slider for positionOnVector is
		 * set between 0 and 1 the angle will change depending on the slider.*/
		
		Vector3 startPosition = startPoint.gameObject.transform.position;
		Vector3 endPosition = endPoint.gameObject.transform.position;

		// The line only shows in the Scene view, or in the Game view when gizmos are on.
		Debug.DrawLine(startPosition,endPosition,Color.red);

		// The rotation is applied every frame, so the object keeps turning around the origin. At a
		// slider value of 0.5 it turns 10 degrees per frame, so the speed depends on frame rate.
		transform.RotateAround(Vector3.zero, Vector3.up, 20 * positionOnVector);

		
	}
}
