/*
 * Looks up growth extra data by level index; negative indexes give the first entry, and indexes
 * past the end give null.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrowthLevelUpExtraData : ExtraLevelUpData {
	public List<GrowthLevelUpDatum> levels;

	public override ExtraLevelUpDatum GetExtraLevelDataByIdx(int levelIdx) {
		if (levelIdx < 0) {
			return levels[0];
		}
		if (levelIdx < levels.Count) {
			return levels[levelIdx];
		}
		return null;
	}
}
