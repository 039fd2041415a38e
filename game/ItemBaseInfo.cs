using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Definition asset of anything the player can hold: its names, icons and cost. How many the
/// player holds is kept by StorageRuntimeManager under the asset's name.
/// </summary>
public class ItemBaseInfo : ScriptableObject
{
	public string displayName;
	public string localizedDisplayName;
	public string longDescription;
	public Sprite normalIcon;
	public Sprite LGIcon;
	public Rarity itemRarity;
	public int stardustFissionYield;
	public LevelUpData levelUpData;
	public List<CurrencyCost> cost = new List<CurrencyCost>();

	/// <summary>
	/// Can it be dragged and dropped on the ground?
	/// </summary>
	public virtual bool GroundPlacable
	{
		get { return true; }
	}

	public int GetUserAmount()
	{
		return StorageRuntimeManager.Instance().GetItemCount(this);
	}

	public void AddToUser(int amount)
	{
		StorageRuntimeManager.Instance().AddItemCount(this, amount);
	}

	public void RemoveFromUser(int amount)
	{
		StorageRuntimeManager.Instance().AddItemCount(this, -amount);
	}

	/// <summary>
	/// Seconds to build the first level; 0 without level data.
	/// </summary>
	public float GetBuildTime()
	{
		return levelUpData ? levelUpData.GetLevelDataByIdx(0).upgradeTimeSecs : 0f;
	}

	public virtual List<CurrencyCost> GetCost()
	{
		return cost;
	}

	public virtual void Cleanup()
	{
	}

	/// <summary>
	/// Checked before a drag starts; false stops it, with title and message saying why.
	/// </summary>
	public virtual bool ItemPreDragCheck(ref string title, ref string message)
	{
		return true;
	}

	public virtual bool MaxReached()
	{
		return false;
	}
}
