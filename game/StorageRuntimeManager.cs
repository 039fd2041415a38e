using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's item counts, kept by item name, and the item definitions known by that name: the
/// inventory template of CoreControllerData and every item counted since.
/// </summary>
public class StorageRuntimeManager
{
	static StorageRuntimeManager instance;

	readonly Dictionary<string, int> counts = new Dictionary<string, int>();
	readonly Dictionary<string, ItemBaseInfo> items = new Dictionary<string, ItemBaseInfo>();

	public static StorageRuntimeManager Instance()
	{
		if (instance == null)
		{
			instance = new StorageRuntimeManager();
		}
		return instance;
	}

	/// <summary>
	/// Every item of the inventory template is known and held zero times.
	/// </summary>
	public void SetupInventoryTemplateWithZeroCount()
	{
		foreach (ItemBaseInfo item in InventoryTemplate())
		{
			items[item.name] = item;
			counts[item.name] = 0;
		}
	}

	public void AddItemCount(ItemBaseInfo item, int amount)
	{
		items[item.name] = item;
		counts[item.name] = GetItemCount(item) + amount;
	}

	/// <summary>
	/// The count of each item held, by item name, as the world's save keeps them.
	/// </summary>
	public Dictionary<string, int> ToStorageObject()
	{
		return new Dictionary<string, int>(counts);
	}

	/// <summary>
	/// Adds the saved counts to those held; an item that is not in the template is loaded from Items/.
	/// </summary>
	public void InitFromStorageObject(Dictionary<string, int> saved)
	{
		if (saved == null)
		{
			return;
		}
		foreach (KeyValuePair<string, int> count in saved)
		{
			ItemBaseInfo item = GetItemBaseInfo(count.Key) ?? Resources.Load<ItemBaseInfo>("Items/" + count.Key);
			if (item != null)
			{
				AddItemCount(item, count.Value);
			}
		}
	}

	public int GetItemCount(ItemBaseInfo item)
	{
		int count;
		return counts.TryGetValue(item.name, out count) ? count : 0;
	}

	/// <summary>
	/// The item of exactly that name, or null.
	/// </summary>
	public ItemBaseInfo GetItemBaseInfo(string name)
	{
		ItemBaseInfo item;
		if (items.TryGetValue(name, out item))
		{
			return item;
		}
		foreach (ItemBaseInfo templateItem in InventoryTemplate())
		{
			if (templateItem.name == name)
			{
				return items[name] = templateItem;
			}
		}
		return null;
	}

	/// <summary>
	/// As GetItemBaseInfo, but a name that differs only in case, spaces or underscores also matches.
	/// </summary>
	public ItemBaseInfo GetItemBaseInfoRelaxed(string name)
	{
		ItemBaseInfo exact = GetItemBaseInfo(name);
		if (exact != null)
		{
			return exact;
		}
		string key = Relax(name);
		foreach (ItemBaseInfo item in new List<ItemBaseInfo>(items.Values).Concat(InventoryTemplate()))
		{
			if (Relax(item.name) == key)
			{
				return item;
			}
		}
		return null;
	}

	static string Relax(string name)
	{
		return name.Replace(" ", "").Replace("_", "").ToLowerInvariant();
	}

	static List<ItemBaseInfo> InventoryTemplate()
	{
		CoreController core = CoreController.Instance();
		if (core && core.coreControllerData && core.coreControllerData.inventoryData)
		{
			return core.coreControllerData.inventoryData.inventoryItemsList;
		}
		return new List<ItemBaseInfo>();
	}
}
