/*
 * Asset storing the list of item info entries that define the inventory.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InventoryDefinitionData : ScriptableObject
{
    public List<ItemBaseInfo> inventoryItemsList;
}
