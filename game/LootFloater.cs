using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One flying loot icon on the main canvas: fired from a point in the world, it flies to a HUD
/// point along a bend to one side, sized by its scale curve, and is destroyed when it arrives.
/// </summary>
public class LootFloater : MonoBehaviour
{
	/// <summary>
	/// Sideways offset (as a share of the flight's length), progress along the flight, and scale,
	/// each against the share of the flight time gone (the speed curve) or progress (direction).
	/// </summary>
	public AnimationCurve directionCurve;
	public AnimationCurve speedCurve;
	public AnimationCurve scaleCurve;

	private Vector3 startPosition;
	private Vector3 endPosition;
	private float duration;
	private float side;
	private float time;
	private bool flying;

	/// <summary>
	/// worldPosition is a point in the world, endPosition a point on the screen (a RectTransform's
	/// position on the overlay canvas); positiveX picks the side of the bend.
	/// </summary>
	public void Fire(Vector3 worldPosition, Vector3 endPosition, float totalTime, bool positiveX, ItemBaseInfo item, LootShooterSettings settings)
	{
		Camera cam = Camera.main;
		startPosition = cam ? cam.WorldToScreenPoint(worldPosition) : worldPosition;
		startPosition.z = 0f;
		this.endPosition = endPosition;
		duration = totalTime > 0f ? totalTime : settings.totalTime;
		side = positiveX ? 1f : -1f;
		time = 0f;
		flying = true;

		Image image = gameObject.GetComponentInSelfOrChildren<Image>();
		if (image && item)
		{
			image.sprite = item.normalIcon;
		}
		Place(0f);
	}

	void Update()
	{
		if (!flying)
		{
			return;
		}

		time += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
		Place(t);
		if (t >= 1f)
		{
			flying = false;
			Destroy(gameObject);
		}
	}

	void Place(float t)
	{
		float progress = speedCurve != null ? speedCurve.Evaluate(t) : t;
		Vector3 path = endPosition - startPosition;
		Vector3 across = new Vector3(-path.y, path.x, 0f) * side;
		float bend = directionCurve != null ? directionCurve.Evaluate(progress) : 0f;
		transform.position = startPosition + path * progress + across * bend;
		float scale = scaleCurve != null ? scaleCurve.Evaluate(t) : 1f;
		transform.localScale = new Vector3(scale, scale, scale);
	}
}
