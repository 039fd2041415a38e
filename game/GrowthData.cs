/*
 * Growth tuning asset holding a maximum time, stardust per percent and a rush step.
 */
using UnityEngine;

public class GrowthData : ScriptableObject {
	[TimeString]
	public float maxTime;
	public int StardustPerPercent;
	public float RushStep;
}
