/*
 * One level's growth entry: the percent tied to that level and an effect flag.
 */
using UnityEngine;

[System.Serializable]
public class GrowthLevelUpDatum : ExtraLevelUpDatum {
	public float percentForLevel;
	public bool hasEffect;
}
