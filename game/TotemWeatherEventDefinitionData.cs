using UnityEngine;

/// <summary>
/// A weather totem the player can place from the inventory: the shrine it becomes, and the radius
/// in metres within which it connects to other totems (drawn while it is dragged).
/// </summary>
public class TotemWeatherEventDefinitionData : ItemBaseInfo {

	public ShrineData shrineData;
	public float MetreRadius = 10f;
}
