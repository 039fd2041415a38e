/*
 * Exercises the player's currency ledger through the stardust and premium items taken from the
 * core controller. Cost lists are credited, checked for affordability and paid as one batch. A
 * cost built without an item falls back to stardust. Rush prices grow with the length of a job,
 * and storage resolves items by exact or relaxed name and can be reset to zero counts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The player's items and the currency costs paid with them.</summary>
public class EconomyTests : GameTest
{
	static ItemBaseInfo Stardust { get { return CoreController.Instance().GetStardustItemInfo(); } }
	static CurrencyItemInfo Beebons { get { return CoreController.Instance().GetPremiumCurrencyItemInfo(); } }

	[Fact]
	public void CurrencyCostsAreAffordedPaidAndCredited()
	{
		// The first test relies on an empty stardust balance before it credits 50.
		Assert.Equal(0, Stardust.GetUserAmount());
		var costs = new List<CurrencyCost> { new CurrencyCost(Stardust, 20), new CurrencyCost(Beebons, 1) };
		CurrencyCost.AddToUser(new List<CurrencyCost> { new CurrencyCost(Stardust, 50) });
		// Holding 50 stardust covers the 20 asked, but the missing Beebon still makes the pair
		// unaffordable, because every entry in the list must be covered.
		Assert.False(CurrencyCost.CanAfford(costs));
		Beebons.AddToUser(1);
		Assert.True(CurrencyCost.CanAfford(costs));
		CurrencyCost.RemoveFromUser(costs);
		Assert.Equal(30, Stardust.GetUserAmount());
		Assert.Equal(0, Beebons.GetUserAmount());
		// The required amount is the cost minus the balance, 20 - 30 = -10, so a negative value
		// means the player holds more than is asked.
		Assert.Equal(-10, CurrencyCost.GetUserReqAmount(new CurrencyCost(Stardust, 20)));
	}

	[Fact]
	public void ACostWithNoItemIsPaidInStardust()
	{
		Stardust.AddToUser(5);
		var cost = new CurrencyCost(null, 5);
		Assert.True(cost.CanAfford());
		// The null item is replaced on the cost itself by the stardust item, and the replacement
		// is written to the log.
		Assert.Same(Stardust, cost.item);
		Assert.Contains("making stardust", Log.ToString());
	}

	[Fact]
	public void RushCostIsLinearThenSlower()
	{
		// The expected prices are 1 for a one-second job, 11 at 31 minutes and 12 at 32 minutes.
		// Doubling to 64 minutes adds only 2 more, and a single extra second tips it to 15.
		Assert.Equal(1, CurrencyCost.CalculateBuildingJobRushCost(1f));
		Assert.Equal(11, CurrencyCost.CalculateBuildingJobRushCost(31 * 60f));
		Assert.Equal(12, CurrencyCost.CalculateBuildingJobRushCost(32 * 60f));
		Assert.Equal(14, CurrencyCost.CalculateBuildingJobRushCost(64 * 60f));
		Assert.Equal(15, CurrencyCost.CalculateBuildingJobRushCost(64 * 60f + 1f));
	}

	[Fact]
	public void StorageLooksItemsUpByExactAndRelaxedName()
	{
		var storage = StorageRuntimeManager.Instance();
		Assert.Same(Beebons, storage.GetItemBaseInfo("Beebons"));
		// Exact lookup is case-sensitive. The relaxed lookup maps "sun_gem" to the same item as
		// "SunGem" but still rejects "moon gem".
		Assert.Null(storage.GetItemBaseInfo("beebons"));
		Assert.Same(storage.GetItemBaseInfo("SunGem"), storage.GetItemBaseInfoRelaxed("sun_gem"));
		Assert.Null(storage.GetItemBaseInfoRelaxed("moon gem"));
		storage.AddItemCount(storage.GetItemBaseInfo("RainGem"), 3);
		Assert.Equal(3, storage.GetItemCount(storage.GetItemBaseInfo("RainGem")));
		// Rebuilding the inventory template sets every count back to zero, so the 3 rain gems are
		// lost.
		storage.SetupInventoryTemplateWithZeroCount();
		Assert.Equal(0, storage.GetItemCount(storage.GetItemBaseInfo("RainGem")));
	}
}
