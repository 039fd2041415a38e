using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level-up menu of a shrine: what the next level costs and requires, each line marked met or
/// not, and a Level Up button that only works once everything is met.
/// </summary>
public static class UpgradeMenu
{
	public static GameObject ShowUpgradeMenu(List<CurrencyCost> cost, List<PowerBuildingManager.Requirement> requirements, Action onUpgrade)
	{
		cost = cost ?? new List<CurrencyCost>();
		requirements = requirements ?? new List<PowerBuildingManager.Requirement>();

		GameObject menu = GenericMenuHandler.CreateCenteredMenu("PFB_GenericMessageMenu_SM");
		UIUtils.AddOpenMenuBool(menu, "UPGRADE");
		menu.SetTextOnComponent("txt_Title_48", "Level Up");
		menu.SetTextOnComponent("txt_Body_32", "To reach the next level you need:");
		UIUtils.AddCostRequirementsBulletList(menu, cost, requirements);

		bool allMet = ShopMenu.everythingFree || CurrencyCost.CanAfford(cost);
		foreach (PowerBuildingManager.Requirement requirement in requirements)
		{
			allMet &= ShopMenu.liftRequirements || requirement.IsMet();
		}

		Button upgradeButton = menu.Search<Button>("btn_Resizable_76H");
		upgradeButton.GetComponentInChildren<Text>().text = "Level Up";
		upgradeButton.interactable = allMet;
		upgradeButton.onClick.AddListener(delegate
		{
			AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_YES", -1, AudioManager.MixerGroupType.Ui);
			SystemUIManager.Instance.CloseMenu(menu);
			if (onUpgrade != null)
			{
				onUpgrade();
			}
		});
		UIUtils.AddExitButtonFunction(menu);

		SystemUIManager.Instance.ShowMenu(menu, true);
		return menu;
	}

	/// <summary>
	/// Starts the shrine's upgrade to its next level and pays for it; when the cost can't be paid,
	/// says so and changes nothing. onUpgraded runs once the upgrade has started.
	/// </summary>
	public static void UpgradeButtonPressed(PocoShrine shrine, Action onUpgraded)
	{
		LevelUpDatum next = shrine.LevelUpProperty.GetNextLevelData();
		List<CurrencyCost> cost = next == null || next.UpgradeCost == null || ShopMenu.everythingFree
			? new List<CurrencyCost>()
			: next.UpgradeCost;

		if (!CurrencyCost.CanAfford(cost))
		{
			GenericMenuHandler.ShowOneButtonMenu("Level Up", "You can't afford the next level yet.", "OK");
			return;
		}

		if (!shrine.StartUpgrade())
		{
			return;
		}
		CurrencyCost.RemoveFromUser(cost);
		if (QuestManager.Instance() != null)
		{
			QuestManager.Instance().SomethingHappened(BrasarixEvent.LevelUpStart, shrine.Descriptor, string.Empty, 1);
		}
		if (UIManager.Instance())
		{
			UIManager.Instance().UpdatePremiumCurrencyDisplay();
		}

		if (onUpgraded != null)
		{
			onUpgraded();
		}
	}
}
