using UnityEngine;

/// <summary>
/// Sits on the collider of one side of a TerrainLiveEditor helper block and says which side it is,
/// so a click there places the new block beside that side.
/// </summary>
public class collisionDirectionHelper : MonoBehaviour
{
	public enum HitDirection { left, right, top, bottom, back, front }

	public HitDirection hitDirection;
}
