/*
 * Represents a price as an item plus a quantity, and checks or applies such prices against what
 * the user holds. The affordability checks go through GetUserReqAmount, which asks the item for
 * the user's holding via GetItem, so a cost with no item is repaired to stardust before it is
 * checked. RemoveFromUser and AddToUser apply whole lists, and CalculateBuildingJobRushCost turns
 * remaining build time into a rush price.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CurrencyCost
{
    private const int RUSH_TIME_SWITCH = 32;

    public ItemBaseInfo item;
    public int amount;

    public CurrencyCost()
    {
    }

    public CurrencyCost(ItemBaseInfo item, int amount)
    {
        this.item = item;
        this.amount = amount;
    }

    public bool CanAfford()
    {
        return CanAfford(this);
    }

    public static bool CanAfford(CurrencyCost cost)
    {
        return GetUserReqAmount(cost) <= 0;
    }

    /// <summary>
    /// An empty list counts as affordable, and the loop stops at the first entry the user cannot
    /// cover.
    /// </summary>
    public static bool CanAfford(List<CurrencyCost> cost)
    {
        foreach (CurrencyCost c in cost)
        {
            if (!CanAfford(c))
            {
                return false;
            }
        }

        return true;
    }

    public static int GetUserAmount(CurrencyCost cost)
    {
        ItemBaseInfo item = GetItem(cost);
        return item.GetUserAmount();
    }

    public static int GetUserReqAmount(CurrencyCost cost)
    {
        int userAmount = GetUserAmount(cost);
        // A positive result is the shortfall: a cost of 50 against 30 held gives 20, while 60 held
        // gives -10, which CanAfford treats as affordable.
        return cost.amount - userAmount;
    }

    /// <summary>
    /// This changes the cost object itself, so the stardust item stays on it after the first
    /// lookup.
    /// </summary>
    private static ItemBaseInfo GetItem(CurrencyCost cost)
    {
        // fix up data consistency problems: a missing item falls back to stardust
        if (cost.item == null)
        {
            Debug.LogError("fixing up null item in cost, making stardust");
            cost.item = CoreController.Instance().GetStardustItemInfo();
        }

        return cost.item;
    }

    public static void RemoveFromUser(List<CurrencyCost> costList)
    {
        foreach (CurrencyCost cost in costList)
        {
            cost.item.RemoveFromUser(cost.amount);
        }
    }

    public static void AddToUser(List<CurrencyCost> costList)
    {
        foreach (CurrencyCost cost in costList)
        {
            cost.item.AddToUser(cost.amount);
        }
    }

    public static int CalculateBuildingJobRushCost(float secondsRemaining)
    {
        int totalMinsToRush = TimeUtil.ConvertSecsToMins(secondsRemaining);

        int rushBaseCost = 10;

        // Use a linear calculation up until RUSH_TIME_SWITCH minutes, thereafter the price rises more slowly.
        if (totalMinsToRush >= RUSH_TIME_SWITCH)
        {
            return Mathf.CeilToInt(totalMinsToRush / 16f) + rushBaseCost;
        }
        else
        {
            return Mathf.CeilToInt(totalMinsToRush / 3f);
        }
    }
}
