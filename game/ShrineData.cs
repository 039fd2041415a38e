/*
 * Editor asset describing one shrine: display text, prefab paths per state and skin, repair cost
 * and time, fission yield, sound, sludge and drag flags, an icon and a list of function assets.
 * Readers pick functions by position, e.g. FlowerDefinitionData and SeedDefinitionData cast entry
 * 0, so the order in shrineFunctions matters.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShrineData : EditorObjects {
	public string niceName = string.Empty;
	public string inactiveDesc = string.Empty;
	public string spawnId = string.Empty;
	[Tooltip("Shrine prefab path")]
	public string MainPrefab = string.Empty;

	
	public bool startsRuined;
	public bool draggable;
	[Tooltip("Shrine prefab path for ruined state")]
	public string Ruined = string.Empty;
	[Tooltip("Shrine prefab path for Repairing state")]
	public string Repairing = string.Empty;
	[Tooltip("Shrine prefab path for idle state")]
	public string Fixed = string.Empty;
	[Tooltip("Unentangled skin prefab path for ruined state")]
	public string UnentangledRuined = string.Empty;
	[Tooltip("Entangled skin prefab path for ruined state")]
	public string UnentangledFixed = string.Empty;
	[Tooltip("Shrine prefab path for the shrine base")]
	public string BasePrefab = string.Empty;
	[Tooltip("Stardust or item repair cost")]
	public List<CurrencyCost> repairCost;
	[Tooltip("Shrine repair time in seconds")]
	public float repairTime = 0f;
	
	[Tooltip("Fission yield in stardust")]
	public int fissionYield = 0;
	
	public string RepairSoundId = string.Empty;
	public bool ignoresSludge;
	[Tooltip("shrineIcon is for shrine info menu")]
	public Sprite shrineIcon;
	
	/// <summary>
	/// The list is typed as plain ScriptableObject, so readers cast with as and get null when a
	/// slot holds another type.
	/// </summary>
	[Tooltip("Sub functions of the shrine, such as WeatherHarvester, PocoDataTransmitter, etc...")]
	public List<ScriptableObject> shrineFunctions;
}
