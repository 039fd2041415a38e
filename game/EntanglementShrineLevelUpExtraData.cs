/*
 * Looks up entanglement shrine extra data by level index: negative indexes give the first entry,
 * and indexes past the list give null.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntanglementShrineLevelUpExtraData : ExtraLevelUpData {
	public List<EntanglementShrineLevelUpDatum> levels;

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
