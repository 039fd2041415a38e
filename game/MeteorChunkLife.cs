/*
 * Moves a chunk under its own gravity and, once told to despawn, waits, shrinks the chunk to
 * nothing and destroys it. FixedUpdate adds the gravity vector to the Rigidbody as an acceleration
 * on each physics step. DecideGravity replaces that vector with ChunkData's custom gravity when it
 * is enabled, so ChunkData must be set first. StartDespawnProcess starts the two-phase timer that
 * Update runs.
 */
using UnityEngine;

public class MeteorChunkLife : MonoBehaviour {

    public MeteorChunkData ChunkData { get; set; }
    private bool timingOut;
    private bool scalingOut;
    private float timeElapsed;
    private Vector3 startingScale;
    [HideInInspector]
    public Material materialToDestroy;
    private Vector3 gravity;

    // Use this for initialization
    void Start () {
        timeElapsed = 0f;
        timingOut = false;
        scalingOut = false;

        //initialize gravity
        gravity = Physics.gravity;

        startingScale = transform.lossyScale;
    }

    void FixedUpdate() {
        Rigidbody rb = GetComponent<Rigidbody>();
        rb.AddForce(gravity, ForceMode.Acceleration);
    }

    // Update is called once per frame
    void Update () {
		if(timingOut) {
            timeElapsed += Time.deltaTime;
            if(timeElapsed > ChunkData.timeTillScaleOut) {
                scalingOut = true;
                timingOut = false;
                timeElapsed = 0f;
            }
        }

        // timeElapsed was reset at the phase change, so the lerp starts from full size. With
        // scaleOutDuration 2, one second in gives half the starting scale. Vector3.Lerp clamps its
        // factor at 1, so the scale reaches exactly zero and the chunk is destroyed.
        if(scalingOut) {
            timeElapsed += Time.deltaTime;
            float lerpFloat = timeElapsed / ChunkData.scaleOutDuration;
            transform.localScale = Vector3.Lerp(startingScale, Vector3.zero, lerpFloat);

            if(transform.lossyScale == Vector3.zero) {
                Destroy(gameObject);
            }
        }
	}

    public void DecideGravity() {
        if (ChunkData.useCustomGravity) {
            gravity = ChunkData.CustomGravity;
        } else {
            gravity = Physics.gravity;
        }
    }

    public void StartDespawnProcess() {
        timingOut = true;
    }

    void OnDestroy() {
        Destroy(materialToDestroy);
	}
}
