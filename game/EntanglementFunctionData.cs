using UnityEngine;

/// <summary>
/// Entanglement function data. Used by MapTransition to trigger unentanglement/reentanglement
/// as the player enters & exits the EntanglementShrine tile.
/// </summary>
public class EntanglementFunctionData : ScriptableObject {
    [System.Serializable]
    public class WeatherIconMapping {
        public string iconCode;
        public Texture2D texture;
    }

    /// <summary>
    /// Maps an icon code to the texture shown for it.
    /// </summary>
    public WeatherIconMapping [] weatherIcons;
    public float timeToEntangle = 3f;					// Player must be 'given' this much time outside entanglement ring before becoming unentangled
    public float unentangledEntanglementRadius = 5f;	// Entanglement radius of shrine while unentangled
    public float entangledEntanglementRadius = 60f;		// Entanglement radius of shrine while entangled
}
