/*
 * Eases a camera and its look-at pivot toward a target pose. Start copies the current local pose
 * into both the current and the target info, sets the target field of view from the zoom level and
 * snaps there. Each Update then closes part of the remaining gap and writes the result to both
 * transforms and the camera.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [Header("Camera Settings")]
    public GameObject camLookAtPoint;
    /// <summary>
    /// Used as the blend factor between minFOV and maxFOV; Mathf.Lerp clamps it to the range 0 to
    /// 1.
    /// </summary>
    public float defaultZoomLevel;
    /// <summary>
    /// Fraction of the remaining gap closed each frame, regardless of frame time; 1 snaps at once,
    /// and 0 never moves.
    /// </summary>
    public float touchLerpSpeed;

    public float minFOV = 20;
    public float maxFOV = 60;

    private CameraPosAndLookAtInfo currPosAndLookAtInfo;
    private CameraPosAndLookAtInfo targetPosAndLookAtInfo;
    private float cameraZoom;
    private Camera cameraComponent;

    void Start()
    {
        cameraComponent = this.GetComponent<Camera>();
        cameraZoom = defaultZoomLevel;

        currPosAndLookAtInfo = new CameraPosAndLookAtInfo();
        currPosAndLookAtInfo.lookAtPos = camLookAtPoint.transform.localPosition;
        currPosAndLookAtInfo.lookAtRotation = camLookAtPoint.transform.localRotation;
        currPosAndLookAtInfo.cameraFOV = cameraComponent.fieldOfView;
        currPosAndLookAtInfo.cameraOffsetFromLookAtPoint = this.transform.localPosition;
        currPosAndLookAtInfo.cameraRotation = this.transform.localRotation;

        targetPosAndLookAtInfo = new CameraPosAndLookAtInfo();
        // The target starts equal to the current pose, so at first only the field of view differs.
        targetPosAndLookAtInfo.CopyCamInfoValues(currPosAndLookAtInfo);
        
        SetCameraBasedOnZoomLevel(cameraZoom);
        // A speed of 1 makes every Lerp return its target, so the camera snaps straight to the
        // starting pose.
        MoveToTargetPosition(1.0f);
    }

    void Update()    
    {
        MoveToTargetPosition(touchLerpSpeed);
    }

    void SetCameraBasedOnZoomLevel(float zoomLevel)
    {
        // For example, a zoomLevel of 0.25 with the default range 20 to 60 gives 20 + 0.25 × 40 =
        // 30.
        targetPosAndLookAtInfo.cameraFOV = Mathf.Lerp(minFOV, maxFOV, zoomLevel);
    }

    void MoveToTargetPosition(float lerpSpeed)
    {
        // Each field moves by lerpSpeed of its gap; at 0.1 a 10-degree field of view gap shrinks
        // to 9, then 8.1, nearing the target but never exactly reaching it.
        currPosAndLookAtInfo.lookAtPos = Vector3.Lerp(currPosAndLookAtInfo.lookAtPos, targetPosAndLookAtInfo.lookAtPos, lerpSpeed);
        currPosAndLookAtInfo.lookAtRotation = Quaternion.Lerp(currPosAndLookAtInfo.lookAtRotation, targetPosAndLookAtInfo.lookAtRotation, lerpSpeed);
        currPosAndLookAtInfo.cameraFOV = Mathf.Lerp(currPosAndLookAtInfo.cameraFOV, targetPosAndLookAtInfo.cameraFOV, lerpSpeed);
        currPosAndLookAtInfo.cameraOffsetFromLookAtPoint = Vector3.Lerp(currPosAndLookAtInfo.cameraOffsetFromLookAtPoint, targetPosAndLookAtInfo.cameraOffsetFromLookAtPoint, lerpSpeed);
        currPosAndLookAtInfo.cameraRotation = Quaternion.Lerp(currPosAndLookAtInfo.cameraRotation, targetPosAndLookAtInfo.cameraRotation, lerpSpeed);
                
        camLookAtPoint.transform.localPosition = currPosAndLookAtInfo.lookAtPos;
        camLookAtPoint.transform.localRotation = currPosAndLookAtInfo.lookAtRotation;
        cameraComponent.fieldOfView = currPosAndLookAtInfo.cameraFOV;
        this.transform.localPosition = currPosAndLookAtInfo.cameraOffsetFromLookAtPoint;
        this.transform.localRotation = currPosAndLookAtInfo.cameraRotation;
    }

    void Rotate()
    {

    }

    void Translate()
    {

    }

    public class CameraPosAndLookAtInfo
    {
        public Vector3 lookAtPos;
        public Quaternion lookAtRotation;
        public float cameraFOV;
        public Vector3 cameraOffsetFromLookAtPoint;
        public Quaternion cameraRotation;

        /// <summary>
        /// Copies the values into this instance instead of sharing the reference, so later edits to
        /// one info leave the other unchanged.
        /// </summary>
        public void CopyCamInfoValues(CameraPosAndLookAtInfo sourceInfo)
        {
            lookAtPos = sourceInfo.lookAtPos;
            lookAtRotation = sourceInfo.lookAtRotation;
            cameraFOV = sourceInfo.cameraFOV;
            cameraOffsetFromLookAtPoint = sourceInfo.cameraOffsetFromLookAtPoint;
            cameraRotation = sourceInfo.cameraRotation;
        }
    }
}
