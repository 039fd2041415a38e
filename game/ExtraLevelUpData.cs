/*
 * Base asset for extra per-level data; its lookup returns null until a subclass overrides it.
 */
using UnityEngine;

[System.Serializable]
public class ExtraLevelUpData : ScriptableObject {

	public virtual ExtraLevelUpDatum GetExtraLevelDataByIdx(int levelIdx) {
		return null;
	}
}
