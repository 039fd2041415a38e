/*
 * An inspector-edited asset holding a level number, gem cap, image, description, requirements,
 * upgrade cost and reward currencies.
 */
using System.Collections.Generic;

using UnityEngine;

public class StorageGiantFunctionData: ScriptableObject
{
    public StorageGiantData Data;
    public Sprite image;

    public int Level;
    public int MaxGems;

    [TextArea]
    public string description;

    public List <PowerBuildingManager.Requirement> Requirements;

    public List <CurrencyCost> UpgradeCost;


    public List <CurrencyCost> RewardsCurrency;

}
