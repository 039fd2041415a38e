using UnityEngine;

/// <summary>
/// Settings of a weather portal: how much of another player's harvest it yields and how long a
/// history of harvests it keeps.
/// </summary>
public class WeatherPortalPropertyData : ScriptableObject
{
	[Tooltip("Number of periods kept in the harvest history")]
	public int harvestHistoryAmount = 7;
	[Tooltip("Length of one history period in seconds")]
	public int harvestTimeIncrements = 24 * 60 * 60;
	[Tooltip("Percent of the remote harvest that the portal yields at full growth")]
	public float percentagePortalYield = 50f;
	[Tooltip("Most gem types offered per harvest; 0 or less offers every type")]
	public int maxGemTypes;
	public GameObject lootShooter;
	public GameObject harvestReadyIndicator;
}
