/*
 * Holds the shop's item catalogue as a ScriptableObject asset, grouped into categories keyed by
 * ShopCategoryType. A lookup finds the first matching category, then the first item in it of type
 * T that passes a predicate. The static GetShopItem runs the same search on CoreController's
 * shopData.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ShopDefinitionData : ScriptableObject
{
	public List<ShopCategory> shopCategoriesList;

	public ShopCategory GetShopCategory(ShopCategoryType categoryType)
	{
		// List.Find returns the first category with this type, or null if none has it.
		return shopCategoriesList.Find(cat => 
		               cat.categoryType == categoryType);
	}

	public static T GetShopItem<T>(ShopCategoryType categoryType, System.Func<T, bool> predicate) where T : class
	{
		ShopDefinitionData sdd = CoreController.Instance().shopData;
		return sdd.GetShopItem2(categoryType, predicate);
	}

	/// <summary>
	/// Items not of type T are skipped. Returns null if no item both is a T and passes the
	/// predicate.
	/// </summary>
	public T GetShopItem2<T>(ShopCategoryType categoryType, System.Func<T, bool> predicate) where T : class
	{
		ShopCategory cat = GetShopCategory(categoryType);
		foreach (ItemBaseInfo item in cat.itemList)
		{
			if (item is T)
			{
				T tItem = item as T;
				if (predicate(tItem))
				{
					return tItem;
				}
			}
		}
		return null;
	}
}

[System.Serializable]
public class ShopCategory
{
	[Tooltip("Description of what's in this slot. Not used by code")]
	public string CategoryLabelAbove;
	public ShopCategoryType categoryType;
	public List<ItemBaseInfo> itemList;
}
