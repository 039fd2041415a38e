/*
 * Serializable level-up entry adding a label and per-level caps on shrine-related counts.
 */
using UnityEngine;

[System.Serializable]
public class EntanglementShrineLevelUpDatum : ExtraLevelUpDatum
{
    public string label;

    public int maxShrinePads;
    public int maxHouses;
    public int maxMills;
    public int maxTreesShrooms;
    public int maxRepeaterChainLength;
}
