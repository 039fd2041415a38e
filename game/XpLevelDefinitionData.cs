using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's levels in order: the XP each needs and the rewards for reaching it.
/// </summary>
public class XpLevelDefinitionData : ScriptableObject
{
	[System.Serializable]
	public class XpLevel
	{
		public int level;
		public int xpTillNextLevel;
		public List<CurrencyCost> playerLevelUpRewards = new List<CurrencyCost>();
		public string levelUpMsg;
	}

	public List<XpLevel> xpLevelList = new List<XpLevel>();
}
