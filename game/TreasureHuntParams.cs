/*
 * Treasure hunt tuning values kept in a ScriptableObject asset, with times in seconds and paired
 * minimum and maximum settings.
 */
using UnityEngine;

public class TreasureHuntParams : ScriptableObject
{
	[TimeString]
	public float longTimeToSearch = 600f;	// 10 mins
	[TimeString]
	public float clueVisualTime = 1f;
	[TimeString]
	public float clueIntermitentMinTime = 3f;
    [TimeString]
    public float clueIntermitentMaxTime = 5f;
	public float clueMinRange = 5f;
	public float clueMaxRange = 20f;
	public float clueScale = 0.5f;
	public int searchStepsMin = 3;
	public int searchStepsMax = 10;
}
