using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset holding the weather gem of each condition; CoreControllerData holds it.
/// </summary>
public class WeatherDefinitionData : ScriptableObject
{
	public List<WeatherGemDefinitionData> weatherGems = new List<WeatherGemDefinitionData>();
}
