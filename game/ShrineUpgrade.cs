/*
 * Stores inspector-set shrine data: a broken prefab, a fixed prefab, a repair cost and a repair
 * duration. DisallowMultipleComponent allows only one per GameObject.
 */
using UnityEngine;

/// <summary>
/// Holds the prefabs and repair settings of a shrine.
/// </summary>
[DisallowMultipleComponent]
public class ShrineUpgrade : MonoBehaviour
{
    [Header("Prefabs")]
    [HorizontalLine]
    [Tooltip("Shrine Prefab in Broken State")]
    public GameObject BrokenShrine;

    [Tooltip("Shrine Prefab in Fixed State")]
    public GameObject FixedShrine;
   
    [Header("Settings")]
    [HorizontalLine]
    [Tooltip("Stardust repair cost")]
    public int repairCost;

    [Tooltip("Shrine repair time in seconds")]
    public float repairTime;

    private void isRepaired(bool fixedState)
    {
        if (fixedState)
        {
        }
    }
}
