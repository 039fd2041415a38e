/*
 * Holds event loot and item settings as a Unity asset, and finds an event item by its type string.
 */
using UnityEngine;

public class VDay2017BodgeCrap : ScriptableObject
{
	public MeteorLootData eventLootData;
	public ItemBaseInfoList.ItemInfoAndVisual eventSearchItemBaseInfo;
	public ItemBaseInfoList.ItemInfoAndVisual[] eventAdItemBaseInfo;
	public ItemBaseInfoList.ItemInfoAndVisual eventSuperItemBaseInfo;
    
	public float eventItemChance = 0.6f;

	/// <summary>
	/// Checks the search item, then the super item, then each ad item in array order; the first
	/// match wins, and null means no match.
	/// </summary>
	public ItemBaseInfoList.ItemInfoAndVisual FindMissingLoveFlower(string type)
	{
		if (eventSearchItemBaseInfo.type == type)
		{
			return eventSearchItemBaseInfo;
		}

		if (eventSuperItemBaseInfo.type == type)
		{
			return eventSuperItemBaseInfo;
		}

		for (int i = 0; i < eventAdItemBaseInfo.Length; i++)
		{
			if (eventAdItemBaseInfo[i].type == type)
			{
				return eventAdItemBaseInfo[i];
			}
		}

		return null;
	}
}
