using UnityEngine;

/// <summary>
/// The comet that brings a meteor to the crater. It starts startOffset away from its Destination,
/// flies there in a straight line in flightTime seconds, then tells its Owner that the capsule
/// landed and is gone.
/// </summary>
public class CapsuleComet : MonoBehaviour
{
	public Vector3 startOffset = new Vector3(-200f, 400f, 200f);
	public float flightTime = 3f;

	[HideInInspector]
	public Vector3 Destination;
	[HideInInspector]
	public ICapsuleLandingListener Owner;
	[HideInInspector]
	public MeteorTypes meteorType;

	private Vector3 start;
	private float elapsed;
	private bool landed;

	void Start()
	{
		// Destination is set just after the comet is made, so the flight is laid out here.
		start = Destination + startOffset;
		transform.position = start;
		if (startOffset != Vector3.zero)
		{
			transform.rotation = Quaternion.LookRotation(-startOffset);
		}
	}

	void Update()
	{
		if (landed)
		{
			return;
		}

		elapsed += Time.deltaTime;
		float t = flightTime > 0f ? Mathf.Clamp01(elapsed / flightTime) : 1f;
		transform.position = Vector3.Lerp(start, Destination, t);

		if (t >= 1f)
		{
			landed = true;
			if (Owner != null)
			{
				Owner.CapsuleLanded(Destination, meteorType);
			}
			Destroy(gameObject);
		}
	}
}
