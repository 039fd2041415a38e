using UnityEngine;

/// <summary>
/// Sits on a helper block of the TerrainLiveEditor and remembers the map cell (x, y, z) it stands for.
/// </summary>
public class TilePlacementHelper : MonoBehaviour
{
	public int[] tilePostion = new int[3];
}
