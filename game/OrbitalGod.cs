/*
 * Orbits this transform around a pivot object that eases toward CameraFollow. LateUpdate turns
 * one-finger drags and keyboard axes into a target yaw and pitch. Pinches, the scroll wheel and
 * End/Home set a target distance, and a long stationary touch picks a new CameraFollow by raycast.
 * Smoothed angles and distance then place the rig behind the pivot, and Camera.main gets a tilt
 * scaled by where the distance sits between its limits.
 */
using UnityEngine;

public class OrbitalGod : MonoBehaviour
{
	/// <summary>
	/// Target orbit distance; distanceNew eases toward it, and the tilt is derived from where it
	/// sits between its limits.
	/// </summary>
	public float distance = 10.0f;
	public float xSpeed = 5.0f;
	public float ySpeed = 120.0f;
	public float pinchSpeed;
	public float distanceMin = 5.0f;
	public float distanceMax = 100.0f;
	public float Dampening=5.0f;
	public float rotDampen=6.0f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	private float distanceNew=10f;
	public float topAngle=20f;
	public float bottomAngle=0f;
	private RaycastHit hit;
	/// <summary>
	/// Compared with a hold time measured with Time.time, so it is in seconds.
	/// </summary>
	public float taphold =2000.0f;
	private float startTime;
	private bool doOnce;
	/// <summary>
	/// Object that the pivot follows; it must be set before LateUpdate, which reads its position
	/// unconditionally.
	/// </summary>
	public GameObject CameraFollow;
	private bool cameraMoving = false;

	[HideInInspector]
	public bool PlacementMode = false;

	private float x = 0.0f;
	private float y = 0.0f;
	private float NewX = 0.0f;
	private float NewY = 0.0f;
	private float NewCurrentAngle = 0.0f;
	private GameObject CameraTarget;
	private Touch touch;
	
	private Vector3 NewCameraPos = new Vector3 (0, 0, 0);
	
	
	[AddComponentMenu("Camera-Control/Orbital God View")]
	void Start()
	{
		CameraTarget = new GameObject ("cameraTarget");
		var angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x+48;
	}
	void Update()
	{
		if(Input.GetMouseButtonDown(0) || Input.touchCount ==1)
		{
			RaycastHit hit;
			Ray TouchRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (cameraMoving && Physics.Raycast(TouchRay, out hit))
            {
                MeshCollider meshCollider = hit.collider as MeshCollider;
                if (meshCollider != null)
                {
                    GameObject TouchedObject = hit.transform.gameObject;
                    Mesh mesh = TouchedObject.GetComponent<MeshFilter>().mesh;
                    Debug.Log(mesh.name);
                }
            }
        }
    }
    void touchInputController() {
	}
	
	void LateUpdate()
	{
		float tempTime = Time.time;


		if(Input.touchCount == 0)
		{
			doOnce = false;
			cameraMoving = false;
		}

		if(CameraTarget)
		{
			if (Input.touchCount ==1) 
			{
				if(Input.GetTouch(0).phase == TouchPhase.Stationary)
				{
					if(Input.GetTouch(0).phase != TouchPhase.Moved)
					{
						cameraMoving = true;
						// doOnce marks that the hold start is recorded, so the start time is taken
						// only on the first stationary frame.
						if(doOnce == false)
						{
							startTime = tempTime;
							doOnce = true;
						}
						float tapTime = tempTime - startTime;
						// E.g. with taphold 2, holding still for 2 seconds picks the object under
						// the finger; resetting doOnce starts a new hold.
						if(tapTime >= taphold)
						{
							Ray ray;
							ray = Camera.main.ScreenPointToRay( Input.GetTouch(0).position );
							if (Physics.Raycast(ray, out hit))
							{
								CameraFollow = hit.transform.gameObject;
								doOnce = false;
							}

						}
					}
				}
			}
			if(Input.touchCount ==1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					cameraMoving = true;
					touch = Input.GetTouch(0);
					// E.g. a 10-pixel horizontal drag with xSpeed 5 adds 10*5*0.02 = 1 degree of
					// yaw.
					x += touch.deltaPosition.x * xSpeed * 0.02f;
					y -= touch.deltaPosition.y * ySpeed * 0.02f;
					y = ClampAngle(y, yMinLimit, yMaxLimit);
				}
			}
			if(Input.touchCount >1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
				{
					cameraMoving = true;
					Debug.Log("cameraMoving = " + cameraMoving);

					Touch touchZero = Input.GetTouch(0);
					Touch touchOne = Input.GetTouch(1);

					Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
					Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

					float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
					float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

					float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
					// Pinch moves distance by the change in finger spread this frame, e.g. fingers
					// closing by 3 px zoom out by 30, kept within distanceMin and distanceMax.
					distance = Mathf.Clamp (distance + deltaMagnitudeDiff *10, distanceMin, distanceMax);
				}
			}

			
			x += Input.GetAxis("Horizontal") * xSpeed;
			
			y -= Input.GetAxis("Vertical")*ySpeed *0.02f;
			y = ClampAngle (y, yMinLimit, yMaxLimit);
			
			// Each frame closes deltaTime*rotDampen of the gap; at 60 fps with rotDampen 6, that
			// is 10 percent.
			NewX=Mathf.Lerp (NewX, x, Time.deltaTime*rotDampen);
			NewY=Mathf.Lerp (NewY, y, Time.deltaTime*rotDampen);
			
			//new top and bottom with new max and min
			var DistanceFromMin = Mathf.Abs(distanceMax - distanceMin);
			// distanceMax must differ from distanceMin, because their gap is the divisor. E.g.
			// distance 52.5 with limits 5 and 100 gives 0.5, and with angles 20 and 0 that gives a
			// target tilt of 10 degrees.
			var DistancePercent = (distance - distanceMin)/DistanceFromMin;
			
			var topToBottom = topAngle - bottomAngle;
			
			var newCurrentTopFromBottom = ((topToBottom*DistancePercent)+bottomAngle);
			
			NewCurrentAngle=Mathf.Lerp (NewCurrentAngle, newCurrentTopFromBottom, Time.deltaTime*rotDampen);
			
			// The tilt goes onto Camera.main's local rotation as a negative X rotation, separate
			// from this transform's orbit rotation.
			Quaternion camRotation = Quaternion.Euler (-NewCurrentAngle, 0, 0);
			Camera.main.transform.localRotation=camRotation;

			
			Quaternion rotation = Quaternion.Euler(NewY, NewX, 0);
			
			// Scroll values are clamped here, as pinch ones are above, so distance stays within
			// distanceMin and distanceMax before it is used.
			distance = Mathf.Clamp (distance - Input.GetAxis ("Mouse ScrollWheel")*10, distanceMin, distanceMax);
			distanceNew=Mathf.Lerp (distanceNew,distance,Time.deltaTime*Dampening);
			// E.g. with no rotation and distanceNew 10, the rig sits 10 units behind the pivot on
			// -Z and faces it.
			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distanceNew) + CameraTarget.transform.position;
			
			transform.rotation = rotation;
			transform.position = position;
			
			
			if (Input.GetKey(KeyCode.End)) distance = distanceMax;
			if (Input.GetKey(KeyCode.Home)) distance = distanceMin;
		}
		
		// This runs outside the CameraTarget check and eases each axis toward CameraFollow at the
		// Dampening rate.
		NewCameraPos = CameraFollow.transform.position;
		CameraTarget.transform.position = new Vector3(Mathf.Lerp(CameraTarget.transform.position.x, NewCameraPos.x, Time.deltaTime*Dampening), 
		                                              Mathf.Lerp(CameraTarget.transform.position.y, NewCameraPos.y, Time.deltaTime*Dampening),
		                                              Mathf.Lerp(CameraTarget.transform.position.z, NewCameraPos.z, Time.deltaTime*Dampening));
		
	}
	

	/// <summary>
	/// Wraps once by 360 and then clamps; e.g. 370 becomes 10 and stays, while -400 becomes -40 and
	/// is clamped to -20 by the default limits.
	/// </summary>
	static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle, min, max);
	}
}
