using UnityEngine;

/// <summary>
/// Asset naming the loot tables; CoreControllerData holds it.
/// </summary>
public class LootTableManifestData : ScriptableObject
{
}
