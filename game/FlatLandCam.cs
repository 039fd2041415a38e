/*
 * Drives a Unity camera over terrain by moving a pivot object (godModeCamLookAtPoint) and placing
 * the camera on a curve through zoomTransforms chosen by a zoom factor. Each FixedUpdate first
 * applies decaying pan momentum, then either steers the pivot toward a tracked target, eases the
 * camera back after tracking, or runs free mode (arrow-key orbit, ground following, scroll zoom
 * and spin decay). Touch handlers turn finger drags into world-space deltas that move the pivot
 * and become the momentum used after release. Pivot moves are clamped to a radius around
 * worldCentreLocation, which TerrainIsReady sets, and optionally to a distance from the entangled
 * area.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlatLandCam : MonoBehaviour {
	public GameObject godModeCamLookAtPoint;
	public List<Transform> zoomTransforms;

	/// <summary>
	/// Yaw still to be applied to the pivot in free mode; each GodModeTrackUpdate applies 80% of it
	/// and keeps the rest, e.g. 10 gives 8 degrees applied and 2 left.
	/// </summary>
	private float godModeCamTotalRotationAngle;
	/// <summary>
	/// Ground point captured by TerrainIsReady; GodModeMoveCamera measures the boundary radius from
	/// it, so it reads as zero until then.
	/// </summary>
	private Vector3 worldCentreLocation;

	/// <summary>
	/// Written on every HandlePanTouchRecognizedCamMove call with the projection of the previous
	/// touch sample.
	/// </summary>
	private bool prevRayHitSomething = false;
	private Vector3 prevRayHitPos;

	// we are going to yeild the camera to a temporary target, before returning it to us
	private bool revertCamFromObjectTrackToTouchTrack = false;

	/// <summary>
	/// Non-null while tracking; it takes priority over every other mode in FixedUpdate and is
	/// cleared on arrival or by ClearLookTarget.
	/// </summary>
	private TargetingInfo targetingInfo;

	private static FlatLandCam _instance;

	/// <summary>
	/// Lazily finds the first FlatLandCam in the scene on first access; stays null if there is
	/// none.
	/// </summary>
	public static FlatLandCam Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<FlatLandCam>();
			}

			return _instance;
		}
	}

	/// <summary>
	/// Object tracking
	/// </summary>
	private Vector3 camTargetPosition = Vector3.zero;
	/// <summary>
	/// RevertCamFromObjectTrackToTouchTrack eases the camera and its look point toward this and
	/// camTargetPosition.
	/// </summary>
	private Vector3 touchTrackLookAtTargetPosition = Vector3.zero;

	[Header("Tracking camera Settings")]
	public float objectTrackDistance = 15.0f;
	public float objectTrackHeight = 10.0f;
	public float objectTrackTargetHeight = 5.0f;
	public float objectTrackDistanceThreshold = 0.1f;
	/// <summary>
	/// Revert ends once the camera is within this many units of camTargetPosition.
	/// </summary>
	public float objectTrackDistanceThresholdForRevert = 0.02f;

	// camera boundary radius -- relative to centre of escape level
	public float cameraBoundaryRadius = 25.0f;

	// how much of the screen does the area get before we push it
	[Tooltip("Percentage of screen for boundary.")]
	public float leftRightBordersPercentageOfScreen = 0.1f;
	public float topBorderPercentageOfScreen = 0.1f;
	public float bottomBorderPercentageOfScreen = 0.1f;

	/// <summary>
	/// SmoothDamp velocity state; it must persist between calls for the damping to stay continuous.
	/// </summary>
	Vector3 camVelocity;
	Vector3 camLookVelocity;



	/// <summary>
	/// Godmode Values
	/// </summary>
	/// 

	[Header("God Mode camera Settings")]
	public float godModeZoomFactor = 1.0f;
	public float godModeCamYaxisOffset = 12;
	public float godModeCamZaxisOffset = -20;

	public float minFOV = 20;
	public float maxFOV = 60;

	// camera boundary radius -- relative to centre of escape level
	public float godModeCameraBoundaryRadius = 35.0f;

	public bool lockToEntanglement = true;
	public float allowableEntanglementDistance = 5f;


	/// <summary>
	/// Screen position of the previous pan sample, used as the start point of each drag delta.
	/// </summary>
	Vector2 godModePrevTouchPos = Vector2.zero;

	// this is the offset from the god mode camera lookAtPoint
	Vector3 currCamLookAtPosition = Vector3.zero;
	/// <summary>
	/// A change in finger count resets the previous touch position so the move produces no jump.
	/// </summary>
	int prevNumTouches = 0;


	/// <summary>
	/// Universal
	/// </summary>
	/// 
	[Header("Universal")]
	public float ZoomSpeed = 1.0f;
	/// <summary>
	/// Divisor of the momentum moving average; a larger value makes the average follow
	/// touchVelocity more slowly. It must not be zero.
	/// </summary>
	public int TouchVelocityFrames = 3;
	public float TouchVelocityDamping = 0.8f;

	public CamParam CamParams = new CamParam();

	/// <summary>
	/// Touch/Mouse Values
	/// </summary>
	Vector2? touchSmoothPos = null;
	/// <summary>
	/// Non-null only while a finger is dragging; UpdateTouchVelocity applies momentum only when it
	/// is null.
	/// </summary>
	Vector3? touchWorldPos = null;
	Vector3 touchVelocity = Vector3.zero;
	Vector3 touchVelocityMovingAverage = Vector3.zero;

	/// <summary>
	/// Each call creates a new ground-stuck "worldCenter" object for the boundary centre and drops
	/// the pivot onto the interpolated ground below the camera, raised by CamParams.heightOffset.
	/// </summary>
	public void TerrainIsReady() {
		// what is the boundary for camera godmode?
		Transform camFocus = new GameObject().transform;
		LandUtil.StickTransformToGround(camFocus);
		camFocus.gameObject.name = "worldCenter";
		worldCentreLocation = camFocus.position;

		Vector3 smoothPos;
		SmoothGroundPosUnlerped(this.transform.position, out smoothPos);

		godModeCamLookAtPoint.transform.position = smoothPos;
	}

	void Awake() {
		// Uses Unity's Object-to-bool conversion, so a missing AudioManager loads the
		// "AudioManager" prefab from Resources before it is reparented under the camera.
		if (FindObjectOfType<AudioManager>() == false) {
			// we couldn't find the prefab
			Instantiate(Resources.Load("AudioManager"));
		}

		GameObject audioMan = FindObjectOfType<AudioManager>().gameObject;
		audioMan.transform.SetParent(this.transform);
	}

	/// <summary>
	/// Momentum runs before the mode choice, so a released drag keeps coasting even while tracking;
	/// the entanglement clamp runs last and overrides any move made this step.
	/// </summary>
	void FixedUpdate() {
		UpdateTouchVelocity();

		if(targetingInfo != null) {
			ObjectTrackUpdate();
		} else if (revertCamFromObjectTrackToTouchTrack) {
			RevertCamFromObjectTrackToTouchTrack();
		} else {

			LeftRightRotate(2);

			// update the godmode no matter what
			GodModeTrackUpdate();
		}

		if (lockToEntanglement == true) {
			ClampToEntanglement();
		}
	}

	/// <summary>
	/// Orbits around the ground under the screen centre by keyOrbitSpeed degrees per fixed step;
	/// holding both arrows applies opposite rotations in the same step.
	/// </summary>
	void LeftRightRotate(float keyOrbitSpeed)
	{
		if (Input.GetKey(KeyCode.LeftArrow))
		{
			GodModeRotate(keyOrbitSpeed, new Vector2(Screen.width, Screen.height) * 0.5f);
		}

		if (Input.GetKey(KeyCode.RightArrow))
		{
			GodModeRotate(-keyOrbitSpeed, new Vector2(Screen.width, Screen.height) * 0.5f);
		}
	}

	/// <summary>
	/// touchVelocity decays by TouchVelocityDamping each step and the moving average chases it;
	/// e.g. velocity (3,0,0), average zero, damping 0.8, frames 3 gives 2.4 and an average of 0.8.
	/// The move uses the average from before this step's update.
	/// </summary>
	void UpdateTouchVelocity()
	{
		touchVelocity *= TouchVelocityDamping;

		if (touchWorldPos == null)
		{
			GodModeMoveCamera(touchVelocityMovingAverage);
		}

		touchVelocityMovingAverage += (touchVelocity - touchVelocityMovingAverage) / TouchVelocityFrames;
	}

    /// <summary>
    /// Each step closes 10% × speed of the remaining gap, so at speed 1 a 10-unit gap moves 1 then
    /// 0.9. Tracking ends when that step drops below 0.2 (a gap under 2 units at speed 1) and any
    /// zoom is within 0.01; the final step is still applied.
    /// </summary>
    void ObjectTrackUpdate()
    {
        if (targetingInfo == null)
        {
            return;
        }

        Vector3 destination;
        // The ground sample's success flag is ignored, so a failed lookup still yields a height
        // interpolated from partial samples.
        SmoothGroundPosUnlerped(targetingInfo.TrackingPos, out destination);

        if (targetingInfo.Angle != null)
        {
            float targetAngle = (float)targetingInfo.Angle;
            Vector3 cameraRotation = godModeCamLookAtPoint.transform.eulerAngles;

            // Yaw lerps 10% × speed of the way to the target angle each step, taking the shorter
            // way around.
            cameraRotation.y = Mathf.LerpAngle(cameraRotation.y, targetAngle, 0.1f * targetingInfo.speed);
            godModeCamLookAtPoint.transform.eulerAngles = cameraRotation;
        }

        var delta = destination - godModeCamLookAtPoint.transform.position;

        bool zoomFinished = true;
        if (targetingInfo.zoom)
        {
            godModeZoomFactor = Mathf.Lerp(godModeZoomFactor, targetingInfo.zoomTarget, 0.1f);
            zoomFinished = Mathf.Abs(godModeZoomFactor - targetingInfo.zoomTarget) < 0.01f;
        }

        delta = delta * targetingInfo.speed * 0.1f;

        // if we have reached the target reset to null
        if (delta.magnitude < 0.2f)
        {
            if(zoomFinished) {
                targetingInfo = null;
            }
        }

        godModeCamLookAtPoint.transform.Translate(delta, Space.World);
        ApplyZoomToTransform();
    }

	/// <summary>
	/// Camera and look point both SmoothDamp with a 0.5 second smooth time; the look point is
	/// applied with LookAt, so rotation follows it.
	/// </summary>
	void RevertCamFromObjectTrackToTouchTrack()
	{
		Vector3 lookAtTarget = touchTrackLookAtTargetPosition;
		Vector3 camTarget = camTargetPosition;

		transform.position = Vector3.SmoothDamp (transform.position, camTarget, ref camVelocity, 0.5f);
		currCamLookAtPosition = Vector3.SmoothDamp (currCamLookAtPosition, lookAtTarget, ref camLookVelocity, 0.5f);
		transform.LookAt (currCamLookAtPosition);


		if (Vector3.Distance (camTarget, transform.position) < objectTrackDistanceThresholdForRevert) {
			revertCamFromObjectTrackToTouchTrack = false;
		}
	}

	/// <summary>
	/// Pushes the pivot when the touch lies in a border band, with strength growing toward the
	/// screen edge; e.g. width 1000 and a 0.1 border gives a left boundary of 100, and x = 25
	/// yields (100−25)/100 = 0.75, so 1.5 units to the camera's left.
	/// </summary>
	public void TrackTouchLocation(Vector2 touchLocation)
	{
		float rightBoundary = (1 - leftRightBordersPercentageOfScreen) * Screen.width;
		float leftBoundary = leftRightBordersPercentageOfScreen * Screen.width;

		Vector3 pushDir = Vector3.zero;

		float pushSpeed = 2.0f;
		bool pushLocationActive = false;

		if (touchLocation.x < leftBoundary)
		{
			float currDistFromEdge = Mathf.Abs(leftBoundary - touchLocation.x) / leftBoundary;

			pushDir += transform.TransformDirection(Vector3.left) * currDistFromEdge * pushSpeed;
			pushLocationActive = true;
		}

		if (touchLocation.x > rightBoundary)
		{
			// will be from 0 to 1
			float currDistFromEdge = Mathf.Abs(rightBoundary - touchLocation.x) / (Screen.width - rightBoundary);

			pushDir += transform.TransformDirection(Vector3.right) * currDistFromEdge * pushSpeed;
			pushLocationActive = true;
		}

		// Screen y starts at the bottom, so the top band is y above 90% of the height when the
		// percentage is 0.1.
		float topBoundary = (1 - topBorderPercentageOfScreen) * Screen.height; // bottom is (0,0) top is (W, H)
		float bottomBoundary = bottomBorderPercentageOfScreen * Screen.height;
		float pushSpeedY = 2.5f;

		if (touchLocation.y > topBoundary)
		{
			// will be from 0 to 1
			float currDistFromEdge = Mathf.Abs(topBoundary - touchLocation.y) / (Screen.height - topBoundary);

			Quaternion q = transform.rotation;
			Vector3 newDir = Vector3.forward;
			// Only the camera's yaw is kept, so the push is horizontal regardless of camera pitch.
			Vector3 negateRxRz = Quaternion.Euler(0, q.eulerAngles.y, 0) * newDir;
			pushDir += negateRxRz * currDistFromEdge * pushSpeedY;
			pushLocationActive = true;
		}

		if (touchLocation.y < bottomBoundary)
		{
			// will be from 0 to 1
			float currDistFromEdge = Mathf.Abs(bottomBoundary - touchLocation.y) / (bottomBoundary);

			Quaternion q = transform.rotation;
			Vector3 newDir = Vector3.back;
			Vector3 negateRxRz = Quaternion.Euler(0, q.eulerAngles.y, 0) * newDir;
			pushDir += negateRxRz * currDistFromEdge * pushSpeedY;
			pushLocationActive = true;
		}
		if (pushLocationActive)
		{
			GodModeMoveCamera(pushDir);
		}
	}



	/// <summary>
	/// Draws the zoom curve's control polygon and spheres at the pivot and at the last orbit
	/// centre.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		for (int i = 0; i < zoomTransforms.Count - 1; i++)
		{
			int nextInd = i + 1;
			Gizmos.DrawLine(zoomTransforms[i].position, zoomTransforms[nextInd].position);
		}

		Gizmos.DrawSphere(godModeCamLookAtPoint.transform.position, 0.5f);
		Gizmos.DrawSphere(rotatingAround, 0.5f);
	}

	bool SmoothGroundPosUnlerped(Vector3 pos, out Vector3 posOut)
	{
		bool res = SmoothGroundPosUnlerpedStatic (pos, out posOut);
		posOut.y = posOut.y + CamParams.heightOffset;
		return res;
	}

	/// <summary>
	/// Bilinearly interpolates ground height between the four integer grid corners around pos; e.g.
	/// (3.25, 7.5) uses corners x 3–4 and z 7–8 with weights 0.25 in x and 0.5 in z. After the
	/// first failed lookup the rest are skipped and keep pos's own y, and false is returned.
	/// </summary>
	static bool SmoothGroundPosUnlerpedStatic(Vector3 pos, out Vector3 posOut)
	{
		Vector3 tl = new Vector3(Mathf.Floor(pos.x), 0, Mathf.Floor(pos.z));
		// For the integer tl this is always tl + 1 on each axis.
		Vector3 br = new Vector3(Mathf.Ceil(tl.x + 0.1f), 0, Mathf.Ceil(tl.z + 0.1f));

		bool success = true;

		// find the 4 outlying points
		Vector3 tl2 = pos;
		success = success && LandUtil.GetGroundPos(new Vector3(tl.x, 0, tl.z), ref tl2);



		Vector3 bl2 = pos;
		success = success && LandUtil.GetGroundPos(new Vector3(tl.x, 0, br.z), ref bl2);

		Vector3 tr1 = pos;
		success = success && LandUtil.GetGroundPos(new Vector3(br.x, 0, tl.z), ref tr1);

		Vector3 br1 = pos;
		success = success && LandUtil.GetGroundPos(new Vector3(br.x, 0, br.z), ref br1);

		Vector3 lerps = pos - tl;

		float l1 = Mathf.Lerp(tl2.y, bl2.y, lerps.z);
		float l2 = Mathf.Lerp(tr1.y, br1.y, lerps.z);

		float finalLerp = Mathf.Lerp(l1, l2, lerps.x);

		pos.y = finalLerp;
		posOut = pos;
		return success;
	}

	/// <summary>
	/// Moves only heightDamping of the way to the sampled height; at 0.1, a 10-unit gap closes by 1
	/// per call.
	/// </summary>
	bool SmoothGroundPos(Vector3 pos, out Vector3 posOut) {
		bool res = SmoothGroundPosUnlerped (pos, out posOut);
		posOut.y = Mathf.Lerp(pos.y, posOut.y, CamParams.heightDamping);
		return res;
	}

	/// <summary>
	/// Moves the parent, so the camera must have one; nothing moves unless all four ground samples
	/// succeed.
	/// </summary>
	void FollowGround()
	{
		Vector3 smoothPos;
		if (SmoothGroundPos(this.transform.parent.position, out smoothPos))
		{
			this.transform.parent.position = smoothPos;
		}
	}



	void GodModeTrackUpdate()
	{
		// this is used to histerisys clamp on godmode rotate
		FollowGround ();

		// ApplyZoomToTransform overwrites this at once with the curve position; the ground clamp
		// then acts on that result.
		this.transform.localPosition = new Vector3(0, godModeCamYaxisOffset, godModeCamZaxisOffset);
		ApplyZoomToTransform ();

		// the camera cannot go below some height
		ForceAboveGround();

		// allow mouse scroll - for fun
		float mouseScroll = 0.0f;
		if (Input.mousePresent) {
			mouseScroll = Input.GetAxis ("Mouse ScrollWheel");
		}
		// Scroll zoom changes the factor after the curve was applied, so it shows on the next
		// step.
		GodModeZoom(mouseScroll * 0.1f);

		// reduce the spin to 0
		float degreesPerFrameLerp = 0.2f;

		float newDegreesPerFrame = Mathf.Lerp(godModeCamTotalRotationAngle, 0, degreesPerFrameLerp);
		godModeCamTotalRotationAngle -= newDegreesPerFrame;
		godModeCamLookAtPoint.transform.Rotate(new Vector3(0, 1, 0), newDegreesPerFrame);
	}

	/// <summary>
	/// Keeps the camera at least 3 units above the ground reported under it, changing only y.
	/// </summary>
	void ForceAboveGround() {
		Vector3 groundPos = LandUtil.GetGroundPositionFromTransform(this.transform);

		float distFromGround = 3.0f;
		Vector3 currPos = this.transform.position;

		if (currPos.y <= groundPos.y + distFromGround) {
			this.transform.position = new Vector3(this.transform.position.x, groundPos.y + distFromGround, this.transform.position.z);
		}
	}

	void ApplyZoomToTransform() {

		// Factor 1 gives t = 0, the first zoom transform; factor 0 gives t = 1, the third.
		float godModeZoomFactorInverted = 1.0f - godModeZoomFactor;
		Vector3 v;
		Quaternion q;
		SplineTransform(godModeZoomFactorInverted, zoomTransforms, out v, out q);
		transform.position = v;
		transform.rotation = q;
	}

	// we'll say that zoomTransforms.Count > 2 and == the order
	static void SplineTransform(float t, List<Transform> transforms, out Vector3 outv, out Quaternion outq) {
		// A = P0 and P1
		// B = P1 and P2
		// mid = lerp(t)

		List<Transform> trans = transforms;
		Vector3 A = Vector3.Lerp(trans[0].position, trans[1].position, t);
		Vector3 B = Vector3.Lerp(trans[1].position, trans[2].position, t);

		outv = Vector3.Lerp(A, B, t);

		Quaternion qA = Quaternion.Slerp(trans[0].rotation, trans[1].rotation, t);
		Quaternion qB = Quaternion.Slerp(trans[1].rotation, trans[2].rotation, t);
		outq = Quaternion.Lerp (qA,qB,t);
	}

	void ClampToEntanglement() {
		if (lockToEntanglement == false) {
			return;
		}
		godModeCamLookAtPoint.transform.position = ClampToEnt (godModeCamLookAtPoint.transform.position, allowableEntanglementDistance);
	}

	/// <summary>
	/// A point outside the entangled area whose edge distance exceeds maxDistance is pulled along
	/// the line to its closest entangled point until it is exactly maxDistance away; e.g. 5 allowed
	/// and 8 away becomes 5. If no closest point is found, the position is kept.
	/// </summary>
	static Vector3 ClampToEnt(Vector3 pos, float maxDistance) {
		// calculate the exact position of border

		// do it for position the god obj is looking at

		EntanglementField ef = EntanglementField.Instance ();
		if (ef.IsEntangled (pos) == false) {
			float distanceToBorder = ef.DistanceToEdge (pos);

			if (distanceToBorder > maxDistance) {
				Vector3 closePos = pos;
				if (ef.GetClosestEntangledPoint (pos, ref closePos)) {
					pos = closePos + (pos - closePos).normalized * maxDistance;
				}

			}
		}

		return pos;

	}

	/// <summary>
	/// Approaches a target assumed to move linearly, scaling the leftover offset by
	/// exp(−deltaTime·speed); that product must be nonzero because it divides the target's
	/// displacement.
	/// </summary>
	Vector3 SmoothApproach(Vector3 pastPosition, Vector3 pastTargetPosition, Vector3 targetPosition, float speed) {
		float t = Time.deltaTime * speed;
		Vector3 v = (targetPosition - pastTargetPosition) / t;
		Vector3 f = pastPosition - pastTargetPosition + v;
		return targetPosition - v + f * Mathf.Exp(-t);
	}

    /// <summary>
    /// A null target leaves any current tracking as it is; otherwise the new target replaces the
    /// old one.
    /// </summary>
    public void SetLookTarget(IPoco target, bool zoom, float zoomTarget, bool withAngle = false, float speed = 1)
    {
		if (target != null)
		{
			this.targetingInfo = new PocoTargetingInfo { trackingTarget = target, zoomTarget = zoomTarget, zoom = zoom, withAngle = withAngle, speed = speed };
		}
    }

	public void SetLookTarget(Vector3 target, bool zoom, float zoomTarget, float speed = 1)
	{
		this.targetingInfo = new PosTargetingInfo() { trackingPos = target, zoomTarget = zoomTarget, zoom = zoom, speed = speed };
	}

	/// <summary>
	/// Stops tracking at once without easing, since the revert flag is not set.
	/// </summary>
	public void ClearLookTarget()
	{
		targetingInfo = null;
	}

    /// <summary>
    /// Keeps the pivot within godModeCameraBoundaryRadius of the centre by projecting overshoots
    /// onto the boundary; e.g. radius 35, offset (30,0,0) plus move (10,0,0) lands at (35,0,0).
    /// </summary>
    public void GodModeMoveCamera(Vector3 moveDirection)
    {
        Vector3 camCenterToGodLook = godModeCamLookAtPoint.transform.localPosition - worldCentreLocation;
        Vector3 touchMoveWorldPoint = camCenterToGodLook + moveDirection;

        if (Vector3.Magnitude(touchMoveWorldPoint) < godModeCameraBoundaryRadius)
        {
            godModeCamLookAtPoint.transform.localPosition = (worldCentreLocation + touchMoveWorldPoint);
        }
        else
        {
            Vector3 tNor = Vector3.Normalize(touchMoveWorldPoint);
            Vector3 oneBound = tNor * godModeCameraBoundaryRadius;

            godModeCamLookAtPoint.transform.localPosition = worldCentreLocation + oneBound;
        }

        ClampToEntanglement();
    }

    public void ConvertScreenPosToWorldPos(Plane xzPlane, Vector2 screenPos, out bool hitSomething, out Vector3 worldPos)
    {
        Camera cam = GetComponent<Camera>();

        float rayDistance;

        //  ray through mouse position
        Ray cameraRay = cam.ScreenPointToRay(screenPos);

        // Callers should read worldPos only when hitSomething is true; on a miss the distance
        // Plane.Raycast reports is not a real hit.
        hitSomething = xzPlane.Raycast(cameraRay, out rayDistance);
        worldPos = cameraRay.GetPoint(rayDistance);
    }

    public void UniversalZoomCameraController(float zoomInput)
	{
		GodModeZoom(zoomInput * ZoomSpeed);
	}

	/// <summary>
	/// Maps 0..1 to 0..1, slow at both ends and steep in the middle; 0.25 gives 0.03125 and 0.75
	/// gives 0.96875.
	/// </summary>
	float easeInOutQuart(float t)
	{
		if (t < 0.5)
			return 8f * t * t * t * t;

		float f = t - 1f;
		return 1f - (8f * f * f * f * f);
	}

	void GodModeZoom(float touchInputZoomFactor) {
		if (CamParams.zoomEnabled == false)
        {
            return;
        }

		bool touchCenterOut = godModeZoomFactor > 0.5f == touchInputZoomFactor > 0.0f;

		touchCenterOut = false;

		if (touchCenterOut)
		{
			float a = easeInOutQuart (godModeZoomFactor);
			float b = easeInOutQuart(Mathf.Clamp(godModeZoomFactor + touchInputZoomFactor, 0f, 1f));
			float c = b - a;

			godModeZoomFactor += c;
		}
		else {
			// The factor moves by the raw input and is then clamped; e.g. 0.95 + 0.1 ends at 1.
			// The field of view is reset to maxFOV on every call.
			godModeZoomFactor += touchInputZoomFactor;
		}

		godModeZoomFactor = Mathf.Clamp(godModeZoomFactor, 0.0f, 1.0f);
		Camera mcam = GetComponent<Camera>();
		mcam.fieldOfView = maxFOV;
	}

	/// <summary>
	/// Ground point of the last orbit centre, also drawn as a gizmo.
	/// </summary>
	Vector3 rotatingAround;

	/// <summary>
	/// Ignored while tracking. A temporary copy of the camera transform is orbited around the
	/// ground under touchPos; the pivot takes the copy's yaw and shifts by the copy's displacement,
	/// then the copy is destroyed.
	/// </summary>
	public void GodModeRotate(float rotateAngle, Vector2 touchPos)
	{
		if (targetingInfo != null)
			return;

		LandUtil.GetGroundPosFromTouchFast(touchPos, ref rotatingAround);

		// copy the values of current transforms
		GameObject a = new GameObject();
		a.transform.position = transform.position;
		a.transform.rotation = transform.rotation;

		a.transform.RotateAround (rotatingAround, Vector3.up, rotateAngle);

		godModeCamLookAtPoint.transform.rotation = Quaternion.Euler (0, a.transform.rotation.eulerAngles.y, 0);
		godModeCamLookAtPoint.transform.position += a.transform.position - transform.position;
		Destroy (a);

	}


	/// <summary>
	/// Records the drag start and finger count so the first move measures from here.
	/// </summary>
	public void HandlePanTouchRecognizedCamIdle(Vector2 panRecognizerTouchInfo, int numTouches)
	{
		godModePrevTouchPos = panRecognizerTouchInfo;
		prevNumTouches = numTouches;
	}

	public void HandlePanTouchRecognizedCamMove(Vector2 currTouchLocation, int numTouches)
	{
		bool currRayHitSomething;

		Vector3 currRayHitPos;

		if (touchSmoothPos == null)
		{
			touchSmoothPos = currTouchLocation;
		}

		// Jumps over 150 px restart the smoothing instead of blending across them.
		if ((touchSmoothPos.Value - currTouchLocation).magnitude > 150f)
		{
			touchSmoothPos = currTouchLocation;
		}

		// Halves the remaining gap each sample; e.g. smoothed (100,100) with touch (120,100)
		// becomes (110,100).
		touchSmoothPos = Vector2.Lerp(touchSmoothPos.Value, currTouchLocation, 0.5f);
		currTouchLocation = touchSmoothPos.Value;

		if (numTouches != prevNumTouches)
		{
			godModePrevTouchPos = currTouchLocation;
		}

        Vector3 curWorldPos;
		LandUtil.GetGroundPosFromTouch(currTouchLocation, out curWorldPos);

		// Both touch samples are projected onto a horizontal plane through the ground under the
		// current touch, so the delta is measured at the height of the touched ground.
		Plane hPlane = new Plane(Vector3.up, curWorldPos);
		ConvertScreenPosToWorldPos(hPlane, godModePrevTouchPos, out prevRayHitSomething, out prevRayHitPos);
		ConvertScreenPosToWorldPos(hPlane, currTouchLocation, out currRayHitSomething, out currRayHitPos);

        if(touchWorldPos == null)
        {
            touchWorldPos = currRayHitPos;
        }

		godModePrevTouchPos = currTouchLocation;
		prevNumTouches = numTouches;

		if (prevRayHitSomething)
		{
			if (currRayHitSomething)
			{
				Vector3 currCamPos = currRayHitPos - prevRayHitPos;
			    
                // The world delta is negated so the ground appears to follow the finger; it is
                // also kept as momentum for after release.
                touchVelocity = new Vector3(-currCamPos.x, 0, -currCamPos.z);

                GodModeMoveCamera(touchVelocity);
			}
		}
	}

	/// <summary>
	/// Clearing touchWorldPos lets UpdateTouchVelocity start applying momentum; clearing the
	/// smoothing stops the next drag from blending with this one.
	/// </summary>
	public void HandleTouchRelease()
	{
        touchWorldPos = null;
        touchSmoothPos = null;
	}



	/// <summary>
	/// Each physics step inside a trigger nudges the camera away from the collider.
	/// </summary>
	public void OnTriggerStay(Collider other) {
		RepulseMeFromCollider (other);
	}



	[System.Serializable]
	public class CamParam {
		/// <summary>
		/// When false, GodModeZoom returns without changing the zoom factor or field of view.
		/// </summary>
		public bool zoomEnabled = true;

		[Range(0, 10)]
		public float heightOffset = 1.0f; // should add to our height offset

		[Range(0, 1)]
		public float heightDamping = 0.1f;
	}

    /// <summary>
    /// Tracking request; a null Angle leaves yaw alone, and speed scales both the move toward the
    /// target and the yaw lerp.
    /// </summary>
    private abstract class TargetingInfo
    {
        public float zoomTarget;
        public bool zoom;
        public abstract Vector3 TrackingPos { get; }
        public abstract float? Angle { get; }
        public float speed = 1;
    }

    private class PocoTargetingInfo : TargetingInfo
    {
        public IPoco trackingTarget;
        public bool withAngle;

        /// <summary>
        /// Reads the target's position anew on every call, so a moving target is followed.
        /// </summary>
        public override Vector3 TrackingPos {
            get { return trackingTarget.Position; }
        }

        public override float? Angle {
            get
            {
                if (withAngle)
                {
                    return trackingTarget.Angle;
                }
                else
                {
                    return null;
                }
            }
        }
    }

    private class PosTargetingInfo : TargetingInfo
	{
		public Vector3 trackingPos;

		public override Vector3 TrackingPos {
			get { return trackingPos; }
		}

        public override float? Angle
        {
            get { return null; }
        }
    }

	protected void RepulseMeFromCollider(Collider other)
	{
		Vector3 otherPos = other.transform.position;
		Vector3 thisPos = this.transform.position;

		Vector3 forceFieldToMeDir = MathUtil.GetRepulseDir(thisPos, otherPos);
		// Moves 0.1 times the vector from MathUtil.GetRepulseDir, however long that vector is.
		this.transform.position += forceFieldToMeDir * 0.1f;
	}
}
