/*
 * Each frame, places a UI bubble at the screen point above an anchor object. It drives the
 * bubble's alpha and scale from two curves over its lifetime: ramp up, hold, ramp down. At the end
 * it destroys the bubble's GameObject.
 */
using UnityEngine;

public class SpeechBubble : MonoBehaviour {

    [HideInInspector]
    public GameObject anchorObject;

    public Vector3 offset;
    public float height;

    public float duration;
    public float fadeTime;

    public AnimationCurve fadeCurve;
    public AnimationCurve scaleCurve;

    private float timeElapsed;

	void Start () {
        this.transform.localScale = Vector3.zero;
	}
	
	void Update () {
        Vector3 position = anchorObject.transform.position;
        position.y += height;

        Camera camera = Camera.main;

        this.transform.position = camera.WorldToScreenPoint(position) + offset;

        float input;

        // With duration 3 and fadeTime 0.5, time 0.25 gives input 0.5, time 2.75 also gives 0.5,
        // and any time in between gives 1.
        if (timeElapsed < fadeTime)
            input = timeElapsed / fadeTime; // anim up
        else if (timeElapsed > duration - fadeTime)
            input = (duration - timeElapsed) / fadeTime; // anim down
        else
            input = 1f;

        float alpha = fadeCurve.Evaluate(input);
        foreach (CanvasRenderer renderer in this.gameObject.GetComponentsInChildren<CanvasRenderer>()) {
            renderer.SetAlpha(alpha);
        }

        float scale = scaleCurve.Evaluate(input);

        this.transform.localScale = Vector3.one * scale;

        timeElapsed += Time.deltaTime;

        if (timeElapsed >= duration) {
            Kill();
        }
	}

	/// <summary>
	/// Jumps ahead to the start of the fade-out. A bubble that is already fading keeps its time.
	/// </summary>
	public void Dismiss() {
		if(timeElapsed < duration - fadeTime)
			timeElapsed = duration - fadeTime;
	}

    void Kill() {
        Destroy(this.gameObject);
    }
}
