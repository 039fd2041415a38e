/*
 * One level's label, upgrade requirements and cost, upgrade time and currency rewards, serialized
 * inside LevelUpData's list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelUpDatum {
    public string label;
	public List<PowerBuildingManager.Requirement> UpgradeRequirements;
	public List<CurrencyCost> UpgradeCost;
	[TimeString]
	public float upgradeTimeSecs;
	public List<CurrencyCost> RewardsCurrency;
}
