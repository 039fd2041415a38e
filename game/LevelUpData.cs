/*
 * Holds a level table, an optional extra-data asset and per-level settings; GetLevelDataByIdx maps
 * negative indexes to the first level and returns null past the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUpData : ScriptableObject {
	public List<LevelUpDatum> levels;
	public ExtraLevelUpData extraLevelUpDatum;
	public int numMinsPerPC = 6;

	[Tooltip("Audio to play when spell casting complete")]
	public string spellCastCompleteAudio = string.Empty;

    public ExtraLevelUpData GetExtraData()
    {
        return extraLevelUpDatum;
    }

    /// <summary>
    /// E.g. with 3 levels, -1 gives levels[0], 2 gives levels[2] and 3 gives null.
    /// </summary>
    public LevelUpDatum GetLevelDataByIdx(int levelIdx) {
		if (levelIdx < 0) {
			return levels[0];
		}
		if (levelIdx < levels.Count) {
			return levels[levelIdx];
		}
		return null;
	}
	
	public int Count() {
		return levels.Count;
	}
}
