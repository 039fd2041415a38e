using UnityEngine;

/// <summary>
/// One growth stage of a procedural plant: the model shown in that stage and its size range.
/// </summary>
[System.Serializable]
public class FactoryStageDefinition
{
	public enum GrowthStage
	{
		Default,
		Baby,
		Dormant,
		Adult
	}

	public GrowthStage stage;
	public GameObject stagePrefab;
	[Tooltip("The plant's scale is picked from this range by the plant's seed")]
	public float minScale = 1f;
	public float maxScale = 1f;
}
