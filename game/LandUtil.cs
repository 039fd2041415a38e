using UnityEngine;

/// <summary>
/// Finds the ground (the colliders on the terrain layer) under a world point, a screen point seen
/// through the main camera, or a transform.
/// </summary>
public static class LandUtil
{
	/// <summary>
	/// The height the downward rays start from, above any ground.
	/// </summary>
	const float RayStartHeight = 1000f;

	/// <summary>
	/// The ground point straight below (or above) pos; ground stays unchanged when there is none.
	/// </summary>
	public static bool GetGroundPos(Vector3 pos, ref Vector3 ground)
	{
		RaycastHit hit;
		if (Physics.Raycast(new Vector3(pos.x, RayStartHeight, pos.z), Vector3.down, out hit, Mathf.Infinity, Constants.LAYERMASK_TERRAIN))
		{
			ground = hit.point;
			return true;
		}
		return false;
	}

	/// <summary>
	/// The ground point at pos's x and z, or pos itself when there is no ground there.
	/// </summary>
	public static Vector3 GetGroundPos(Vector3 pos)
	{
		GetGroundPos(pos, ref pos);
		return pos;
	}

	public static Vector3 GetGroundPositionFromTransform(Transform t)
	{
		return GetGroundPos(t.position);
	}

	/// <summary>
	/// Moves t down or up onto the ground; false, and t stays, when there is no ground under it.
	/// </summary>
	public static bool StickTransformToGround(Transform t)
	{
		Vector3 pos = t.position;
		if (GetGroundPos(pos, ref pos))
		{
			t.position = pos;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Where the main camera's ray through the screen point meets the ground.
	/// </summary>
	public static bool GetGroundPosFromTouch(Vector2 touch, out Vector3 ground)
	{
		ground = Vector3.zero;
		return GetGroundPosFromTouchFast(touch, ref ground);
	}

	/// <summary>
	/// As GetGroundPosFromTouch, but ground keeps its value when the ray misses.
	/// </summary>
	public static bool GetGroundPosFromTouchFast(Vector2 touch, ref Vector3 ground)
	{
		RaycastHit hit;
		if (Physics.Raycast(Camera.main.ScreenPointToRay(touch), out hit, Mathf.Infinity, Constants.LAYERMASK_TERRAIN))
		{
			ground = hit.point;
			return true;
		}
		return false;
	}
}
