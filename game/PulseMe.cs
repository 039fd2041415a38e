using UnityEngine;

/// <summary>
/// Added to a UI element to draw the eye: it swells and shrinks a few times, then settles back to
/// its own scale and removes itself. Adding it again while it pulses starts the pulse over.
/// </summary>
public class PulseMe : MonoBehaviour
{
	public float duration = 1.5f;
	public float pulsesPerSecond = 2f;
	/// <summary>
	/// The largest extra scale, at the start; it dies away over the duration.
	/// </summary>
	public float amplitude = 0.25f;

	private Vector3 originalScale;
	private float time;

	void Awake()
	{
		originalScale = transform.localScale;
		// An earlier pulse on the same object hands over the scale it started from.
		foreach (PulseMe other in GetComponents<PulseMe>())
		{
			if (other != this)
			{
				originalScale = other.originalScale;
				Destroy(other);
			}
		}
	}

	void Update()
	{
		time += Time.deltaTime;
		if (time >= duration)
		{
			transform.localScale = originalScale;
			Destroy(this);
			return;
		}

		float fade = 1f - time / duration;
		float pulse = Mathf.Abs(Mathf.Sin(time * pulsesPerSecond * Mathf.PI));
		transform.localScale = originalScale * (1f + amplitude * fade * pulse);
	}
}
